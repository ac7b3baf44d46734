using SoftwareHouse.CrossFire.Client.VideoClientComponents;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
  partial class VxVideoServerEditor
  {
    private void InitializeComponent()
    {
      this.cameraImportedLabel = new System.Windows.Forms.Label();
      this.labelWarning = new System.Windows.Forms.Label();
      this.pbxWarning = new System.Windows.Forms.PictureBox();
      this.labelGrace = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.videoServerErrorProvider)).BeginInit();
      this.generalTabPage.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.videoServerBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pollPeriodNumUpDn)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.commFailDelayNumUpDn)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.remotePortNUpdn)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.livePortNUpdn)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.alarmPortNUpdn)).BeginInit();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ssNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mmNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.hhNumericUpDown)).BeginInit();
      this.videoServerTabControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbxWarning)).BeginInit();
      this.SuspendLayout();
      // 
      // videoServerHelpProvider
      // 
      this.videoServerHelpProvider.SetShowHelp(this.alarmPortLbl, true);
      this.alarmPortLbl.Visible = false;
      this.videoServerHelpProvider.SetShowHelp(this.remotePortLbl, true);
      this.remotePortLbl.Visible = false;
      this.videoServerHelpProvider.SetShowHelp(this.livePortLbl, true);
      this.livePortLbl.Text = "Co&mmunication Port:";
      this.videoServerHelpProvider.SetShowHelp(this.ipAddressLbl, true);
      this.videoServerHelpProvider.SetShowHelp(this.leftToolStripPanel, true);
      this.videoServerHelpProvider.SetShowHelp(this.rightToolStripPanel, true);
      this.videoServerHelpProvider.SetShowHelp(this.bottomToolStripPanel, true);
      // 
      // generalTabPage
      // 
      this.generalTabPage.Controls.Add(this.cameraImportedLabel);
      this.generalTabPage.Size = new System.Drawing.Size(653, 398);
      this.generalTabPage.Controls.SetChildIndex(this.importCameraBtn, 0);
      this.generalTabPage.Controls.SetChildIndex(this.groupBox2, 0);
      this.generalTabPage.Controls.SetChildIndex(this.groupBox4, 0);
      this.generalTabPage.Controls.SetChildIndex(this.onlineCheckBox, 0);
      this.generalTabPage.Controls.SetChildIndex(this.groupBox1, 0);
      this.generalTabPage.Controls.SetChildIndex(this.connectServerBtn, 0);
      this.generalTabPage.Controls.SetChildIndex(this.cameraImportedLabel, 0);
      // 
      // label3
      // 
      this.label3.TabIndex = 8;
      // 
      // label2
      // 
      this.label2.Size = new System.Drawing.Size(137, 15);
      this.label2.TabIndex = 0;
      this.label2.Text = "Server Type:";
      // 
      // label6
      // 
      this.label6.Visible = false;
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(210, 18);
      this.label5.TabIndex = 0;
      // 
      // label4
      // 
      this.label4.Visible = false;
      // 
      // importCameraBtn
      // 
      this.importCameraBtn.Location = new System.Drawing.Point(450, 16);
      this.importCameraBtn.Size = new System.Drawing.Size(185, 23);
      this.importCameraBtn.TabIndex = 10;
      this.videoServerToolTip.SetToolTip(this.importCameraBtn, "Import Dranetia Video Server Cameras");
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.labelGrace);
      this.groupBox2.Controls.Add(this.labelWarning);
      this.groupBox2.Controls.Add(this.pbxWarning);
      this.groupBox2.Size = new System.Drawing.Size(620, 153);
      this.groupBox2.TabIndex = 0;
      this.groupBox2.Controls.SetChildIndex(this.alarmPortNUpdn, 0);
      this.groupBox2.Controls.SetChildIndex(this.livePortNUpdn, 0);
      this.groupBox2.Controls.SetChildIndex(this.alarmPortLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.remotePortLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.livePortLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.domainLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.userNameLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.IPAddress, 0);
      this.groupBox2.Controls.SetChildIndex(this.passwordLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.domainTxtBox, 0);
      this.groupBox2.Controls.SetChildIndex(this.remotePortNUpdn, 0);
      this.groupBox2.Controls.SetChildIndex(this.userNameTxtBox, 0);
      this.groupBox2.Controls.SetChildIndex(this.passwordTxtBox, 0);
      this.groupBox2.Controls.SetChildIndex(this.ipAddressLbl, 0);
      this.groupBox2.Controls.SetChildIndex(this.reenterPasswordTextBox, 0);
      this.groupBox2.Controls.SetChildIndex(this.pbxWarning, 0);
      this.groupBox2.Controls.SetChildIndex(this.label10, 0);
      this.groupBox2.Controls.SetChildIndex(this.labelWarning, 0);
      this.groupBox2.Controls.SetChildIndex(this.labelGrace, 0);
      // 
      // groupBox4
      // 
      this.groupBox4.Location = new System.Drawing.Point(15, 254);
      this.groupBox4.TabIndex = 0;
      this.groupBox4.Visible = false;
      // 
      // label7
      // 
      this.label7.Size = new System.Drawing.Size(137, 15);
      this.label7.TabIndex = 0;
      this.label7.Visible = false;
      // 
      // IPAddress
      // 
      this.IPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // pollPeriodNumUpDn
      // 
      this.pollPeriodNumUpDn.Maximum = new decimal(new int[] {
            1800,
            0,
            0,
            0});
      this.pollPeriodNumUpDn.Size = new System.Drawing.Size(55, 20);
      this.pollPeriodNumUpDn.Value = new decimal(new int[] {
            1200,
            0,
            0,
            0});
      // 
      // adjustFrameRateChkBox
      // 
      this.adjustFrameRateChkBox.Visible = false;
      // 
      // commFailDelayNumUpDn
      // 
      this.commFailDelayNumUpDn.Visible = false;
      // 
      // remotePortNUpdn
      // 
      this.remotePortNUpdn.Minimum = new decimal(new int[] {
            80,
            0,
            0,
            0});
      this.remotePortNUpdn.OutOfRangeErrorText = "Should be between 80 and 65534";
      this.videoServerToolTip.SetToolTip(this.remotePortNUpdn, "Video server communication port");
      this.remotePortNUpdn.Value = new decimal(new int[] {
            443,
            0,
            0,
            0});
      this.remotePortNUpdn.EnabledChanged += OnEnabledChanged;
      // 
      // livePortNUpdn
      // 
      this.livePortNUpdn.Visible = false;
      // 
      // alarmPortNUpdn
      // 
      this.alarmPortNUpdn.Visible = false;
      // 
      // onlineCheckBox
      // 
      this.onlineCheckBox.Location = new System.Drawing.Point(450, 67);
      this.onlineCheckBox.TabIndex = 0;
      // 
      // passwordTxtBox
      // 
      this.passwordTxtBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.videoServerToolTip.SetToolTip(this.passwordTxtBox, "Enter password");
      // 
      // userNameTxtBox
      // 
      this.userNameTxtBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.videoServerToolTip.SetToolTip(this.userNameTxtBox, "");
      // 
      // domainTxtBox
      // 
      this.videoServerToolTip.SetToolTip(this.domainTxtBox, "");
      this.domainTxtBox.Visible = false;
      this.videoServerHelpProvider.SetShowHelp(this.domainLbl, false);
      this.domainLbl.Visible = false;
      // 
      // groupBox1
      // 
      this.groupBox1.Size = new System.Drawing.Size(420, 78);
      // 
      // ssNumericUpDown
      // 
      this.ssNumericUpDown.Visible = false;
      // 
      // mmNumericUpDown
      // 
      this.mmNumericUpDown.Visible = false;
      // 
      // hhNumericUpDown
      // 
      this.hhNumericUpDown.Visible = false;
      // 
      // timeSyncCheckBox
      // 
      this.timeSyncCheckBox.Visible = false;
      // 
      // label9
      // 
      this.label9.Visible = false;
      // 
      // label8
      // 
      this.label8.Visible = false;
      // 
      // recordRateComboBox
      // 
      this.recordRateComboBox.Visible = false;
      // 
      // reenterPasswordTextBox
      // 
      this.reenterPasswordTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.videoServerToolTip.SetToolTip(this.reenterPasswordTextBox, "Confirm password");
      // 
      // timeZoneSelectionControl
      // 
      this.timeZoneSelectionControl.ValidPropertyList = new string[] {
        "TimeSyncAtTimeSpan",
        "PartitionKey",
        "MonitorState",
        "CommFailEventKey",
        "TimeZoneKey",
        "VideoProtocolEnum",
        "DecodedPassword",
        "ParentObjectID",
        "ParentObjectType",
        "ObjectID",
        "Name",
        "Description",
        "GUID",
        "Protected",
        "PartitionID",
        "LastModifiedTime",
        "LastModifiedByID",
        "Template",
        "Enabled",
        "FolderID",
        "IPAddress",
        "LivePort",
        "RemotePort",
        "AlarmPort",
        "TimeZoneID",
        "VideoProtocol",
        "Domain",
        "UserID",
        "Password",
        "IPVirtualMode",
        "CommFailEventID",
        "PollPeriod",
        "CommFailDelay",
        "IsAdjustFrameRate",
        "CodecType",
        "Online",
        "TimeSync",
        "TimeSyncAt",
        "AlarmRecordRate",
        "AlarmType",
        "Commloss",
        "CommRestore",
        "VideoServerAlarm",
        "AdjustFrameRate",
        "ObjectKey",
        "PermissionKeys",
        "Property",
        "State",
        "Container",
        "MarkForDeletion",
        "ContextId",
        "ApplicationServer",
        "Aggregate",
        "ClassType",
        "TypeFullName",
        "Tag",
        "ChangedProperties",
        "ChangedPropertyDictionary",
        "DeletedProperties",
        "DeletedPropertyDictionary",
        "NotificationKey",
        "NotificationObject",
        "OptimizedObject",
        "RoutingInfo",
        "ExtendedType"
    };
      this.timeZoneSelectionControl.Visible = false;
      // 
      // videoServerTabControl
      // 
      this.videoServerTabControl.Size = new System.Drawing.Size(661, 424);
      // 
      // label1
      // 
      this.label1.Visible = false;
      // 
      // connectServerBtn
      // 
      this.connectServerBtn.Location = new System.Drawing.Point(512, 60);
      this.connectServerBtn.Size = new System.Drawing.Size(123, 23);
      this.connectServerBtn.TabIndex = 9;
      this.connectServerBtn.Text = "&Connect";
      this.videoServerToolTip.SetToolTip(this.connectServerBtn, "Connect to Dranetia Video Server");
      // 
      // cameraImportedLabel
      // 
      this.cameraImportedLabel.AutoSize = true;
      this.cameraImportedLabel.Location = new System.Drawing.Point(450, 42);
      this.cameraImportedLabel.Name = "cameraImportedLabel";
      this.cameraImportedLabel.Size = new System.Drawing.Size(0, 13);
      this.cameraImportedLabel.TabIndex = 0;
      // 
      // labelWarning
      // 
      this.labelWarning.Location = new System.Drawing.Point(39, 116);
      this.labelWarning.Name = "labelWarning";
      this.labelWarning.Size = new System.Drawing.Size(313, 13);
      this.labelWarning.TabIndex = 16;
      this.labelWarning.Text = "Warning: No license found on system.";
      this.labelWarning.Visible = false;
      // 
      // pbxWarning
      // 
      this.pbxWarning.Location = new System.Drawing.Point(6, 117);
      this.pbxWarning.Name = "pbxWarning";
      this.pbxWarning.Size = new System.Drawing.Size(24, 24);
      this.pbxWarning.TabIndex = 17;
      this.pbxWarning.TabStop = false;
      this.pbxWarning.Visible = false;
      // 
      // labelGrace
      // 
      this.labelGrace.Location = new System.Drawing.Point(39, 131);
      this.labelGrace.Name = "labelGrace";
      this.labelGrace.Size = new System.Drawing.Size(351, 13);
      this.labelGrace.TabIndex = 18;
      this.labelGrace.Text = "Temp";
      this.labelGrace.Visible = false;
      // 
      // VxVideoServerEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "VxVideoServerEditor";
      this.videoServerHelpProvider.SetShowHelp(this, true);
      this.Size = new System.Drawing.Size(661, 424);
      ((System.ComponentModel.ISupportInitialize)(this.videoServerErrorProvider)).EndInit();
      this.generalTabPage.ResumeLayout(false);
      this.generalTabPage.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.videoServerBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pollPeriodNumUpDn)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.commFailDelayNumUpDn)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.remotePortNUpdn)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.livePortNUpdn)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.alarmPortNUpdn)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ssNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mmNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.hhNumericUpDown)).EndInit();
      this.videoServerTabControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pbxWarning)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
	}
}
