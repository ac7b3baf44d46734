using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Tells that a file was saved; its button opens the file with the program the desktop
    /// associates with it.
    /// </summary>
    public partial class OperationCompleted : Form
    {
        private readonly string _file;

        public OperationCompleted(string title, string file, string buttonText)
        {
            InitializeComponent();
            _file = file;
            Text = title;
            messageLabel.Text = "Saved to:\n" + file;
            showButton.Text = buttonText;
        }

        private void showButton_Click(object sender, EventArgs e)
        {
            try
            {
                // On Linux (Mono) backslashes in the path are directory separators too, and a
                // document is opened through the desktop's opener.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + _file.Replace('\\', '/') + "\"");
                else
                    Process.Start(_file);
                Close();
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
                messageLabel.Text = "Cannot open " + _file + ":\n" + ex.Message;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
