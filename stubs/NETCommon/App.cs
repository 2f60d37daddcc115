// Stand-in for the maker's NETCommon library (application start-up part), written from its
// callers: the command line of FCpro-CL and the check for a second running copy.
using System;
using System.Collections.Generic;
using System.IO;

namespace NETCommon.App
{
    public class NETApplication
    {
        // Held open (and locked) for the life of the process, see ActivateAnotherInstance.
        static FileStream instanceLock;

        public static CommandLine CommandLine { get; private set; }

        /// <summary>
        /// True when another process of the application already runs on this machine: the first
        /// one holds a lock on a file named after the application in the temporary folder.
        /// There is no window to bring forward here, so the handle and the flag are not used.
        /// </summary>
        public static bool ActivateAnotherInstance(string appName, IntPtr window, bool show)
        {
            string path = Path.Combine(Path.GetTempPath(), appName + ".instance");
            try
            {
                instanceLock = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                instanceLock.Lock(0, 1);
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        public static bool Init(string[] args, string appName, string title)
        {
            CommandLine = new CommandLine(args);
            return true;
        }
    }

    /// <summary>
    /// Options given as /name=value or /name; names are matched without regard to case.
    /// </summary>
    public class CommandLine
    {
        readonly Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLine(string[] args)
        {
            foreach (string arg in args)
            {
                if (!arg.StartsWith("/"))
                    continue;
                int eq = arg.IndexOf('=');
                if (eq < 0)
                    options[arg.Substring(1)] = "";
                else
                    options[arg.Substring(1, eq - 1)] = arg.Substring(eq + 1);
            }
        }

        public object GetOption(string name, object defaultValue)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : defaultValue;
        }

        public bool IsOptionExists(string name)
        {
            return options.ContainsKey(name);
        }
    }
}
