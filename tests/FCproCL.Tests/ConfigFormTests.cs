/*
 * Builds the configuration dialog inside the test process and drives it the way a user would.
 * Reflection sets its private controls, and its private click handlers are called directly. Before
 * the form is created, the program's static Config and language list are pointed at test values.
 * Click keeps a timer running while a handler runs, so any message box the handler opens is read
 * and closed rather than blocking the test. The tests then check four things: the profile list and
 * server details the dialog fetches, what OK saves and how a later run uses it, that refusing or
 * cancelling leaves the settings file alone, and what the open buttons create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FCproCL.Tests
{
    /// <summary>
    /// The /config dialog in this process (under Xvfb), driven through its own handlers. Message
    /// boxes it opens are closed at once and their texts kept in Boxes.
    /// </summary>
    [Collection("Server")]
    public class ConfigFormTests : Harness
    {
        static readonly Type Program = typeof(FCpro_CL.ConfigForm).Assembly.GetType("FCpro_CL.Program");
        readonly FCpro_CL.ConfigForm form;
        readonly List<string> Boxes = new List<string>();

        readonly string url;

        public ConfigFormTests(Server server)
        {
            url = server.Url;
            // The dialog starts with an address on port 1 of the loopback address, not the test
            // server. Only tests that first put url into txtURL reach the server.
            Set("Url", "http://127.0.0.1:1/FileConverterProSOAP");
            // Config is a static property, so it is set with a null target. From here on, the form
            // reads and writes the harness's settings object.
            Program.GetProperty("Config").SetValue(null, Config);
            // As GetLanguages lists them (it needs the entry assembly, which a test host lacks).
            var languages = (List<FCpro_CL.Language>)Program.GetField("languages").GetValue(null);
            // The test at 696 selects index 1, which is the en-US entry added here; index 0 is the
            // entry built from a null culture.
            languages.Clear();
            languages.Add(new FCpro_CL.Language(null));
            languages.Add(new FCpro_CL.Language(new System.Globalization.CultureInfo("en-US")));
            // Mono 6.8's HTTP client deadlocks when a request that reuses a connection is made from
            // a thread whose WinForms synchronization context it then waits for (see README).
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // Turning off AutoInstall only stops new contexts from being installed, so a context
            // already set on this thread is cleared here as well.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            form = new FCpro_CL.ConfigForm();
            form.Show();
        }

        T Field<T>(string name)
        {
            // GetField returns null for a name the form lacks, so a misspelt name ends in a
            // NullReferenceException rather than a clear message.
            return (T)typeof(FCpro_CL.ConfigForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        void Click(string handler)
        {
            // A modal box keeps pumping messages, so this timer still ticks while Invoke below is
            // blocked. Each tick closes at most one foreign form and then returns, so two boxes in
            // a row need two ticks.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form)
                    {
                        Boxes.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                        open.Close();
                        return;
                    }
                }
            };
            closer.Start();
            // The form is passed as the sender together with EventArgs.Empty. The call returns
            // only once the handler and every box it opened have finished.
            typeof(FCpro_CL.ConfigForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            // Disposing the timer stops it, so it cannot close forms during a later call.
            closer.Dispose();
        }

        [Fact]
        public void ConnectFillsProfilesAndShowsServerDetails()
        {
            Field<TextBox>("txtURL").Text = url;
            Click("btnConnect_Click");
            ComboBox profiles = Field<ComboBox>("cmbProfile");
            Assert.Equal(new[] { "Text", "Image" }, profiles.Items.Cast<object>().Select(p => p.ToString()));
            Assert.Single(Boxes);
            Assert.Contains("Server version: ConvertServer stand-in", Boxes[0]);
        }

        [Fact]
        public void OkSavesEveryFieldAndTheNextRunUsesThem()
        {
            Field<TextBox>("txtURL").Text = url;
            // Refreshing fills cmbProfile without showing anything, so the index set at 694
            // exists; index 1 is Image.
            Click("btnRefreshProfiles_Click");
            Assert.Empty(Boxes);
            Field<ComboBox>("cmbProfile").SelectedIndex = 1;
            Field<NumericUpDown>("nudThreads").Value = 2;
            Field<ComboBox>("cbLang").SelectedIndex = 1;
            Field<TextBox>("txtLOGname").Text = "dialog";
            Field<CheckBox>("cbAddCommLine").Checked = true;
            Field<TextBox>("txtErrorFolder").Text = Path.Combine(Dir, "err");
            // The password is read before saving, so the check below shows it never appears as
            // plain text in the saved file.
            string password = (string)Config.GetType().GetProperty("Password").GetValue(Config);
            Click("btnOK_Click");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.DoesNotContain(password, File.ReadAllText(SettingsFile));

            string src = Write("photo.png", "png");
            // This run is a separate process that reads only the saved file. The PDF it writes
            // therefore proves that the profile, log name, command-line option and error folder
            // were all stored.
            Assert.Equal(0, Launch("/src=" + src));
            Assert.Contains("(Format: PNG)", File.ReadAllText(Path.Combine(Dir, "photo.pdf")));
            string log = File.ReadAllText(Path.Combine(Dir, "dialog.txt"));
            Assert.Contains("\"/src=" + src + " \"", log);
            // An empty file gives no page, so the run fails, and the file lands in the error
            // folder saved at 699.
            Assert.NotEqual(0, Launch("/src=" + Write("empty.png", "")));
            Assert.True(File.Exists(Path.Combine(Dir, "err", "empty.png")));
        }

        [Fact]
        public void EmptyUserShowsItsMessageAndSavesNothing()
        {
            // A name of a single space counts as empty.
            Field<TextBox>("txtUserName").Text = " ";
            Click("btnOK_Click");
            Assert.Equal(new[] { "Invalid user name" }, Boxes);
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            // SettingsBefore is the file's text from before the test, or null when the file did
            // not exist; either way, nothing may have been written.
            Assert.Equal(SettingsBefore, File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null);
        }

        [Fact]
        public void CancelClosesWithoutSaving()
        {
            Field<TextBox>("txtURL").Text = url;
            Click("btnCancel_Click");
            Assert.False(form.Visible);
            Assert.Equal(SettingsBefore, File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null);
        }

        [Fact]
        public void OpenButtonsCreateAMissingLogFileAndErrorFolder()
        {
            Field<TextBox>("txtLOGname").Text = "new";
            Field<TextBox>("txtErrorFolder").Text = Path.Combine(Dir, "errors");
            Click("btnOpenLOGfile_Click");
            Click("btnOpenError_Click");
            // The log name gains .txt and is placed in Dir.
            Assert.True(File.Exists(Path.Combine(Dir, "new.txt")));
            Assert.True(Directory.Exists(Path.Combine(Dir, "errors")));
            // Opening them fails under Mono 6.8 (no xdg-open); each failure is shown.
            Assert.Equal(2, Boxes.Count);
        }

        public override void Dispose()
        {
            // The form is disposed before the harness cleans up after itself.
            form.Dispose();
            base.Dispose();
        }
    }
}
