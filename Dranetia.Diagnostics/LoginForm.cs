using System;
using System.Windows.Forms;
using VxSdkNet;

namespace Dranetia.Diagnostics
{
  /// <summary>
  /// Logs in to the VideoXpert system typed in and hands it to MainForm.VxSystem. A failed login is
  /// shown and the system is still handed over, so the diagnostic reports it as not connected;
  /// VxSystem stays null only when no system object could be made.
  /// </summary>
  public partial class LoginForm : Form
  {
    public LoginForm()
    {
      InitializeComponent();
    }

    private void ButtonLogin_Click(object sender, EventArgs e)
    {
      Results.Value result = 0;

      if (MainForm.VxSystem != null)
        MainForm.VxSystem.Dispose();
      MainForm.VxSystem = null;

      try
      {
        Cursor.Current = Cursors.WaitCursor;
        MainForm.VxSystem = new VXSystem(tbxAddress.Text.Trim(), (int) nudPort.Value, true, null);
        result = MainForm.VxSystem.Login(tbxUser.Text, tbxPassword.Text);
      }
      catch (Exception ex)
      {
        MessageHandler.PopupMessage.Error(ex);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }

      // A grace licence still counts as a login.
      if (MainForm.VxSystem != null && result != Results.Value.Ok && result != Results.Value.GraceLicense)
      {
        switch (result)
        {
          case Results.Value.NotAuthorized:
          case Results.Value.WrongPassword:
            MessageHandler.PopupMessage.Error("Login failed");
            break;
          case Results.Value.WrongVersion:
            MessageHandler.PopupMessage.Error("Server version is unsupported");
            break;
          default:
            MessageHandler.PopupMessage.Error("Unknown error occured");
            break;
        }
      }

      DialogResult = DialogResult.OK;
    }
  }
}
