using System;
using System.Windows.Forms;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Asks for a preset or pattern number. The caller reads the result once the form is closed;
    /// closing it any way but OK leaves IsCancelled set.
    /// </summary>
    public partial class PresetPatternForm : Form
    {
        public PresetPatternForm(bool isPreset)
        {
            InitializeComponent();
            IsPreset = isPreset;
            IsCancelled = true;
            numberLabel.Text = isPreset ? "&Preset number:" : "&Pattern number:";
        }

        public bool IsCancelled { get; private set; }

        public bool IsPreset { get; private set; }

        public int OperatingPreset { get; private set; }

        public int OperatingPattern { get; private set; }

        private void okButton_Click(object sender, EventArgs e)
        {
            IsCancelled = false;
            if (IsPreset)
                OperatingPreset = (int)numberUpDown.Value;
            else
                OperatingPattern = (int)numberUpDown.Value;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
