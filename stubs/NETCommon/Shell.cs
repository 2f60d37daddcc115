// Stand-in for the maker's NETCommon library (shell helpers), written from its callers.
using System;
using System.IO;
using System.Reflection;

namespace NETCommon.Shell
{
    public static class Folders
    {
        public static string GetEntryAssemblyFolder()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }
    }

    public static class FileName
    {
        /// <summary>
        /// The path itself when nothing stands there, else the first free "name (n).ext" beside it.
        /// </summary>
        public static string GetUniquePath(string path)
        {
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            string result = path;
            for (int n = 1; File.Exists(result) || Directory.Exists(result); n++)
                result = Path.Combine(folder, name + " (" + n + ")" + ext);
            return result;
        }
    }
}

namespace NETCommon
{
    public static class Utils
    {
        /// <summary>
        /// The message of the exception and of each inner exception, joined by " >> ".
        /// </summary>
        public static string GetExceptionMessage(Exception e)
        {
            string s = e.Message;
            for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                s += " >> " + inner.Message;
            return s;
        }
    }
}
