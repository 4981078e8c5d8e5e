# Stands in for the game's data server: serves the files of src/Resources/Data by file name on loopback.
import http.server, os, sys

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "src", "Resources", "Data")

class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = os.path.join(DATA, os.path.basename(self.path.split("?")[0]))
        if not os.path.isfile(path):
            self.send_error(404)
            return
        body = open(path, "rb").read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

port = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("DATA_SERVER_PORT", "8090"))
server = http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler)
print("[DataServer] serving %s on http://127.0.0.1:%d" % (os.path.normpath(DATA), port), flush=True)
server.serve_forever()
