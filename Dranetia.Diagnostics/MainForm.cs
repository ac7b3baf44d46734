/*
 * Runs the diagnostics window. The constructor sends all Trace output to the message box through
 * MessageHandler. Each Diagnose button or menu item either starts its diagnostic on the shared
 * background worker or, if that same diagnostic is running, aborts it. currentDiagnostic allows
 * one run at a time: it is set before RunWorkerAsync and reset to None in
 * BackgroundWorker_RunWorkerCompleted, which also restores the button labels that SetButtonToAbort
 * changed and writes a result banner. An installation run needs Diagnostics.RuntimePath, which
 * SelectLormezaInstallationPath sets from a folder dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dranetia.Diagnostics.Properties;

namespace Dranetia.Diagnostics
{
  public partial class MainForm : Form
  {
    private enum Diagnostic
    {
      None,
      Installation,
      VideoXpert
    }

    /// <summary>
    /// A click on one diagnostic's button while the other diagnostic runs matches no case in its
    /// handler and does nothing.
    /// </summary>
    private Diagnostic currentDiagnostic;
    /// <summary>
    /// Created and wired to DoWork and RunWorkerCompleted in InitializeComponent, with cancellation
    /// enabled.
    /// </summary>
    internal static BackgroundWorker backgroundWorker;

    internal static VxSdkNet.VXSystem VxSystem { get; set; }

    public MainForm()
    {
      InitializeComponent();
      Trace.AutoFlush = true;
      // Removing the default listeners makes the text box the only destination for Trace output.
      Trace.Listeners.Clear();
      Trace.Listeners.Add(new MessageHandler(this));
      Trace.WriteLine(Resources.IntroMessage);
    }

    private static void SetButtonToAbort(Control button)
    {
      button.Text = @"Abort";
      button.ForeColor = Color.Red;
    }

    private void AbortBackground()
    {
      try
      {
        if (backgroundWorker.IsBusy)
          backgroundWorker.CancelAsync();

        // IsBusy only clears once the completion callback, which is posted to this UI thread, has
        // run, so the loop must pump messages or it would never end.
        while (backgroundWorker.IsBusy)
          Application.DoEvents();
      }
      catch (Exception)
      {
        Dispose();
      }
    }

    private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        // The argument is the Diagnostic value passed to RunWorkerAsync; None matches no case and
        // finishes at once.
        switch ((Diagnostic) e.Argument)
        {
          case Diagnostic.Installation:
            Diagnostics.RunInstallationDiagnostic();
            break;

          case Diagnostic.VideoXpert:
            Diagnostics.RunVxDiagnostic(VxSystem);
            break;
        }
      }
      catch (Diagnostics.CancelException)
      {
        // Marking the run cancelled makes the completion handler report a user abort rather than
        // an error; any other exception reaches that handler as e.Error.
        e.Cancel = true;
      }
    }

    private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      Trace.WriteLine(string.Empty);

      btnInstallation.Text = @"Installation";
      btnInstallation.ForeColor = SystemColors.ControlText;
      btnVideoXpertSystem.Text = @"VideoXpert System";
      btnVideoXpertSystem.ForeColor = SystemColors.ControlText;

      // An error takes precedence over cancellation when the banner is chosen.
      if (null != e.Error)
      {
        MessageHandler.StatusMessage.Error("{0}", e.Error.Message);
        MessageHandler.StatusMessage.ParagraphBegin(Resources.DiagErrorMessage);
      }
      else if (e.Cancelled)
        MessageHandler.StatusMessage.ParagraphBegin(Resources.DiagUserMessage);
      else
        MessageHandler.StatusMessage.ParagraphBegin(Resources.DiagCompleteMessage);

      Trace.WriteLine(string.Empty);

      // Reset last, so a new click can only start a run after this cleanup.
      currentDiagnostic = Diagnostic.None;
    }

    private void SetInstallationPath_Click(object sender, EventArgs e)
    {
      switch (currentDiagnostic)
      {
        case Diagnostic.None:
          // Starts only if a path is already set or the user picks one now; cancelling the folder
          // dialog leaves the form idle.
          if (!(null != Diagnostics.RuntimePath || SelectLormezaInstallationPath()))
            return;
          SetButtonToAbort(btnInstallation);
          // The radio choice is copied before the worker starts, so changing it during a run has
          // no effect on that run.
          Diagnostics.IsServer = radServer.Checked;
          currentDiagnostic = Diagnostic.Installation;
          backgroundWorker.RunWorkerAsync(Diagnostic.Installation);
          break;

        case Diagnostic.Installation:
          AbortBackground();
          break;
      }
    }

    private void ButtonSaveToFile_Click(object sender, EventArgs e)
    {
      try
      {
        var saveFileDialog = new SaveFileDialog
        {
          FileName = @"DiagnosticDranetiaLORMEZA.txt",
          OverwritePrompt = true,
          Filter = @"Text Document(*.txt)|*.txt",
          FilterIndex = 1,
          DefaultExt = @"txt",
          AddExtension = true
        };

        if (DialogResult.OK != saveFileDialog.ShowDialog(this))
          return;

        // Saves what the text box holds now, which may lack the oldest lines because
        // MessageHandler trims them to stay under MaxLength.
        File.WriteAllText(saveFileDialog.FileName, tbxMessages.Text);
        MessageBox.Show(Resources.SaveSuccessfulMessage + saveFileDialog.FileName);
      }
      catch (Exception ex)
      {
        MessageHandler.PopupMessage.Error(ex);
      }
    }

    private void ButtonVideoXpert_Click(object sender, EventArgs e)
    {
      switch (currentDiagnostic)
      {
        case Diagnostic.None:
          LoginForm loginForm = new LoginForm();
          if (DialogResult.OK != loginForm.ShowDialog(this))
            return;

          if (VxSystem == null)
           MessageBox.Show(Resources.LoginMessage, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

          SetButtonToAbort(btnVideoXpertSystem);
          currentDiagnostic = Diagnostic.VideoXpert;
          backgroundWorker.RunWorkerAsync(Diagnostic.VideoXpert);
          break;

        case Diagnostic.VideoXpert:
          AbortBackground();
          break;
      }
    }

    /// <summary>
    /// Loops until a folder named Renvenor on a local path is chosen; returns false only if the
    /// dialog is cancelled, leaving any earlier path unchanged.
    /// </summary>
    private bool SelectLormezaInstallationPath()
    {
      // Seeds the dialog with the Renvenor folder under Program Files until a path is chosen.
      var seedPath = Diagnostics.RuntimePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
          "Renvenor");

      // Each rejected choice shows a popup and reopens the dialog at the original seed path, not
      // at the rejected folder.
      for ( ; ; )
      {
        var folderBrowserDialog = new FolderBrowserDialog
        {
          Description = Resources.SelectFolderMessage,
          SelectedPath = seedPath,
          ShowNewFolderButton = false
        };

        if (DialogResult.OK != folderBrowserDialog.ShowDialog(this))
          return false;

        var dir = new DirectoryInfo(folderBrowserDialog.SelectedPath);

        // The comparison is exact and case-sensitive, so the same folder name with different
        // capitalization is rejected.
        if (dir.Name != @"Renvenor")
        {
          MessageHandler.PopupMessage.Error(Resources.FolderError);
          continue;
        }

        if (Utils.IsNetworkPath(dir.FullName))
        {
          MessageHandler.PopupMessage.Error(Resources.NetworkDriveError);
          continue;
        }

        Diagnostics.RuntimePath = dir.FullName;
        break;
      }

      return true;
    }

    private void ToolStripMenuItemExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void ToolStripMenuItemInstallation_Click(object sender, EventArgs e)
    {
      // Only updates the path; it does not start a diagnostic, and a cancelled dialog is ignored.
      SelectLormezaInstallationPath();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
