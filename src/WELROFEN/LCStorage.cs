// Reads and writes whole files under Application.persistentDataPath (the save folder).
using System.IO;
using UnityEngine;

namespace WELROFEN {
    public static class LCStorage {
        /// <summary>
        /// Every file name is taken relative to the save folder.
        /// </summary>
        private static string FullPath(string fileName) {
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        // Returns null when the file does not exist.
        public static byte[] LoadToBytes(string fileName) {
            string path = FullPath(fileName);
            // Only a missing file gives null; a read that fails after this check throws to the
            // caller.
            if (!File.Exists(path)) {
                return null;
            }
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// Overwrites the whole file. On an IOException it logs and returns false. Other
        /// exceptions, such as UnauthorizedAccessException, which is not an IOException, still
        /// throw.
        /// </summary>
        public static bool SaveFromBytes(byte[] data, string fileName) {
            try {
                // Makes sure the save folder exists first; this does nothing if the folder is
                // already there.
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllBytes(FullPath(fileName), data);
                return true;
            } catch (IOException e) {
                LCDebug.LogWarning("LCStorage.SaveFromBytes : " + fileName + " : " + e.Message);
                return false;
            }
        }

        public static bool IsExist(string fileName) {
            return File.Exists(FullPath(fileName));
        }
    }
}
