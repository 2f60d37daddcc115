/*
 * Runs a command-line batch converter. Main loads the XML settings and the UI culture, reads the
 * /src, /dst, /in, /out and /err options and the flag options, and checks them along with the
 * stored server credentials. It then hands files to a FCProConvert.JobsManager and waits for the
 * manager's queue to drain. Each failed check writes a localized line to the manager's log,
 * flushes it and returns its own negative exit code, from -1 to -9; a finished run returns the
 * manager's JobError as an int. ProcessInputDir, GetFilesFromDirectory and IsAllowedExt filter
 * files by the active profile's extensions, and ProcessOutput submits and waits for one batch at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NETCommon.App;

namespace FCpro_CL
{
  class Program : NETApplication
  {
    public static bool infoDisplayed = false;
    /// <summary>
    /// Filled in a fixed order by GetLanguages: index 0 is the OS-default entry, index 1 is en-US,
    /// and installed cultures follow. SetLanguage uses Config.Language as an index into this order.
    /// </summary>
    public static List<Language> languages = new List<Language>();
    /// <summary>
    /// Replaced in Main by the server's list; profile names are compared case-insensitively against
    /// each entry's ToString().
    /// </summary>
    public static List<FCProConvert.EngineSetts> profiles = new List<FCProConvert.EngineSetts>();
    /// <summary>
    /// Set only in the /config branch; its DialogResult after Application.Run decides whether the
    /// settings file is rewritten.
    /// </summary>
    public static ConfigForm mainZone = null;
    public static List<string> jobIDs = new List<string>();


    /// <summary>
    /// Null until Main loads it; SetLanguage and most of Main read it, so nothing that uses it may
    /// run before the Load call.
    /// </summary>
    public static XmlAppConfig Config { get; private set; }

    /// <summary>
    /// Console imports used only by ShowUsage, which needs a console window to print the usage
    /// text.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
    private static extern Boolean AllocConsole();

    [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
    private static extern Boolean FreeConsole();

#pragma warning disable 1591
    [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
    static extern bool AttachConsole(int dwProcessId);
#pragma warning restore 1591

    /// <summary>
    /// Used together to find the process that owns the foreground window, so ShowUsage can tell
    /// whether it was started from a cmd window.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern IntPtr GetForegroundWindow();

    [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
    static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

    [STAThread]
    static int Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // Process-wide callback for every HTTPS connection; it accepts a server certificate only
      // when SslPolicyErrors is None, and it must be in place before the manager makes any
      // request.
      System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertValidation);
      WriteLog("IN");

      // If another instance is already running, this one exits with 0 without doing any work; a
      // false result from Init also ends the run with 0.
      if (NETCommon.App.NETApplication.ActivateAnotherInstance("FCpro-CL", IntPtr.Zero, false))
        return 0;

      if (!Init(args, "FCpro-CL", "FCpro-CL"))
        return 0;

      // initialize config
      Config = new XmlAppConfig();
      // Must come before GetLanguages and SetLanguage, because SetLanguage reads and may reset
      // Config.Language.
      Config.Load(Config.GetAppSettingsFilePath());

      // init languages
      GetLanguages();
      SetLanguage();

      // Usage is printed only when there are no arguments at all.
      if (args.Length == 0)
      {
        ShowUsage();
        return 0;
      }

      string src, dst, inPath, outPath, errPath;

      // Missing options come back as empty strings, which is why later checks test Trim().Length
      // rather than null.
      src = CommandLine.GetOption("src", "") as string;
      dst = CommandLine.GetOption("dst", "") as string;
      inPath = CommandLine.GetOption("in", "") as string;
      outPath = CommandLine.GetOption("out", "") as string;
      errPath = CommandLine.GetOption("err", "") as string;
      // /err overrides the stored error folder in memory only; it reaches the settings file only
      // if the /config dialog in the same run returns OK.
      if (errPath.Trim() != "")
      {
        Config.ErrorFolderPath = errPath;
      }

      bool subfolder = CommandLine.IsOptionExists("subfolder");
      string profile = CommandLine.GetOption("profile", "") as string;
      bool toDelete = CommandLine.IsOptionExists("delete");
      bool isConfig = CommandLine.IsOptionExists("config");
      bool showLog = CommandLine.IsOptionExists("showLog");
      bool showProfiles = CommandLine.IsOptionExists("showProfile");

      // Created before any validation so that every failure can be written to its log.
      FCProConvert.JobsManager manager = new FCProConvert.JobsManager(Config.Url, Config.UserName, Config.Password, Config.Timeout, Config.Threads);
      manager.LogAsCsv = true;
      manager.LOGFilepath = Config.GetLOGFilePath();
      string cmdLine = "";
      // Rebuilds the command line with a space after each argument; for example, /src=a.pdf
      // /delete becomes "/src=a.pdf /delete " plus CRLF. It is logged only when WriteCommLine is
      // exactly 1.
      foreach (string arg in args)
        cmdLine += arg + " ";

      cmdLine += "\r\n";
      if (Config.WriteCommLine == 1)
        manager.AddLogLine(cmdLine);

      //Test parameters
      if (src.Trim().Length > 0)
      {
        if (!System.IO.File.Exists(src))
        {
          manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_MISSING_FILE + ": " + src + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -1");
          manager.FlushLog();

          return -1;
        }
      }

      // dst is checked in two passes: the file-name part against invalid file-name characters
      // (-2), then the folder part against invalid path characters (-3). GetDirectoryName returns
      // null for a root path, and then the whole dst is checked.
      if (dst.Trim().Length > 0)
      {
        //Verify dst without folder
        char[] chs = System.IO.Path.GetInvalidFileNameChars();
        string itm = System.IO.Path.GetFileName(dst);
        foreach (char ch in chs)
        {
          if (itm.IndexOf(ch) >= 0)
          {
            manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_FILE_NAME + " <<dst>>: " + dst + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -2");
            manager.FlushLog();
            return -2;
          }
        }
        //Verify dst folder
        chs = System.IO.Path.GetInvalidPathChars();
        itm = System.IO.Path.GetDirectoryName(dst) ?? dst;
        foreach (char ch in chs)
        {
          if (itm.IndexOf(ch) >= 0)
          {
            manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_FOLDER_PATH + " <<dst>>: " + dst + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -3");
            manager.FlushLog();
            return -3;
          }
        }
      }

      // URL, user and password are checked in that order and the first blank one ends the run, so
      // at most one of -4, -5 or -6 is reported.
      if (Config.Url.Trim().Length == 0)
      {
        manager.AddLogLine(FCpro_CL.Properties.Resources.INVALID_URL + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -4");
        manager.FlushLog();
        return -4;
      }
      if (Config.UserName.Trim().Length == 0)
      {
        manager.AddLogLine(FCpro_CL.Properties.Resources.INVALID_USER + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -5");
        manager.FlushLog();
        return -5;
      }
      if (Config.Password.Trim().Length == 0)
      {
        manager.AddLogLine(FCpro_CL.Properties.Resources.INVALID_PSW + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -6");
        manager.FlushLog();
        return -6;
      }

      manager.FlushLog();

      manager.MaxPages = Config.MaxPages;
      manager.Password = Config.Password;
      manager.Profile = Config.Profile;
      profiles = manager.GetProfiles();

      bool isProfileOK = false;
      bool hasProfiles = false;

      if (profiles != null && profiles.Count > 0)
      {
        hasProfiles = true;
      }
      // The /profile match is case-insensitive. If nothing matches, the first server profile is
      // used and two log lines record the swap; for example, /profile=x with server profiles A and
      // B selects A. With no server profiles the option is ignored and manager.Profile keeps
      // Config.Profile.
      if (profile != null && profile.Trim().Length > 0)
      {
        if (hasProfiles)
        {
          foreach (FCProConvert.EngineSetts setts in profiles)
          {
            if (setts.ToString().ToLower() == profile.ToLower())
            {
              isProfileOK = true;
              break;
            }
          }
          if (isProfileOK)
          {
            manager.Profile = profile;
          }
          else
          {
            manager.Profile = profiles[0].ToString();
            manager.AddLogLine(FCpro_CL.Properties.Resources.INVALID_PROFILE);
            manager.AddLogLine(manager.Profile + " " + Properties.Resources.INVALID_PROFILE_EXT + " " + profile);
          }
        }
      }
      manager.UserName = Config.UserName;
      manager.URL = Config.Url;
      
      bool test = manager.TestConnection(Config.Url, Config.UserName, Config.Password);
      manager.FlushLog();
      // A failed connection ends the run with -7 unless /config was given; in that case the dialog
      // still opens, so the settings can be edited.
      if (!test && !isConfig)
      {
        if (showLog)
          ShowLog(manager);
        manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_CONNECTION + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -7");
        manager.FlushLog();
        return -7;
      }

      // An empty stored profile takes the first server profile; this is written to disk only if
      // the /config dialog saves.
      if (profiles != null && profiles.Count > 0 && Config.Profile.Trim().Length == 0)
      {
        Config.Profile = profiles[0].ToString();
      }

      // /config, /showLog and /showProfile are tested in this order and each returns 0 without
      // converting, so only the first one given takes effect. Any exception from the dialog is
      // swallowed and still returns 0.
      if (isConfig)
      {
        try
        {          
          mainZone = new ConfigForm();
          Application.Run(mainZone);
          if (mainZone.DialogResult == DialogResult.OK)
          {
            Config.Save(Config.GetAppSettingsFilePath());
          }
        }
        catch
        { }
        return 0;
      }

      if (showLog)
      {
        manager.FlushLog();
        ShowLog(manager);
        return 0;
      }


      if (showProfiles)
      {
        manager.FlushLog();
        ShowProfiles(manager, profiles);
        return 0;
      }

      // The output folder is created up front; CreateDirectory does nothing if it already exists,
      // and a failure returns -8.
      if (outPath.Trim().Length > 0)
      {
        try
        {
          System.IO.Directory.CreateDirectory(outPath);
        }
        catch (Exception e)
        {
          manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_FOLDER_PATH + " <<out>>: " + outPath + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -8 >> " + e.Message);
          manager.FlushLog();
          return -8;
        }
      }

      // manager.ErrorFolder is assigned only when a non-blank error path exists and its folder
      // could be created; otherwise the manager keeps its own value.
      if (Config.ErrorFolderPath.Trim().Length > 0)
      {
        try
        {
          System.IO.Directory.CreateDirectory(Config.ErrorFolderPath.Trim());
        }
        catch (Exception e)
        {
          manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_FOLDER_PATH + " <<err>>: " + Config.ErrorFolderPath + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -9 >> " + e.Message);
          manager.FlushLog();
          return -9;
        }
        manager.ErrorFolder = Config.ErrorFolderPath.Trim();
      }

      int processedCount = 0;
      // Uses the profile chosen above when one is set, otherwise the stored profile, so the
      // extension filter matches the profile the jobs will run with.
      string[] extensions = manager.GetExtensions(manager.Profile.Length > 0 ? manager.Profile : Config.Profile);

      // The manager is started before any files are added; every exit path after this point calls
      // Stop.
      manager.Start();

      List<string> lst;

      lst = new List<string>();
      // /src is counted only when its extension is allowed, yet ProcessOutput still runs, with an
      // empty list if it is not. When /dst is blank, the assignment inside the conditional sets
      // dst to the source file's folder, so the output lands next to the input.
      if (src.Trim().Length > 0)
      {
        if (System.IO.File.Exists(src))
        {
          string ext = System.IO.Path.GetExtension(src).ToLower().TrimStart(new char[] { '.' });
          if (IsAllowedExt(ext, extensions))
          {
            lst.Add(src);
            processedCount++;
          }
        }

        ProcessOutput(manager, lst, (dst.Trim().Length == 0 ? dst = System.IO.Path.GetDirectoryName(src) : dst), toDelete);
      }

      // /src and /in may both be given; their counts are added together.
      if (inPath.Trim().Length > 0)
      {
        // process input folder to outPath
        processedCount += ProcessInputDir(manager, inPath, outPath, extensions, subfolder, toDelete);
      }

      // Zero means neither source gave an accepted file; this is logged but still exits with 0
      // rather than an error code.
      if (processedCount == 0)
      {
        // no file was correctly provided
        manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_FILES);
        manager.FlushLog();
        manager.Stop();
        return 0;
      }

      // The exit code is the manager's JobError cast to int, so 0 means no job error was recorded.
      int ret = (int)manager.JobError;
      if (manager.JobError != 0)
      {
        manager.AddLogLine("FileConverterPro CommandLine return >> " + Properties.Resources.CODE_ERROR_MSG + ": " + ((int)(manager.JobError)).ToString() + " - " + manager.JobErrorMessage(manager.JobError));
      }

      manager.FlushLog();
      manager.Stop();
      return ret;
    }

    /// <summary>
    /// Drops files for which CheckFileExists returns true and queues the rest into dirOut in one
    /// AddFiles call. It then polls every 100 ms until GetJobsCount reaches zero, so each call
    /// blocks until its batch is done and batches never overlap.
    /// </summary>
    static void ProcessOutput(FCProConvert.JobsManager manager, List<string> files, string dirOut, bool toDelete)
    {
      List<string> lst;
      lst = new List<string>();
      foreach (string f in files)
      {
        if (!manager.CheckFileExists(f))
        {
          lst.Add(f);
        }
      }
      manager.AddFiles(lst.ToArray(), dirOut, toDelete);
      while (manager.GetJobsCount() > 0)
      {
        System.Threading.Thread.Sleep(100);
      }
      manager.FlushLog();
    }

    /// <summary>
    /// ext must already be lower-case with the dot removed; list entries are lowered here, so an
    /// entry "PDF" matches "pdf". An empty extension matches only an empty entry.
    /// </summary>
    static bool IsAllowedExt(string ext, string[] extensions)
    {
      foreach (string item in extensions)
      {
        if (item.ToLower() == ext)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Handles the folder's own files first and waits for them, then, if processSubfolder is set,
    /// recurses depth-first into each subfolder, recreating its name under outPath. The count
    /// includes files that ProcessOutput skipped because CheckFileExists returned true.
    /// </summary>
    static int ProcessInputDir(FCProConvert.JobsManager manager, string src, string outPath, string[] extensions, bool processSubfolder, bool toDelete)
    {
      List<string> lstFiles = new List<string>();
      int count = 0;

      lstFiles.AddRange(GetFilesFromDirectory(src, extensions));
      ProcessOutput(manager, lstFiles, outPath, toDelete);
      count += lstFiles.Count;

      string[] dirs = null;
      if (processSubfolder)
      { //process directories too
        try
        {
          // An unreadable folder leaves dirs null, so its subfolders are skipped without any log
          // entry.
          dirs = System.IO.Directory.GetDirectories(src);
        }
        catch
        {
        }
        if (dirs != null)
        {
          foreach (string inDir in dirs)
          {
            string subDir = "";

            // Takes the last path segment; for example, C:\in\scans gives scans, and newOut
            // becomes outPath plus \scans.
            int p = inDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (p > 0)
              subDir = inDir.Substring(p + 1);

            string newOut = outPath + System.IO.Path.DirectorySeparatorChar + subDir;

            try
            {
              System.IO.Directory.CreateDirectory(newOut);
            }
            catch (Exception e)
            {
              manager.AddLogLine(FCpro_CL.Properties.Resources.ERR_FOLDER_PATH + " <<out>>: " + newOut + " >> " + Properties.Resources.CODE_ERROR_MSG + ": -8 >> " + e.Message);
              // A subfolder whose output folder cannot be created is logged with -8 and only that
              // subtree is skipped; the line is written out by the next flush.
              continue;
            }
            count += ProcessInputDir(manager, inDir, newOut, extensions, processSubfolder, toDelete);
          }
        }
      }
      return count;
    }

    /// <summary>
    /// Lists only the top level of src. An unreadable or missing folder yields an empty list
    /// instead of an exception.
    /// </summary>
    static List<string> GetFilesFromDirectory(string src, string[] extensions)
    {
      List<string> result = new List<string>();

      string[] files = null;

      try
      {
        files = System.IO.Directory.GetFiles(src);
      }
      catch
      {
      }
      if (files == null)
      {
        return new List<string>();
      }
      foreach (string f in files)
      {
        string ext = System.IO.Path.GetExtension(f).ToLower().TrimStart(new char[] { '.' });
        if (IsAllowedExt(ext, extensions))
        {
          result.Add(f);
        }
      }
      return result;
    }

    /// <summary>
    /// Opens the log file through the shell's file association; any failure is shown in a message
    /// box instead of being logged.
    /// </summary>
    public static void ShowLog(FCProConvert.JobsManager manager)
    {
      string f = manager.LOGFilepath;

      try
      {
        System.Diagnostics.Process.Start(f);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
      }
    }

    /// <summary>
    /// Overwrites ~profiles.txt in the log folder with the server URL followed by one profile name
    /// per line, then opens it. If the write fails, the file is not opened.
    /// </summary>
    public static void ShowProfiles(FCProConvert.JobsManager manager, List<FCProConvert.EngineSetts> profiles)
    {
      string f = manager.LOGFilepath;

      string dir = System.IO.Path.GetDirectoryName(f);
      string p = dir.TrimEnd(new char[] { '\\' }) + "\\~profiles.txt";
      string s = manager.URL + "\r\n";

      foreach (FCProConvert.EngineSetts setts in profiles)
      {
        s += setts.ToString() + "\r\n";
      }
      try
      {
        System.IO.File.WriteAllText(p, s);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
        return;
      }

      try
      {
        System.Diagnostics.Process.Start(p);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
      }
    }

    /// <summary>
    /// Case-insensitive lookup in the shared profiles list; it returns null when no name matches
    /// and throws if profileName is null.
    /// </summary>
    public static FCProConvert.EngineSetts CurrentProfileSetts(string profileName)
    {
      foreach (FCProConvert.EngineSetts setts in profiles)
      {
        if (profileName.ToLower() == setts.ToString().ToLower())
        {
          return setts;
        }
      }
      return null;
    }

    /// <summary>
    /// Empties the shared list in place instead of replacing it, so any code holding a reference to
    /// it sees it empty.
    /// </summary>
    public static void CleanProfiles()
    {
      while (profiles.Count > 0)
      {
        profiles.RemoveAt(0);
      }
    }

    /// <summary>
    /// If the foreground window belongs to cmd, attaches to that console so the text appears in the
    /// caller's window. Otherwise it creates a new console and waits for a key before FreeConsole,
    /// so the text stays visible.
    /// </summary>
    static void ShowUsage()
    {
      IntPtr ptr = GetForegroundWindow();

      int processId;

      GetWindowThreadProcessId(ptr, out processId);

      System.Diagnostics.Process process = System.Diagnostics.Process.GetProcessById(processId);

      if (process.ProcessName == "cmd")    //Is Console Redirected?
        AttachConsole(process.Id);
      else
        AllocConsole();

      Console.WriteLine(Properties.Resources.USAGE_1);
      Console.WriteLine("/src=[\"]<" + FCpro_CL.Properties.Resources.USAGE_SRC + ">[\"]");
      Console.WriteLine("/dst=[\"]<" + FCpro_CL.Properties.Resources.USAGE_DST + ">[\"]");
      Console.WriteLine("/in=[\"]<" + FCpro_CL.Properties.Resources.USAGE_IN + ">[\"]");
      Console.WriteLine("/out=[\"]<" + FCpro_CL.Properties.Resources.USAGE_OUT + ">[\"]");
      Console.WriteLine("/err=[\"]<" + FCpro_CL.Properties.Resources.USAGE_ERR + ">[\"]");
      Console.WriteLine("/subfolder (" + FCpro_CL.Properties.Resources.USAGE_SUBIN + ")");
      Console.WriteLine("/delete (" + FCpro_CL.Properties.Resources.USAGE_DELETE + ")");
      Console.WriteLine("/profile=[\"]<" + FCpro_CL.Properties.Resources.USAGE_PROFILE + ">[\"]");
      Console.WriteLine("/showProfile (" + FCpro_CL.Properties.Resources.USAGE_SAVE_PROFILES + ")");
      Console.WriteLine("/showLog (" + FCpro_CL.Properties.Resources.USAGE_SHOW_LOG + ")");
      Console.WriteLine("/config (" + FCpro_CL.Properties.Resources.USAGE_CONFIG + ")");

      Console.WriteLine("");
      Console.WriteLine("");
      Console.WriteLine("");
      Console.WriteLine(FCpro_CL.Properties.Resources.USAGE_LAST);

      if (process.ProcessName != "cmd")
        Console.ReadKey();

      FreeConsole();
    }

    static void ProcessConfigCommandLine()
    {
      ConfigForm form = new ConfigForm();
      form.ShowDialog();
    }

    /// <summary>
    /// 0 follows the OS: the thread switches to de-DE only when the UI culture name starts with
    /// "de", and any other language leaves the culture unchanged. 1 forces en-US, and higher values
    /// index languages; an index past the end changes nothing. Negative stored values are reset to
    /// 0 first.
    /// </summary>
    public static void SetLanguage()
    {
      if (languages == null)
      {
        GetLanguages();
      }
      if (Config.Language < 0)
      {
        Config.Language = 0;
      }
      if (Config.Language == 0)
      {
        if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.Substring(0, 2).ToLower() == "de")
        {
          System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
          System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
        }
      }
      else
      {
        if (Config.Language == 1)
        {
          System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
          System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        }
        else
        {
          if (Config.Language < languages.Count)
          {
            string s = languages[Config.Language].Culture.Name;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(s);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(s);
          }
        }

      }
    }

    public static void WriteLog(string text)
    {
    }
    /// <summary>
    /// Appends without clearing, always in the order OS default, en-US, then installed cultures;
    /// Config.Language indices depend on this order.
    /// </summary>
    public static void GetLanguages()
    {
      if (languages == null)
      {
        languages = new List<Language>();
      }
      Language lng = new Language(null);
      languages.Add(lng);
      Language lng1 = new Language(new System.Globalization.CultureInfo("en-US"));
      languages.Add(lng1);

      foreach (System.Globalization.CultureInfo ci in GetInstalledCultures())
      {
        Language lngi = new Language(ci);
        languages.Add(lngi);
      }
    }
    /// <summary>
    /// Treats each subfolder of the executable's folder whose full path contains a hyphen as a
    /// culture named by its last segment, for example de-DE. Names that CultureInfo rejects are
    /// dropped silently.
    /// </summary>
    static System.Globalization.CultureInfo[] GetInstalledCultures()
    {
      string path = NETCommon.Shell.Folders.GetEntryAssemblyFolder();
      List<System.Globalization.CultureInfo> list = new List<System.Globalization.CultureInfo>();

      foreach (string itm in System.IO.Directory.GetDirectories(path))
      {
        if (itm.IndexOf('-') >= 0)
        {
          int p = itm.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
          if (p > 0)
          {
            string s = itm.Substring(p + 1);
            try
            {
              System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(s);
              list.Add(ci);
            }
            catch
            {
            }
          }
        }
      }
      return list.ToArray();
    }
    static bool RemoteCertValidation(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
      return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }
  }

  /// <summary>
  /// Display wrapper for a culture choice; a null Culture stands for the OS default and shows the
  /// OSDefault resource text.
  /// </summary>
  public class Language
  {
    public System.Globalization.CultureInfo Culture { get; private set; }

    public Language(System.Globalization.CultureInfo ci)
    {
      Culture = ci;
    }
    public override string ToString()
    {
      if (Culture == null)
      {
        return FCpro_CL.Properties.Resources.OSDefault;
      }
      return Culture.DisplayName;
    }
  }
}
