/*
 * Resolves paths against the folder above Application.dataPath, which is the project folder in the
 * editor, and then passes them on to System.IO.
 */
using System.IO;
using UnityEngine;

namespace TorriRo.IO
{
    // File access relative to the project folder, as the editor's working directory was.
    public static class AVFile
    {
        static string FullPath(string path)
        {
            // For a data path of /Proj/Assets, "a.json" becomes /Proj/a.json.
            return Path.Combine(Path.GetDirectoryName(Application.dataPath), path);
        }

        public static bool Exists(string path)
        {
            return File.Exists(FullPath(path));
        }

        public static string ReadAllText(string path)
        {
            return File.ReadAllText(FullPath(path));
        }

        public static void WriteAllText(string path, string contents)
        {
            File.WriteAllText(FullPath(path), contents);
        }
    }
}
