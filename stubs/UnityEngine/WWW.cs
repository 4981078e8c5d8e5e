// Unity engine stand-in: WWW, a real HTTP GET; the request goes to the server named by DATA_SERVER (path kept), never to the address the code names.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient _client = new HttpClient();

		volatile bool _isDone;
		Task _download;
		string _error;
		byte[] _bytes = new byte[0];

		public WWW(string url)
		{
			string server = Environment.GetEnvironmentVariable("DATA_SERVER");
			Uri source, target;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out source) || !Uri.TryCreate(server, UriKind.Absolute, out target))
			{
				_error = "Cannot connect to destination host";
				_isDone = true;
				return;
			}
			UriBuilder request = new UriBuilder(source) { Scheme = target.Scheme, Host = target.Host, Port = target.Port };
			_download = Task.Run(() => Download(request.Uri));
		}

		async Task Download(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = await _client.GetAsync(uri))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
			}
			_isDone = true;
		}

		// Frames take no wall-clock time here, so the first poll waits for the download to end.
		public override bool keepWaiting { get { if (_download != null) _download.Wait(TimeSpan.FromSeconds(30)); return !_isDone; } }
		public string error { get { return _isDone ? _error : null; } }
		public string text { get { return _isDone ? Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF') : ""; } }
	}
}
