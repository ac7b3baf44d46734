using System.Windows.Forms;

namespace Dranetia.Diagnostics
{
  public partial class LoginForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private Label lblAddress;
    private TextBox tbxAddress;
    private Label lblPort;
    private NumericUpDown nudPort;
    private Label lblUser;
    private TextBox tbxUser;
    private Label lblPassword;
    private TextBox tbxPassword;
    private Button btnLogin;
    private Button btnCancel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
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
      this.lblAddress = new System.Windows.Forms.Label();
      this.tbxAddress = new System.Windows.Forms.TextBox();
      this.lblPort = new System.Windows.Forms.Label();
      this.nudPort = new System.Windows.Forms.NumericUpDown();
      this.lblUser = new System.Windows.Forms.Label();
      this.tbxUser = new System.Windows.Forms.TextBox();
      this.lblPassword = new System.Windows.Forms.Label();
      this.tbxPassword = new System.Windows.Forms.TextBox();
      this.btnLogin = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize) (this.nudPort)).BeginInit();
      this.SuspendLayout();
      //
      // lblAddress
      //
      this.lblAddress.AutoSize = true;
      this.lblAddress.Location = new System.Drawing.Point(12, 15);
      this.lblAddress.Name = "lblAddress";
      this.lblAddress.Size = new System.Drawing.Size(48, 13);
      this.lblAddress.TabIndex = 0;
      this.lblAddress.Text = "Address:";
      //
      // tbxAddress
      //
      this.tbxAddress.Location = new System.Drawing.Point(90, 12);
      this.tbxAddress.Name = "tbxAddress";
      this.tbxAddress.Size = new System.Drawing.Size(180, 20);
      this.tbxAddress.TabIndex = 1;
      //
      // lblPort
      //
      this.lblPort.AutoSize = true;
      this.lblPort.Location = new System.Drawing.Point(12, 41);
      this.lblPort.Name = "lblPort";
      this.lblPort.Size = new System.Drawing.Size(29, 13);
      this.lblPort.TabIndex = 2;
      this.lblPort.Text = "Port:";
      //
      // nudPort
      //
      this.nudPort.Location = new System.Drawing.Point(90, 38);
      this.nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
      this.nudPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.nudPort.Name = "nudPort";
      this.nudPort.Size = new System.Drawing.Size(80, 20);
      this.nudPort.TabIndex = 3;
      this.nudPort.Value = new decimal(new int[] { 443, 0, 0, 0 });
      //
      // lblUser
      //
      this.lblUser.AutoSize = true;
      this.lblUser.Location = new System.Drawing.Point(12, 67);
      this.lblUser.Name = "lblUser";
      this.lblUser.Size = new System.Drawing.Size(32, 13);
      this.lblUser.TabIndex = 4;
      this.lblUser.Text = "User:";
      //
      // tbxUser
      //
      this.tbxUser.Location = new System.Drawing.Point(90, 64);
      this.tbxUser.Name = "tbxUser";
      this.tbxUser.Size = new System.Drawing.Size(180, 20);
      this.tbxUser.TabIndex = 5;
      //
      // lblPassword
      //
      this.lblPassword.AutoSize = true;
      this.lblPassword.Location = new System.Drawing.Point(12, 93);
      this.lblPassword.Name = "lblPassword";
      this.lblPassword.Size = new System.Drawing.Size(56, 13);
      this.lblPassword.TabIndex = 6;
      this.lblPassword.Text = "Password:";
      //
      // tbxPassword
      //
      this.tbxPassword.Location = new System.Drawing.Point(90, 90);
      this.tbxPassword.Name = "tbxPassword";
      this.tbxPassword.Size = new System.Drawing.Size(180, 20);
      this.tbxPassword.TabIndex = 7;
      this.tbxPassword.UseSystemPasswordChar = true;
      //
      // btnLogin
      //
      this.btnLogin.Location = new System.Drawing.Point(114, 124);
      this.btnLogin.Name = "btnLogin";
      this.btnLogin.Size = new System.Drawing.Size(75, 23);
      this.btnLogin.TabIndex = 8;
      this.btnLogin.Text = "Login";
      this.btnLogin.UseVisualStyleBackColor = true;
      this.btnLogin.Click += new System.EventHandler(this.ButtonLogin_Click);
      //
      // btnCancel
      //
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(195, 124);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 9;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      //
      // LoginForm
      //
      this.AcceptButton = this.btnLogin;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(284, 159);
      this.Controls.Add(this.lblAddress);
      this.Controls.Add(this.tbxAddress);
      this.Controls.Add(this.lblPort);
      this.Controls.Add(this.nudPort);
      this.Controls.Add(this.lblUser);
      this.Controls.Add(this.tbxUser);
      this.Controls.Add(this.lblPassword);
      this.Controls.Add(this.tbxPassword);
      this.Controls.Add(this.btnLogin);
      this.Controls.Add(this.btnCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LoginForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "VideoXpert System Login";
      ((System.ComponentModel.ISupportInitialize) (this.nudPort)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
