namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    partial class PlaybackClipQueryForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.fromLabel = new System.Windows.Forms.Label();
            this.fromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.toLabel = new System.Windows.Forms.Label();
            this.toDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.searchButton = new System.Windows.Forms.Button();
            this.clipListView = new System.Windows.Forms.ListView();
            this.startColumn = new System.Windows.Forms.ColumnHeader();
            this.endColumn = new System.Windows.Forms.ColumnHeader();
            this.durationColumn = new System.Windows.Forms.ColumnHeader();
            this.typeColumn = new System.Windows.Forms.ColumnHeader();
            this.statusLabel = new System.Windows.Forms.Label();
            this.playButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fromLabel
            // 
            this.fromLabel.AutoSize = true;
            this.fromLabel.Location = new System.Drawing.Point(12, 15);
            this.fromLabel.Name = "fromLabel";
            this.fromLabel.Size = new System.Drawing.Size(33, 13);
            this.fromLabel.TabIndex = 0;
            this.fromLabel.Text = "&From:";
            // 
            // fromDateTimePicker
            // 
            this.fromDateTimePicker.CustomFormat = "MM/dd/yyyy HH:mm:ss";
            this.fromDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.fromDateTimePicker.Location = new System.Drawing.Point(50, 12);
            this.fromDateTimePicker.Name = "fromDateTimePicker";
            this.fromDateTimePicker.Size = new System.Drawing.Size(150, 20);
            this.fromDateTimePicker.TabIndex = 1;
            // 
            // toLabel
            // 
            this.toLabel.AutoSize = true;
            this.toLabel.Location = new System.Drawing.Point(212, 15);
            this.toLabel.Name = "toLabel";
            this.toLabel.Size = new System.Drawing.Size(23, 13);
            this.toLabel.TabIndex = 2;
            this.toLabel.Text = "&To:";
            // 
            // toDateTimePicker
            // 
            this.toDateTimePicker.CustomFormat = "MM/dd/yyyy HH:mm:ss";
            this.toDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.toDateTimePicker.Location = new System.Drawing.Point(240, 12);
            this.toDateTimePicker.Name = "toDateTimePicker";
            this.toDateTimePicker.Size = new System.Drawing.Size(150, 20);
            this.toDateTimePicker.TabIndex = 3;
            // 
            // searchButton
            // 
            this.searchButton.Location = new System.Drawing.Point(402, 10);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(75, 23);
            this.searchButton.TabIndex = 4;
            this.searchButton.Text = "&Search";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // clipListView
            // 
            this.clipListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.startColumn,
            this.endColumn,
            this.durationColumn,
            this.typeColumn});
            this.clipListView.FullRowSelect = true;
            this.clipListView.HideSelection = false;
            this.clipListView.Location = new System.Drawing.Point(12, 42);
            this.clipListView.MultiSelect = false;
            this.clipListView.Name = "clipListView";
            this.clipListView.Size = new System.Drawing.Size(465, 180);
            this.clipListView.TabIndex = 5;
            this.clipListView.UseCompatibleStateImageBehavior = false;
            this.clipListView.View = System.Windows.Forms.View.Details;
            this.clipListView.DoubleClick += new System.EventHandler(this.playButton_Click);
            // 
            // startColumn
            // 
            this.startColumn.Text = "Start";
            this.startColumn.Width = 130;
            // 
            // endColumn
            // 
            this.endColumn.Text = "End";
            this.endColumn.Width = 130;
            // 
            // durationColumn
            // 
            this.durationColumn.Text = "Length";
            this.durationColumn.Width = 110;
            // 
            // typeColumn
            // 
            this.typeColumn.Text = "Type";
            this.typeColumn.Width = 80;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 233);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(300, 23);
            this.statusLabel.TabIndex = 6;
            // 
            // playButton
            // 
            this.playButton.Enabled = false;
            this.playButton.Location = new System.Drawing.Point(321, 230);
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(75, 23);
            this.playButton.TabIndex = 7;
            this.playButton.Text = "&Play";
            this.playButton.UseVisualStyleBackColor = true;
            this.playButton.Click += new System.EventHandler(this.playButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(402, 230);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 8;
            this.closeButton.Text = "&Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // PlaybackClipQueryForm
            // 
            this.AcceptButton = this.searchButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 265);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.clipListView);
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.toDateTimePicker);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.fromDateTimePicker);
            this.Controls.Add(this.fromLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "PlaybackClipQueryForm";
            this.Text = "Video Search";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label fromLabel;
        private System.Windows.Forms.DateTimePicker fromDateTimePicker;
        private System.Windows.Forms.Label toLabel;
        private System.Windows.Forms.DateTimePicker toDateTimePicker;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.ListView clipListView;
        private System.Windows.Forms.ColumnHeader startColumn;
        private System.Windows.Forms.ColumnHeader endColumn;
        private System.Windows.Forms.ColumnHeader durationColumn;
        private System.Windows.Forms.ColumnHeader typeColumn;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Button playButton;
        private System.Windows.Forms.Button closeButton;
    }
}
