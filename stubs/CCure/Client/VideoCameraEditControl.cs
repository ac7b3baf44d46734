// Stand-in for the C-CURE 9000 video camera edit control that driver editors derive from (the host is not available here).
using System.Drawing;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Client.Core;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Common.VideoObjects;

namespace SoftwareHouse.CrossFire.Client.VideoClientComponents
{
    // The general page of a camera: its number and type bound to DataObject; the server is the camera's parent.
    public class VideoCameraEditControl : ObjectEditControl
    {
        static readonly string[] CameraTypes = { "Fixed", "Dome" };

        protected TabControl videoCameraTabControl;
        protected TabPage generalTabPage;
        protected Label numberLbl, cameraTypeLbl;
        protected RangeNumericUpDown numberNUpDn;
        protected ComboBox cameraTypeCboBox;
        protected ErrorProvider videoCameraErrorProvider;
        protected HelpProvider videoCameraHelpProvider;
        protected ToolTip videoCameraToolTip;

        public VideoCameraEditControl()
        {
            videoCameraTabControl = new TabControl { Dock = DockStyle.Fill };
            generalTabPage = new TabPage("General");
            numberLbl = new Label { Text = "N&umber:", AutoSize = true };
            cameraTypeLbl = new Label { Text = "Camera T&ype:", AutoSize = true };
            numberNUpDn = new RangeNumericUpDown { Maximum = int.MaxValue };
            cameraTypeCboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cameraTypeCboBox.Items.AddRange(CameraTypes);
            videoCameraErrorProvider = new ErrorProvider();
            videoCameraHelpProvider = new HelpProvider();
            videoCameraToolTip = new ToolTip();
            generalTabPage.Controls.AddRange(new Control[] { numberLbl, numberNUpDn, cameraTypeLbl, cameraTypeCboBox });
            videoCameraTabControl.TabPages.Add(generalTabPage);
            Controls.Add(videoCameraTabControl);
        }

        public VideoCamera VideoCamera
        {
            get { return DataObject as VideoCamera; }
            set { DataObject = value; }
        }

        public VideoServer VideoServer
        {
            get { return VideoCamera?.Aggregate as VideoServer; }
        }

        protected override void ShowObject()
        {
            numberNUpDn.Value = VideoCamera.Number;
            cameraTypeCboBox.SelectedIndex = VideoCamera.CameraType == VideoCameraType.PTZ ? 1 : 0;
        }

        public override void Saving(object sender, SaveObjectEventArgs args)
        {
            VideoCamera.Number = (int)numberNUpDn.Value;
            VideoCamera.CameraType = cameraTypeCboBox.SelectedIndex == 1 ? VideoCameraType.PTZ : VideoCameraType.Fixed;
        }
    }
}
