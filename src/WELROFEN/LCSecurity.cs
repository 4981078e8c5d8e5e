// The LCAES resource encryption: no key or cipher ships, every shipped table is plain, so only the marker test works.
using System;

namespace WELROFEN {
    public static class LCSecurity {
        // The header an LCAES-wrapped file starts with; plain text never carries it.
        private static readonly byte[] LCAES_MARKER = { (byte)'L', (byte)'C', (byte)'A', (byte)'E', (byte)'S' };

        public static bool IsEncryptedByLCAES(byte[] bytes) {
            if (bytes == null || bytes.Length < LCAES_MARKER.Length) {
                return false;
            }
            for (int i = 0; i < LCAES_MARKER.Length; i++) {
                if (bytes[i] != LCAES_MARKER[i]) {
                    return false;
                }
            }
            return true;
        }

        public static byte[] EncryptBytesByLCAES(byte[] bytes) {
            throw new NotSupportedException("LCAES encryption is not available: no key ships and every table is stored plain.");
        }

        public static byte[] DecryptBytesByLCAES(byte[] bytes) {
            throw new NotSupportedException("LCAES decryption is not available: no key ships and every shipped table is plain.");
        }
    }
}
