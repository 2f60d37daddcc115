// Stand-in for the maker's NETCommon library (dialogs and controls), written from its callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETCommon.UI
{
    public static class AppMessageBox
    {
        public static void DisplayError(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace NETCommon.UI.Controls
{
    /// <summary>
    /// The About page: logo, product name, site and a text, with an activate button. There is no
    /// licence server here, so activation is always refused.
    /// </summary>
    public class CommonAboutControl : UserControl
    {
        readonly PictureBox logo = new PictureBox { Location = new Point(10, 10), Size = new Size(96, 96), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
        readonly Label product = new Label { Location = new Point(120, 10), AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        readonly Label site = new Label { Location = new Point(120, 40), AutoSize = true };
        readonly Label text = new Label { Location = new Point(120, 70), AutoSize = true };
        readonly Button activate = new Button { Location = new Point(120, 110), Size = new Size(100, 25), Text = "Activate" };

        public CommonAboutControl()
        {
            activate.Click += delegate { AppMessageBox.DisplayError("Activation refused: no licence server can be reached."); };
            Controls.AddRange(new Control[] { logo, product, site, text, activate });
        }

        public void Init(string productName, string siteName, string aboutText)
        {
            product.Text = productName;
            site.Text = siteName;
            text.Text = aboutText;
        }

        public void SetLogo(Image image)
        {
            logo.Image = image;
        }

        public void HideActivateButton(bool hide)
        {
            activate.Visible = !hide;
        }
    }
}

namespace NETCommon
{
    public enum FileFolderBrowserExtensionType
    {
        Folder
    }

    /// <summary>
    /// Lets the Button pick a folder and writes it into the TextBox.
    /// </summary>
    public class FileFolderBrowserExtension : Component
    {
        Button button;

        public TextBox TextBox { get; set; }
        public string Filter { get; set; }
        public FileFolderBrowserExtensionType Type { get; set; }

        public Button Button
        {
            get { return button; }
            set
            {
                if (button != null)
                    button.Click -= Browse;
                button = value;
                if (button != null)
                    button.Click += Browse;
            }
        }

        void Browse(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = TextBox.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                    TextBox.Text = dialog.SelectedPath;
            }
        }
    }
}
