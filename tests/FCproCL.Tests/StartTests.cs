/*
 * Runs the FCpro-CL executable through the Harness helpers and checks exit codes, console output
 * and log lines. A missing source gives −1, and a blank URL, user name or password gives −4, −5 or
 * −6, each logged as "<message> >> Error code: <n>". The tests also cover the CSV log with the
 * command line first, the usage text printed with no arguments, a second start returning 0 while
 * another copy runs, and the language setting selecting a satellite resource assembly. Settings
 * change through Set before each Run.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using Xunit;

namespace FCproCL.Tests
{
    public class StartTests : Harness
    {
        [Fact]
        public void MissingSourceFileEndsWithMinusOneAndLogsIt()
        {
            string missing = Dir + "/nothere.doc";
            Assert.Equal(-1, Run("/src=" + missing));
            Assert.Contains("File not found: " + missing + " >> Error code: -1", Log);
        }

        [Theory]
        [InlineData("Url", -4, "Invalid web service URL")]
        [InlineData("UserName", -5, "Invalid user name")]
        [InlineData("Password", -6, "Invalid password")]
        public void EmptyConnectionSettingEndsWithItsCode(string setting, int code, string line)
        {
            // A single space counts as an empty setting, so the run stops with that setting's
            // error code.
            Set(setting, " ");
            Assert.Equal(code, Run("/showLog"));
            Assert.Contains(line + " >> Error code: " + code, Log);
        }
    
        [Fact]
        public void LogLinesAreCsvWithTheCommandLineFirstWhenAsked()
        {
            Set("WriteCommLine", 1);
            Run("/src=" + Dir + "/x.doc", "/delete");
            string[] lines = File.ReadAllLines(Path.Combine(Dir, "log.txt"));
            Assert.Equal(2, lines.Length);
            // Line one holds the command line: each argument followed by a space, so it ends with
            // "/delete ".
            Assert.Matches("^\"\\[\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d:\\d\\d\\]\";\"/src=" + Dir + "/x.doc /delete \"$", lines[0]);
            Assert.EndsWith(";\"File not found: " + Dir + "/x.doc >> Error code: -1\"", lines[1]);
            Set("LOGpath", Path.Combine(Dir, "nofolder"));
            // A log folder that does not exist still leaves the exit code at −1.
            Assert.Equal(-1, Run("/src=" + Dir + "/x.doc"));
        }

        [Fact]
        public void NoArgumentsPrintsUsageAndWaitsForAKey()
        {
            using (var p = Start())
            {
                // The key press ends the wait that follows the usage text; reading all output
                // before WaitForExit keeps a full pipe from blocking the child.
                p.StandardInput.Write("q");
                p.StandardInput.Flush();
                string usage = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
                foreach (string option in new[] { "/src=", "/dst=", "/in=", "/out=", "/err=", "/subfolder (", "/delete (", "/profile=", "/showProfile (", "/showLog (", "/config (" })
                    Assert.Contains("\n" + option, usage);
                Assert.Contains("/src=[\"]<file to convert>[\"]", usage);
                Assert.EndsWith("are set with /config.\n", usage);
            }
        }

        [Fact]
        public void SecondStartEndsAtOnceWhileOneRuns()
        {
            // The first start stays in the message box that tells that the log cannot be opened.
            Set("Url", "http://127.0.0.1:1/FileConverterProSOAP");
            Call("Save", SettingsFile);
            using (var first = Start("/showLog"))
            {
                // This polls for up to 60 s until the first copy has written to the log, which
                // proves it is running before the second start.
                for (int i = 0; i < 600 && Log == ""; i++)
                    System.Threading.Thread.Sleep(100);
                string log = Log;
                Assert.Equal(0, Run("/src=" + Dir + "/nothere.doc"));
                // The second start returns 0 without logging the missing file, so it ended before
                // handling /src.
                Assert.Equal(log, Log);
                Assert.False(first.HasExited);
                first.Kill();
            }
        }
    
        [Fact]
        public void LanguageChosenInTheSettingsIsAppliedAtStart()
        {
            // A culture folder beside the exe with a satellite assembly for its resources, listed
            // third, after the OS default and English.
            string folder = Path.Combine(ExeFolder, "fr-FR");
            Directory.CreateDirectory(folder);
            try
            {
                // The satellite must carry the main assembly's name plus ".resources", the fr-FR
                // culture and the main assembly's version, or the resource lookup will not load
                // it.
                AssemblyName name = new AssemblyName("FCpro-CL.resources") { CultureInfo = new CultureInfo("fr-FR"), Version = typeof(FCpro_CL.ConfigForm).Assembly.GetName().Version };
                AssemblyBuilder satellite = System.AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
                IResourceWriter resources = satellite.DefineDynamicModule("FCpro-CL.resources.dll", "FCpro-CL.resources.dll").DefineResource("FCpro_CL.Properties.Resources.fr-FR.resources", "", ResourceAttributes.Public);
                // Only ERR_MISSING_FILE is translated, which is enough to tell the two languages
                // apart in the not-found line.
                resources.AddResource("ERR_MISSING_FILE", "Fichier introuvable");
                satellite.Save("FCpro-CL.resources.dll");

                // Language is an index into that list: 2 picks fr-FR, 1 picks English.
                Set("Language", 2);
                Assert.Equal(-1, Run("/src=" + Dir + "/x.doc"));
                Assert.Contains("Fichier introuvable: " + Dir + "/x.doc", Log);
                Set("Language", 1);
                Assert.Equal(-1, Run("/src=" + Dir + "/y.doc"));
                Assert.Contains("File not found: " + Dir + "/y.doc", Log);
            }
            finally
            {
                // The culture folder is removed even when an assertion fails, so later runs do not
                // find French resources beside the executable.
                Directory.Delete(folder, true);
            }
        }
    }
}
