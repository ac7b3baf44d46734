/*
 * Collects the time range, file, name and password for an export, with defaults filled in. The
 * defaults are the last minute up to now, a name made of the camera name and the time, and an .mp4
 * file in My Documents. The Export button checks the range, then the file, then the name, and
 * shows the first problem it finds in errorLabel. When all three pass, the button stores the range
 * on the viewer, closes this form and calls the viewer's StartExport.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Asks for the time range, file, name and password of an export of the viewer's camera,
    /// then hands them to the viewer, which makes the export on the system and downloads it.
    /// </summary>
    public partial class Export : Form
    {
        private readonly VxVideoCameraViewer _viewer;

        public Export(VxVideoCameraViewer viewer)
        {
            InitializeComponent();
            _viewer = viewer;

            // The last minute by default.
            var now = DateTime.Now;
            endDateTimePicker.Value = now;
            startDateTimePicker.Value = now.AddMinutes(-1);

            // Falls back to "Camera" when no camera is set, so the name and the file still get a
            // prefix.
            string camera = viewer.VideoCamera != null ? viewer.VideoCamera.Name : "Camera";
            nameTextBox.Text = camera + " " + now.ToString(ClipTime.VxTimeFormat);
            // Spaces and colons become underscores because a Windows file name cannot contain a
            // colon; for example, the camera "Front Door" starts the file name with "Front_Door_".
            fileTextBox.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                            camera.Replace(" ", "_") + "_" + now.ToString(ClipTime.VxTimeFormat).Replace(":", "_") + ".mp4");
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "MP4 video (*.mp4)|*.mp4|All files (*.*)|*.*", FileName = fileTextBox.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    fileTextBox.Text = dialog.FileName;
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // A range whose end equals its start is rejected as well.
            if (endDateTimePicker.Value <= startDateTimePicker.Value)
            {
                errorLabel.Text = "The end of the range must come after its start.";
                return;
            }
            if (string.IsNullOrWhiteSpace(fileTextBox.Text))
            {
                errorLabel.Text = "Choose the file to save the export to.";
                return;
            }
            if (string.IsNullOrWhiteSpace(nameTextBox.Text))
            {
                errorLabel.Text = "Give the export a name.";
                return;
            }

            // The range goes on the viewer before StartExport is called, and this form closes
            // before the export begins.
            _viewer.ExportClipTime = new ClipTime(startDateTimePicker.Value, endDateTimePicker.Value, false);
            Close();
            _viewer.StartExport(fileTextBox.Text, nameTextBox.Text, passwordTextBox.Text);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
