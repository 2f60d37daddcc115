using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FCproCL.Tests
{
    /// <summary>
    /// Runs FCpro-CL.exe under Mono as a user does, with settings written by the program's own
    /// XmlAppConfig into its settings file (the one there before is put back afterwards), and a
    /// log in a folder of the test's own.
    /// </summary>
    public abstract class Harness : IDisposable
    {
        static readonly string Build = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        internal static readonly string Root = Path.GetFullPath(Path.Combine(Build, "..", "..", "..", "..", ".."));
        internal static readonly string Configuration = Path.GetFileName(Path.GetDirectoryName(Build));
        public static readonly string ExeFolder = Path.Combine(Root, "001_FCproCL", "bin", Configuration, "net48");

        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "fcpro-test-" + Guid.NewGuid().ToString("N"));
        protected readonly string SettingsFile;
        protected readonly string SettingsBefore;
        protected readonly object Config;

        protected Harness()
        {
            Directory.CreateDirectory(Dir);
            Config = Activator.CreateInstance(typeof(FCpro_CL.ConfigForm).Assembly.GetType("FCpro_CL.XmlAppConfig"), true);
            SettingsFile = Call("GetAppSettingsFilePath").Replace('\\', Path.DirectorySeparatorChar);
            SettingsBefore = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
            Set("LOGpath", Dir);
            Set("LOGname", "log");
        }

        protected string Call(string method, params object[] args)
        {
            return (string)Config.GetType().GetMethod(method).Invoke(Config, args);
        }

        protected void Set(string property, object value)
        {
            Config.GetType().GetProperty(property).SetValue(Config, value);
        }

        protected string Log
        {
            get { string f = Path.Combine(Dir, "log.txt"); return File.Exists(f) ? File.ReadAllText(f) : ""; }
        }

        protected string Write(string name, string text)
        {
            string f = Path.Combine(Dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, text);
            return f;
        }

        /// <summary>
        /// Saves the settings, runs FCpro-CL.exe with the arguments and returns its exit code as
        /// the program returned it.
        /// </summary>
        protected int Run(params string[] args)
        {
            Call("Save", SettingsFile);
            return Launch(args);
        }

        /// <summary>
        /// Runs FCpro-CL.exe with the settings file as it stands.
        /// </summary>
        protected static int Launch(params string[] args)
        {
            Process p = Start(args);
            Assert.True(p.WaitForExit(120000), "FCpro-CL did not end");
            return (sbyte)p.ExitCode;
        }

        protected static Process Start(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeFolder, "FCpro-CL.exe") + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        public virtual void Dispose()
        {
            if (SettingsBefore != null)
                File.WriteAllText(SettingsFile, SettingsBefore);
            else
                File.Delete(SettingsFile);
            Directory.Delete(Dir, true);
        }
    }
}
