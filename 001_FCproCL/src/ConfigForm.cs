/*
 * A settings dialog that copies values from the shared Program.Config into its controls on Load
 * and writes them back and saves them to the settings file when OK is pressed. Connect and refresh
 * test the web service with the typed credentials, replace the shared Program.profiles with the
 * server's list and rebuild the profile combo from it. The toolbar save writes only the web
 * service fields. The log and error folder buttons create the missing file or folder first, then
 * open it through the shell. Program.Config, Program.profiles and Program.languages are shared
 * state that these methods read and change.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Resources;
using System.Runtime.InteropServices;

using NETCommon;
using NETCommon.UI;

using FCpro_CL.Properties;

namespace FCpro_CL
{
    public class ConfigForm : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox txtURL;
        private Label label1;
        private Label label2;
        private TextBox txtUserName;
        private Label label3;
        private TextBox txtPassword;
        private Button btnConnect;
        private ComboBox cmbProfile;
        private Label label4;
        private Button btnOK;
        private Button btnCancel;
        private NumericUpDown updMaxPages;
        private Label label5;
        private Label label14;
        private ComboBox cbLang;
        private NumericUpDown updTimeout;
        private Label label6;
        private TabControl tabPages;
        private TabPage tabWebService;
        private TabPage tabSetts;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButtonStart;
        private ToolStripButton toolStripButtonStop;
        private ToolStripButton toolStripButtonCredentials;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonSave;
        private Label label10;
        private Button btnRefreshProfiles;
        private ToolTip toolTip1;
        private TabPage tabAbout;
        private NETCommon.UI.Controls.CommonAboutControl commonAboutControl1;
        private Label label8;
        private Label label7;
        private TextBox txtLOGname;
        private TextBox txtLOGpath;
        private Button btnOpenLOGfile;
        private Button btnLOGpath;
        private NETCommon.FileFolderBrowserExtension fdLOGpath;
        private NETCommon.FileFolderBrowserExtension fdErrorpath;
        private CheckBox cbAddCommLine;
        private Label label9;
        private TextBox txtErrorFolder;
        private Button btnOpenError;
        private Button btnErrorFolder;
        private NumericUpDown nudThreads;
        private Label label11;

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out Point lpPoint);

        /// <summary>
        /// Only builds the controls; their values come from Program.Config later, in
        /// ConfigForm_Load.
        /// </summary>
        public ConfigForm()
        {
            this.InitializeComponent();
        }

        ///-----------------------------------------------------
        private bool ValidateWebService(bool showError)
        {
            // Checks URL, user and password in that order, after trimming, and stops at the first
            // empty one, so whitespace-only input fails too. With showError false it fails without
            // a message box.
            string sURL = this.txtURL.Text.Trim();
            string sUser = this.txtUserName.Text.Trim();
            string sPsw = this.txtPassword.Text.Trim();

            if (String.IsNullOrEmpty(sURL))
            {
                if (showError)
                    AppMessageBox.DisplayError(Properties.Resources.INVALID_URL);
                return false;
            }

            if (String.IsNullOrEmpty(sUser))
            {
                if (showError)
                    AppMessageBox.DisplayError(Properties.Resources.INVALID_USER);
                return false;
            }

            if (String.IsNullOrEmpty(sPsw))
            {
                if (showError)
                    AppMessageBox.DisplayError(Properties.Resources.INVALID_PSW);
                return false;
            }

            return true;
        }

        ///-----------------------------------------------------
        private void AddProfiles(string profileToSelect)
        {
            // Clearing first lets this run again after each connect without duplicating entries;
            // if Program.profiles is empty the combo is left empty and its Enabled state
            // unchanged.
            this.cmbProfile.Items.Clear();

            if (Program.profiles.Count == 0)
                return;

            int ix;
            foreach (FCProConvert.EngineSetts e in Program.profiles)
            {
                ix = cmbProfile.Items.Add(e);
                // The match is case-insensitive on each profile's ToString, and a later match
                // overrides an earlier one; profileToSelect must be non-null for ToLower.
                if (e.ToString().ToLower() == profileToSelect.ToLower())
                    cmbProfile.SelectedIndex = ix;
            }

            if (cmbProfile.Items.Count > 0)
            {
                // With no match the first profile is selected, e.g. a saved name absent from the
                // server list gives index 0.
                if (cmbProfile.SelectedIndex < 0)
                    cmbProfile.SelectedIndex = 0;
                cmbProfile.Enabled = true;
            }
            else
            {
                cmbProfile.SelectedText = "";
                cmbProfile.Enabled = false;
            }
        }

        ///-----------------------------------------------------
        private void ConnectAndrefresh(bool showError)
        {
            // Validation always shows its error box here; the showError argument only controls the
            // server info message at the end.
            if (!this.ValidateWebService(true))
                return;

            // The typed values go into Program.Config before the connection test and stay there
            // even if it fails, but nothing is written to disk by this method.
            Program.Config.Url = this.txtURL.Text.Trim();
            Program.Config.UserName = this.txtUserName.Text.Trim();
            Program.Config.Password = this.txtPassword.Text.Trim();

            // The stored profile name is cleared before contacting the server, so until OK or save
            // is pressed Program.Config names no profile.
            Program.CleanProfiles();
            Program.Config.Profile = "";

            FCProConvert.JobsManager manager;
            manager = new FCProConvert.JobsManager(Program.Config.Url, Program.Config.UserName, Program.Config.Password,
                                                   Program.Config.Timeout, Program.Config.Threads);
            if (manager == null)
            {
                MessageBox.Show(Properties.Resources.ERR_CONNECT2, "FCpro-CL", MessageBoxButtons.OK);
                return;
            }
            manager.LogAsCsv = true;
            // The test uses the trimmed field text directly, which matches what was just stored in
            // Program.Config.
            if (!manager.TestConnection(this.txtURL.Text.Trim(), this.txtUserName.Text.Trim(), this.txtPassword.Text.Trim()))
            {
                MessageBox.Show(Properties.Resources.ERR_CONNECT2, "FCpro-CL", MessageBoxButtons.OK);
                return;
            }

            // The combo text is read before AddProfiles clears the items, so the user's previous
            // choice is reselected if the new list still has it.
            Program.profiles = manager.GetProfiles();
            string profileToSelect = this.cmbProfile.Text;

            // With an empty server list it returns before AddProfiles, so the combo items are not
            // rebuilt and only the text is blanked.
            if (Program.profiles.Count == 0)
            {
                this.cmbProfile.Text = "";
                return;
            }

            AddProfiles(profileToSelect);

            // Connect passes true and shows server version, pages and average; refresh passes
            // false and skips the extra server call.
            if (showError)
            {
                string version = "";
                int pages = 0;
                int avg = 0;

                manager.GetServerVersion(ref version, ref pages, ref avg);

                // Each resource label is followed by its value, one per line, e.g. version, pages,
                // then average.
                string msg = string.Format(Properties.Resources.INFO_SERVER + " {0}\r\n" +
                                  Properties.Resources.INFO_PAGES + " {1}\r\n" +
                                  Properties.Resources.INFO_AVG + " {2}", version, pages, avg);


                MessageBox.Show(msg, "FileConverterPro CommandLine", MessageBoxButtons.OK);
            }
        }

        ///-----------------------------------------------------
        private void btnConnect_Click(object sender, EventArgs e)
        {
            this.ConnectAndrefresh(true);
        }

        ///-----------------------------------------------------
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Unlike SaveServiceSetting, this also stores language, log and error folder settings,
            // and it takes the profile text untrimmed.
            if (!this.ValidateWebService(true))
                return;

            Program.Config.Url = this.txtURL.Text.Trim();
            Program.Config.UserName = this.txtUserName.Text.Trim();
            Program.Config.Password = this.txtPassword.Text.Trim();
            Program.Config.Profile = this.cmbProfile.Text;
            // The NumericUpDown decimals are cast to int; the designer ranges (1–2000, 1–999,
            // 1–10) keep the casts in range.
            Program.Config.MaxPages = (int)this.updMaxPages.Value;
            Program.Config.Timeout = (int)this.updTimeout.Value;
            Program.Config.Threads = (int)this.nudThreads.Value;

            // The language is stored as a combo index, which is -1 when nothing is selected.
            Program.Config.Language = this.cbLang.SelectedIndex;

            Program.Config.LOGpath = this.txtLOGpath.Text.Trim();
            Program.Config.LOGname = this.txtLOGname.Text.Trim();
            // Stored as 1 or 0; Load treats only 1 as checked.
            Program.Config.WriteCommLine = this.cbAddCommLine.Checked ? 1 : 0;

            Program.Config.ErrorFolderPath = this.txtErrorFolder.Text.Trim();

            // Saving comes before setting DialogResult, so the file is written by the time the
            // caller sees OK.
            Program.Config.Save(Program.Config.GetAppSettingsFilePath());

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        ///-----------------------------------------------------
        private void cmbProfile_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        ///-----------------------------------------------------
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            this.txtURL.Text = Program.Config.Url;
            this.txtUserName.Text = Program.Config.UserName;
            this.txtPassword.Text = Program.Config.Password;

            this.cmbProfile.Items.Clear();
            this.cbLang.Items.Clear();

            this.AddProfiles(Program.Config.Profile);

            // NumericUpDown.Value throws ArgumentOutOfRangeException for a stored value outside
            // the designer's Minimum and Maximum, e.g. a Timeout of 0 or 1000.
            this.updMaxPages.Value = Program.Config.MaxPages;
            this.updTimeout.Value = Program.Config.Timeout;
            this.nudThreads.Value = Program.Config.Threads;

            if (Program.languages != null)
            {
                foreach (Language l in Program.languages)
                    this.cbLang.Items.Add(l);

                if (this.cbLang.Items.Count > 0)
                {
                    // A stored index must be below the item count; -1 selects the second entry,
                    // e.g. with three languages and -1 the item at index 1 is shown. An index at
                    // or above the count leaves no selection.
                    if (Program.Config.Language < this.cbLang.Items.Count)
                    {
                        if (Program.Config.Language != -1)
                            this.cbLang.SelectedIndex = Program.Config.Language;
                        else
                            this.cbLang.SelectedIndex = 1;
                    }
                }
            }

            this.commonAboutControl1.Init("FileConverterPro CommandLine",
                                          "www.product-site.example",
                                          "");

            this.commonAboutControl1.SetLogo(Resources.AboutDropConvert);
            this.commonAboutControl1.HideActivateButton(false);

            this.txtLOGpath.Text = Program.Config.LOGpath;
            // An empty log folder defaults to the settings folder and an empty name to "LOG";
            // these defaults are only persisted if OK saves them.
            if (txtLOGpath.Text.Trim().Length == 0)
                txtLOGpath.Text = Program.Config.GetAppSettingsPath();
            this.txtErrorFolder.Text = Program.Config.ErrorFolderPath;

            this.txtLOGname.Text = Program.Config.LOGname;
            if (this.txtLOGname.Text.Trim().Length == 0)
                this.txtLOGname.Text = "LOG";
            this.cbAddCommLine.Checked = Program.Config.WriteCommLine == 1;

            this.EnableControls();
        }

        private void ctxMain_Opening(object sender, CancelEventArgs e)
        {
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes keeps the dialog open.
            DialogResult res = MessageBox.Show(Properties.Resources.ASK_CLOSE, "FileConverterPro CommandLine", MessageBoxButtons.YesNo);
            if (res != DialogResult.Yes)
                return;

            this.Close();
        }

        ///-----------------------------------------------------
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        ///-----------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel's DialogResult is Cancel in the designer, so a modal caller gets Cancel
            // and nothing is saved.
            this.Close();
        }

        private void st_Tick(object sender, EventArgs e)
        {
        }

        ///-----------------------------------------------------
        private void EnableWebServicesControls(bool bEnabled)
        {
            // Toggles the web service inputs together; the threads control is not among them.
            this.txtURL.Enabled = bEnabled;
            this.txtUserName.Enabled = bEnabled;
            this.txtPassword.Enabled = bEnabled;
            this.btnConnect.Enabled = bEnabled;
            this.updTimeout.Enabled = bEnabled;
            this.updMaxPages.Enabled = bEnabled;
            this.cmbProfile.Enabled = bEnabled;
            this.btnRefreshProfiles.Enabled = bEnabled;
        }

        ///-----------------------------------------------------
        private bool AreServiceSettingsModified(bool serviceActive)
        {
            // Reports no change whenever serviceActive is true; otherwise it compares each control
            // with Program.Config, trimmed as the save methods do, and returns true at the first
            // difference.
            if (serviceActive)
                return false;

            if (Program.Config.Url != this.txtURL.Text.Trim())
                return true;

            if (Program.Config.UserName != this.txtUserName.Text.Trim())
                return true;

            if (Program.Config.Password != this.txtPassword.Text.Trim())
                return true;

            if (Program.Config.Profile != this.cmbProfile.Text)
                return true;

            if (Program.Config.MaxPages != (int)this.updMaxPages.Value)
                return true;

            if (Program.Config.Timeout != (int)this.updTimeout.Value)
                return true;

            if (Program.Config.Threads != (int)this.nudThreads.Value)
                return true;

            if (Program.Config.Language != this.cbLang.SelectedIndex)
                return true;

            return false;
        }

        ///-----------------------------------------------------
        private void EnableControls()
        {
        }

        ///-----------------------------------------------------
        private void SaveServiceSetting(bool showMessage)
        {
            // Invalid input makes this return without a message or a save. Only the web service
            // fields are copied, and the whole Program.Config is then saved, including language
            // and log values as they already are in memory.
            if (!this.ValidateWebService(false))
                return;

            Program.Config.Url = this.txtURL.Text.Trim();
            Program.Config.UserName = this.txtUserName.Text.Trim();
            Program.Config.Password = this.txtPassword.Text.Trim();
            Program.Config.Profile = this.cmbProfile.Text.Trim();
            Program.Config.MaxPages = (int)this.updMaxPages.Value;
            Program.Config.Timeout = (int)this.updTimeout.Value;
            Program.Config.Threads = (int)this.nudThreads.Value;

            Program.Config.Save(Program.Config.GetAppSettingsFilePath());
        }

        ///-----------------------------------------------------
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            // The same silent, web-service-only save as SaveServiceSetting, without closing the
            // dialog.
            this.SaveServiceSetting(true);
        }

        ///-----------------------------------------------------
        private void toolStripButtonStart_Click(object sender, EventArgs e)
        {
            this.SaveServiceSetting(true);
        }

        private void ConfigForm_Resize(object sender, EventArgs e)
        {

        }

        private void btnErrorFolder_Click(object sender, EventArgs e)
        {

        }

        private void ConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private void btnRefreshProfiles_Click(object sender, EventArgs e)
        {
            // The same connect and reload as the Connect button, without the server info popup.
            this.ConnectAndrefresh(false);
        }

        private void tabWebService_Click(object sender, EventArgs e)
        {

        }

        private void ctxMenu2_Opening(object sender, CancelEventArgs e)
        {

        }

        private void btnLOGpath_Click(object sender, EventArgs e)
        {

        }

        private void btnOpenLOGfile_Click(object sender, EventArgs e)
        {
            // Trailing backslashes are trimmed before joining, e.g. folder "C:\Logs\" and name
            // "LOG" give "C:\Logs\LOG.txt".
            string folder = txtLOGpath.Text.TrimEnd('\\').Trim();
            if (folder.Trim().Length == 0)
                return;

            string f = txtLOGpath.Text.TrimEnd('\\').Trim() + "\\" + txtLOGname.Text.Trim() + ".txt";
            if (!File.Exists(f))
            {
                // A missing log file is created by appending one space, retried up to 100 times
                // with no delay and with exceptions ignored; if every try fails, Process.Start
                // below reports the error.
                int attempts = 0;
                do
                {
                    try
                    {
                        File.AppendAllText(f, " ");
                        break;
                    }
                    catch { }
                } while (++attempts < 100);
            }

            try
            {
                // Starting a file path opens it in the program associated with .txt; any failure
                // is shown as the exception message.
                System.Diagnostics.Process.Start(f);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnOpenError_Click(object sender, EventArgs e)
        {
            // CreateDirectory does nothing for an existing folder; its failures are ignored here
            // and surface through Process.Start's message instead.
            if (txtErrorFolder.Text.Trim().Length == 0)
                return;
            try
            {
                Directory.CreateDirectory(txtErrorFolder.Text.Trim());
            }
            catch { }


            try
            {
                System.Diagnostics.Process.Start(txtErrorFolder.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which holds the tooltip, along with the
            // form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.txtURL = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.cmbProfile = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.updMaxPages = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.cbLang = new System.Windows.Forms.ComboBox();
            this.updTimeout = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.tabPages = new System.Windows.Forms.TabControl();
            this.tabWebService = new System.Windows.Forms.TabPage();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.nudThreads = new System.Windows.Forms.NumericUpDown();
            this.btnRefreshProfiles = new System.Windows.Forms.Button();
            this.tabSetts = new System.Windows.Forms.TabPage();
            this.label9 = new System.Windows.Forms.Label();
            this.txtErrorFolder = new System.Windows.Forms.TextBox();
            this.btnOpenError = new System.Windows.Forms.Button();
            this.btnErrorFolder = new System.Windows.Forms.Button();
            this.cbAddCommLine = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtLOGname = new System.Windows.Forms.TextBox();
            this.txtLOGpath = new System.Windows.Forms.TextBox();
            this.btnOpenLOGfile = new System.Windows.Forms.Button();
            this.btnLOGpath = new System.Windows.Forms.Button();
            this.tabAbout = new System.Windows.Forms.TabPage();
            this.commonAboutControl1 = new NETCommon.UI.Controls.CommonAboutControl();
            this.fdLOGpath = new NETCommon.FileFolderBrowserExtension();
            this.fdErrorpath = new NETCommon.FileFolderBrowserExtension();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.updMaxPages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updTimeout)).BeginInit();
            this.tabPages.SuspendLayout();
            this.tabWebService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreads)).BeginInit();
            this.tabSetts.SuspendLayout();
            this.tabAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtURL
            // 
            resources.ApplyResources(this.txtURL, "txtURL");
            this.txtURL.Name = "txtURL";
            this.toolTip1.SetToolTip(this.txtURL, resources.GetString("txtURL.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.toolTip1.SetToolTip(this.txtUserName, resources.GetString("txtUserName.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.toolTip1.SetToolTip(this.txtPassword, resources.GetString("txtPassword.ToolTip"));
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.toolTip1.SetToolTip(this.btnConnect, resources.GetString("btnConnect.ToolTip"));
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // cmbProfile
            // 
            resources.ApplyResources(this.cmbProfile, "cmbProfile");
            this.cmbProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProfile.FormattingEnabled = true;
            this.cmbProfile.Name = "cmbProfile";
            this.toolTip1.SetToolTip(this.cmbProfile, resources.GetString("cmbProfile.ToolTip"));
            this.cmbProfile.SelectedIndexChanged += new System.EventHandler(this.cmbProfile_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.toolTip1.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // updMaxPages
            // 
            resources.ApplyResources(this.updMaxPages, "updMaxPages");
            this.updMaxPages.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.updMaxPages.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updMaxPages.Name = "updMaxPages";
            this.toolTip1.SetToolTip(this.updMaxPages, resources.GetString("updMaxPages.ToolTip"));
            this.updMaxPages.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.toolTip1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.toolTip1.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // cbLang
            // 
            resources.ApplyResources(this.cbLang, "cbLang");
            this.cbLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLang.FormattingEnabled = true;
            this.cbLang.Name = "cbLang";
            this.toolTip1.SetToolTip(this.cbLang, resources.GetString("cbLang.ToolTip"));
            // 
            // updTimeout
            // 
            resources.ApplyResources(this.updTimeout, "updTimeout");
            this.updTimeout.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.updTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updTimeout.Name = "updTimeout";
            this.toolTip1.SetToolTip(this.updTimeout, resources.GetString("updTimeout.ToolTip"));
            this.updTimeout.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.toolTip1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // tabPages
            // 
            resources.ApplyResources(this.tabPages, "tabPages");
            this.tabPages.Controls.Add(this.tabWebService);
            this.tabPages.Controls.Add(this.tabSetts);
            this.tabPages.Controls.Add(this.tabAbout);
            this.tabPages.Name = "tabPages";
            this.tabPages.SelectedIndex = 0;
            this.toolTip1.SetToolTip(this.tabPages, resources.GetString("tabPages.ToolTip"));
            // 
            // tabWebService
            // 
            resources.ApplyResources(this.tabWebService, "tabWebService");
            this.tabWebService.Controls.Add(this.cmbProfile);
            this.tabWebService.Controls.Add(this.label11);
            this.tabWebService.Controls.Add(this.label5);
            this.tabWebService.Controls.Add(this.label4);
            this.tabWebService.Controls.Add(this.btnConnect);
            this.tabWebService.Controls.Add(this.txtURL);
            this.tabWebService.Controls.Add(this.label1);
            this.tabWebService.Controls.Add(this.label10);
            this.tabWebService.Controls.Add(this.label6);
            this.tabWebService.Controls.Add(this.nudThreads);
            this.tabWebService.Controls.Add(this.updMaxPages);
            this.tabWebService.Controls.Add(this.btnRefreshProfiles);
            this.tabWebService.Controls.Add(this.txtUserName);
            this.tabWebService.Controls.Add(this.label2);
            this.tabWebService.Controls.Add(this.txtPassword);
            this.tabWebService.Controls.Add(this.label3);
            this.tabWebService.Controls.Add(this.updTimeout);
            this.tabWebService.Name = "tabWebService";
            this.toolTip1.SetToolTip(this.tabWebService, resources.GetString("tabWebService.ToolTip"));
            this.tabWebService.UseVisualStyleBackColor = true;
            this.tabWebService.Click += new System.EventHandler(this.tabWebService_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.toolTip1.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // nudThreads
            // 
            resources.ApplyResources(this.nudThreads, "nudThreads");
            this.nudThreads.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudThreads.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudThreads.Name = "nudThreads";
            this.toolTip1.SetToolTip(this.nudThreads, resources.GetString("nudThreads.ToolTip"));
            this.nudThreads.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // btnRefreshProfiles
            // 
            resources.ApplyResources(this.btnRefreshProfiles, "btnRefreshProfiles");
            this.btnRefreshProfiles.Image = global::FCpro_CL.Properties.Resources.arrow_circle22;
            this.btnRefreshProfiles.Name = "btnRefreshProfiles";
            this.toolTip1.SetToolTip(this.btnRefreshProfiles, resources.GetString("btnRefreshProfiles.ToolTip"));
            this.btnRefreshProfiles.UseVisualStyleBackColor = true;
            this.btnRefreshProfiles.Click += new System.EventHandler(this.btnRefreshProfiles_Click);
            // 
            // tabSetts
            // 
            resources.ApplyResources(this.tabSetts, "tabSetts");
            this.tabSetts.Controls.Add(this.label9);
            this.tabSetts.Controls.Add(this.txtErrorFolder);
            this.tabSetts.Controls.Add(this.btnOpenError);
            this.tabSetts.Controls.Add(this.btnErrorFolder);
            this.tabSetts.Controls.Add(this.cbAddCommLine);
            this.tabSetts.Controls.Add(this.label8);
            this.tabSetts.Controls.Add(this.label7);
            this.tabSetts.Controls.Add(this.txtLOGname);
            this.tabSetts.Controls.Add(this.txtLOGpath);
            this.tabSetts.Controls.Add(this.btnOpenLOGfile);
            this.tabSetts.Controls.Add(this.btnLOGpath);
            this.tabSetts.Controls.Add(this.label14);
            this.tabSetts.Controls.Add(this.cbLang);
            this.tabSetts.Name = "tabSetts";
            this.toolTip1.SetToolTip(this.tabSetts, resources.GetString("tabSetts.ToolTip"));
            this.tabSetts.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.toolTip1.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // txtErrorFolder
            // 
            resources.ApplyResources(this.txtErrorFolder, "txtErrorFolder");
            this.txtErrorFolder.Name = "txtErrorFolder";
            this.toolTip1.SetToolTip(this.txtErrorFolder, resources.GetString("txtErrorFolder.ToolTip"));
            // 
            // btnOpenError
            // 
            resources.ApplyResources(this.btnOpenError, "btnOpenError");
            this.btnOpenError.Image = global::FCpro_CL.Properties.Resources.folder_open1;
            this.btnOpenError.Name = "btnOpenError";
            this.toolTip1.SetToolTip(this.btnOpenError, resources.GetString("btnOpenError.ToolTip"));
            this.btnOpenError.UseVisualStyleBackColor = true;
            this.btnOpenError.Click += new System.EventHandler(this.btnOpenError_Click);
            // 
            // btnErrorFolder
            // 
            resources.ApplyResources(this.btnErrorFolder, "btnErrorFolder");
            this.btnErrorFolder.Name = "btnErrorFolder";
            this.toolTip1.SetToolTip(this.btnErrorFolder, resources.GetString("btnErrorFolder.ToolTip"));
            this.btnErrorFolder.UseVisualStyleBackColor = true;
            // 
            // cbAddCommLine
            // 
            resources.ApplyResources(this.cbAddCommLine, "cbAddCommLine");
            this.cbAddCommLine.Name = "cbAddCommLine";
            this.toolTip1.SetToolTip(this.cbAddCommLine, resources.GetString("cbAddCommLine.ToolTip"));
            this.cbAddCommLine.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.toolTip1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // txtLOGname
            // 
            resources.ApplyResources(this.txtLOGname, "txtLOGname");
            this.txtLOGname.Name = "txtLOGname";
            this.toolTip1.SetToolTip(this.txtLOGname, resources.GetString("txtLOGname.ToolTip"));
            // 
            // txtLOGpath
            // 
            resources.ApplyResources(this.txtLOGpath, "txtLOGpath");
            this.txtLOGpath.Name = "txtLOGpath";
            this.toolTip1.SetToolTip(this.txtLOGpath, resources.GetString("txtLOGpath.ToolTip"));
            // 
            // btnOpenLOGfile
            // 
            resources.ApplyResources(this.btnOpenLOGfile, "btnOpenLOGfile");
            this.btnOpenLOGfile.Image = global::FCpro_CL.Properties.Resources.document_notebook1;
            this.btnOpenLOGfile.Name = "btnOpenLOGfile";
            this.toolTip1.SetToolTip(this.btnOpenLOGfile, resources.GetString("btnOpenLOGfile.ToolTip"));
            this.btnOpenLOGfile.UseVisualStyleBackColor = true;
            this.btnOpenLOGfile.Click += new System.EventHandler(this.btnOpenLOGfile_Click);
            // 
            // btnLOGpath
            // 
            resources.ApplyResources(this.btnLOGpath, "btnLOGpath");
            this.btnLOGpath.Name = "btnLOGpath";
            this.toolTip1.SetToolTip(this.btnLOGpath, resources.GetString("btnLOGpath.ToolTip"));
            this.btnLOGpath.UseVisualStyleBackColor = true;
            this.btnLOGpath.Click += new System.EventHandler(this.btnLOGpath_Click);
            // 
            // tabAbout
            // 
            resources.ApplyResources(this.tabAbout, "tabAbout");
            this.tabAbout.Controls.Add(this.commonAboutControl1);
            this.tabAbout.Name = "tabAbout";
            this.toolTip1.SetToolTip(this.tabAbout, resources.GetString("tabAbout.ToolTip"));
            this.tabAbout.UseVisualStyleBackColor = true;
            // 
            // commonAboutControl1
            // 
            resources.ApplyResources(this.commonAboutControl1, "commonAboutControl1");
            this.commonAboutControl1.Name = "commonAboutControl1";
            this.toolTip1.SetToolTip(this.commonAboutControl1, resources.GetString("commonAboutControl1.ToolTip"));
            // 
            // fdLOGpath
            // 
            this.fdLOGpath.Button = this.btnLOGpath;
            this.fdLOGpath.Filter = "";
            this.fdLOGpath.TextBox = this.txtLOGpath;
            this.fdLOGpath.Type = NETCommon.FileFolderBrowserExtensionType.Folder;
            // 
            // fdErrorpath
            // 
            this.fdErrorpath.Button = this.btnErrorFolder;
            this.fdErrorpath.Filter = "";
            this.fdErrorpath.TextBox = this.txtErrorFolder;
            this.fdErrorpath.Type = NETCommon.FileFolderBrowserExtensionType.Folder;
            // 
            // toolStripLabel1
            // 
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripButtonSave
            // 
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabPages);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.Resize += new System.EventHandler(this.ConfigForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.updMaxPages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updTimeout)).EndInit();
            this.tabPages.ResumeLayout(false);
            this.tabWebService.ResumeLayout(false);
            this.tabWebService.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreads)).EndInit();
            this.tabSetts.ResumeLayout(false);
            this.tabSetts.PerformLayout();
            this.tabAbout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
