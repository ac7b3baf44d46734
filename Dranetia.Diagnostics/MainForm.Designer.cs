using System.ComponentModel;
using System.Windows.Forms;

namespace Dranetia.Diagnostics
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private GroupBox gbxDiagnose;
    private RadioButton radServer;
    private RadioButton radClient;
    private Button btnVideoXpertSystem;
    private Panel pnlSelection;
    private Button btnSaveToFile;
    private Button btnInstallation;
    public TextBox tbxMessages;
    private MenuStrip menuStrip;
    private ToolStripMenuItem tsmiFile;
    private ToolStripMenuItem tsmiExit;
    private ToolStripMenuItem tsmiSetInstallationPath;
    private ToolStripMenuItem tsmiSave;
    private ToolStripMenuItem tsmiDiagnose;
    private ToolStripMenuItem tsmiInstallation;
    private ToolStripMenuItem tsmiVideoXpertSystem;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources =
        new ComponentResourceManager(typeof(MainForm));
      this.pnlSelection = new System.Windows.Forms.Panel();
      this.radClient = new System.Windows.Forms.RadioButton();
      this.radServer = new System.Windows.Forms.RadioButton();
      this.gbxDiagnose = new System.Windows.Forms.GroupBox();
      this.btnVideoXpertSystem = new System.Windows.Forms.Button();
      this.btnInstallation = new System.Windows.Forms.Button();
      backgroundWorker = new System.ComponentModel.BackgroundWorker();
      this.tbxMessages = new System.Windows.Forms.TextBox();
      this.btnSaveToFile = new System.Windows.Forms.Button();
      this.menuStrip = new MenuStrip();
      this.tsmiFile = new ToolStripMenuItem();
      this.tsmiSave = new ToolStripMenuItem();
      this.tsmiSetInstallationPath = new ToolStripMenuItem();
      this.tsmiExit = new ToolStripMenuItem();
      this.tsmiDiagnose = new ToolStripMenuItem();
      this.tsmiInstallation = new ToolStripMenuItem();
      this.tsmiVideoXpertSystem = new ToolStripMenuItem();
      this.pnlSelection.SuspendLayout();
      this.gbxDiagnose.SuspendLayout();
      this.menuStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // pnlSelection
      //
      this.pnlSelection.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.pnlSelection.Controls.Add(this.radClient);
      this.pnlSelection.Controls.Add(this.radServer);
      this.pnlSelection.Location = new System.Drawing.Point(12, 543);
      this.pnlSelection.Name = "pnlSelection";
      this.pnlSelection.Size = new System.Drawing.Size(114, 63);
      this.pnlSelection.TabIndex = 7;
      //
      // radClient
      //
      this.radClient.AutoSize = true;
      this.radClient.CausesValidation = false;
      this.radClient.Location = new System.Drawing.Point(24, 37);
      this.radClient.Name = "radClient";
      this.radClient.Size = new System.Drawing.Size(51, 17);
      this.radClient.TabIndex = 6;
      this.radClient.Text = "Client";
      this.radClient.UseVisualStyleBackColor = true;
      //
      // radServer
      //
      this.radServer.AutoSize = true;
      this.radServer.CausesValidation = false;
      this.radServer.Checked = true;
      this.radServer.Location = new System.Drawing.Point(24, 6);
      this.radServer.Name = "radServer";
      this.radServer.Size = new System.Drawing.Size(56, 17);
      this.radServer.TabIndex = 5;
      this.radServer.TabStop = true;
      this.radServer.Text = "Server";
      this.radServer.UseVisualStyleBackColor = true;
      //
      // gbxDiagnose
      //
      this.gbxDiagnose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.gbxDiagnose.Controls.Add(this.btnVideoXpertSystem);
      this.gbxDiagnose.Controls.Add(this.btnInstallation);
      this.gbxDiagnose.Location = new System.Drawing.Point(143, 549);
      this.gbxDiagnose.Name = "gbxDiagnose";
      this.gbxDiagnose.Size = new System.Drawing.Size(282, 48);
      this.gbxDiagnose.TabIndex = 4;
      this.gbxDiagnose.TabStop = false;
      this.gbxDiagnose.Text = "Diagnose";
      //
      // btnVideoXpertSystem
      //
      this.btnVideoXpertSystem.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.btnVideoXpertSystem.Location = new System.Drawing.Point(144, 16);
      this.btnVideoXpertSystem.Name = "btnVideoXpertSystem";
      this.btnVideoXpertSystem.Size = new System.Drawing.Size(110, 23);
      this.btnVideoXpertSystem.TabIndex = 1;
      this.btnVideoXpertSystem.Text = "VideoXpert System";
      this.btnVideoXpertSystem.UseVisualStyleBackColor = true;
      this.btnVideoXpertSystem.Click += new System.EventHandler(ButtonVideoXpert_Click);
      //
      // btnInstallation
      //
      this.btnInstallation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.btnInstallation.Location = new System.Drawing.Point(28, 16);
      this.btnInstallation.Name = "btnInstallation";
      this.btnInstallation.Size = new System.Drawing.Size(110, 23);
      this.btnInstallation.TabIndex = 0;
      this.btnInstallation.Text = "Installation";
      this.btnInstallation.UseVisualStyleBackColor = true;
      this.btnInstallation.Click += new System.EventHandler(this.SetInstallationPath_Click);
      //
      // backgroundWorker
      //
      backgroundWorker.WorkerSupportsCancellation = true;
      backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
      backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
      //
      // tbxMessages
      //
      this.tbxMessages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tbxMessages.BackColor = System.Drawing.SystemColors.Window;
      this.tbxMessages.Font =
        new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular,
          System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      this.tbxMessages.Location = new System.Drawing.Point(5, 29);
      this.tbxMessages.MaxLength = 100000;
      this.tbxMessages.Multiline = true;
      this.tbxMessages.Name = "tbxMessages";
      this.tbxMessages.ReadOnly = true;
      this.tbxMessages.ScrollBars = ScrollBars.Both;
      this.tbxMessages.Size = new System.Drawing.Size(1064, 484);
      this.tbxMessages.TabIndex = 1;
      //
      // btnSaveToFile
      //
      this.btnSaveToFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnSaveToFile.AutoSize = true;
      this.btnSaveToFile.Location = new System.Drawing.Point(862, 549);
      this.btnSaveToFile.Name = "btnSaveToFile";
      this.btnSaveToFile.Size = new System.Drawing.Size(142, 41);
      this.btnSaveToFile.TabIndex = 2;
      this.btnSaveToFile.Text = "Save To File";
      this.btnSaveToFile.UseVisualStyleBackColor = true;
      this.btnSaveToFile.Click += new System.EventHandler(ButtonSaveToFile_Click);
      //
      // menuStrip
      //
      this.menuStrip.Items.AddRange(new ToolStripItem[] { this.tsmiFile, this.tsmiDiagnose });
      this.menuStrip.Location = new System.Drawing.Point(0, 0);
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.Size = new System.Drawing.Size(1072, 24);
      this.menuStrip.TabIndex = 3;
      this.menuStrip.Text = "menuStrip";
      //
      // tsmiFile
      //
      this.tsmiFile.DropDownItems.AddRange(new ToolStripItem[]
        { this.tsmiSave, this.tsmiSetInstallationPath, this.tsmiExit });
      this.tsmiFile.Name = "tsmiFile";
      this.tsmiFile.Size = new System.Drawing.Size(37, 20);
      this.tsmiFile.Text = "&File";
      //
      // tsmiSave
      //
      this.tsmiSave.Name = "tsmiSave";
      this.tsmiSave.Size = new System.Drawing.Size(180, 22);
      this.tsmiSave.Text = "&Save...";
      this.tsmiSave.Click += new System.EventHandler(ButtonSaveToFile_Click);
      //
      // tsmiSetInstallationPath
      //
      this.tsmiSetInstallationPath.Name = "tsmiSetInstallationPath";
      this.tsmiSetInstallationPath.Size = new System.Drawing.Size(180, 22);
      this.tsmiSetInstallationPath.Text = "Set &Installation Path";
      this.tsmiSetInstallationPath.Click += new System.EventHandler(ToolStripMenuItemInstallation_Click);
      //
      // tsmiExit
      //
      this.tsmiExit.Name = "tsmiExit";
      this.tsmiExit.Size = new System.Drawing.Size(180, 22);
      this.tsmiExit.Text = "E&xit";
      this.tsmiExit.Click += new System.EventHandler(ToolStripMenuItemExit_Click);
      //
      // tsmiDiagnose
      //
      this.tsmiDiagnose.DropDownItems.AddRange(new ToolStripItem[] { this.tsmiInstallation, 
        this.tsmiVideoXpertSystem});
      this.tsmiDiagnose.Name = "tsmiDiagnose";
      this.tsmiDiagnose.Size = new System.Drawing.Size(68, 20);
      this.tsmiDiagnose.Text = "&Diagnose";
      //
      // tsmiInstallation
      //
      this.tsmiInstallation.Name = "tsmiInstallation";
      this.tsmiInstallation.Size = new System.Drawing.Size(182, 22);
      this.tsmiInstallation.Text = "&Installation";
      this.tsmiInstallation.Click += new System.EventHandler(this.SetInstallationPath_Click);
      //
      // tsmiVideoXpertSystem
      //
      this.tsmiVideoXpertSystem.Name = "tsmiVideoXpertSystem";
      this.tsmiVideoXpertSystem.Size = new System.Drawing.Size(182, 22);
      this.tsmiVideoXpertSystem.Text = "&VideoXpert System...";
      this.tsmiVideoXpertSystem.Click += new System.EventHandler(this.ButtonVideoXpert_Click);
      //
      // MainForm
      //
      this.AcceptButton = this.btnInstallation;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1072, 618);
      this.Controls.Add(this.pnlSelection);
      this.Controls.Add(this.gbxDiagnose);
      this.Controls.Add(this.btnSaveToFile);
      this.Controls.Add(this.tbxMessages);
      this.Controls.Add(this.menuStrip);
      this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip;
      this.MaximizeBox = false;
      this.MinimumSize = new System.Drawing.Size(600, 350);
      this.Name = "MainForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Dranetia C-CURE 9000 V2.80 Integration Diagnostics";
      this.pnlSelection.ResumeLayout(false);
      this.pnlSelection.PerformLayout();
      this.gbxDiagnose.ResumeLayout(false);
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
