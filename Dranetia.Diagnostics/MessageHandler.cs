/*
 * Routes Trace output into the main form's message box: Write and WriteLine are called on whatever
 * thread traces, so calls from the background worker are posted to the UI thread with BeginInvoke,
 * which returns without waiting. DisplayText drops the oldest lines so the text stays under the
 * box's MaxLength. The nested PopupMessage shows modal error boxes, while StatusMessage formats
 * lines and writes them through Trace, so they come back through this listener.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Dranetia.Diagnostics
{
  internal class MessageHandler : TraceListener
  {
    private readonly MainForm mainForm;

    public MessageHandler(MainForm mainForm)
    {
      this.mainForm = mainForm;
    }

    public override void Write(string message)
    {
      if (mainForm.tbxMessages.InvokeRequired)
      {
        mainForm.tbxMessages.BeginInvoke((MethodInvoker) delegate { DisplayText(message); });
        return;
      }
      DisplayText(message);
    }

    public override void WriteLine(string message)
    {
      if (mainForm.tbxMessages.InvokeRequired)
      {
        mainForm.tbxMessages.BeginInvoke((MethodInvoker) delegate { DisplayText(message + Environment.NewLine); });
        return;
      }
      DisplayText(message + Environment.NewLine);
    }

    private void DisplayText(string message)
    {
      // The >= keeps the total strictly below MaxLength. Example with 100000: 99990 characters
      // plus a 20-character message gives 100010, so whole lines are removed from the top until it
      // fits; text without any newline is cleared entirely.
      while (mainForm.tbxMessages.TextLength + message.Length >= mainForm.tbxMessages.MaxLength)
      {
        var index = mainForm.tbxMessages.Text.IndexOf(Environment.NewLine, StringComparison.Ordinal);
        if (index < 0)
        {
          mainForm.tbxMessages.Clear();
          break;
        }
        mainForm.tbxMessages.Text = mainForm.tbxMessages.Text.Remove(0, index + Environment.NewLine.Length);
      }
      mainForm.tbxMessages.AppendText(message);
    }

    public static class PopupMessage
    {
      public static void Error(string format, params object[] args)
      {
        MessageBox.Show(string.Format(format, args), @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      public static void Error(Exception ex)
      {
        Error("{0}", ex.Message);
      }
    }

    public static class StatusMessage
    {
      public static void Info(string format, params object[] args)
      {
        Trace.WriteLine(string.Format(format, args));
      }

      /// <summary>
      /// Centres the title in equal '=' runs. Example: length 55 and a 10-character title give
      /// (55-10-2)/2 = 21 on each side, 54 characters in all; a title longer than 53 gives negative
      /// padding, so no '=' is written.
      /// </summary>
      public static void ParagraphBegin(string title, int length = 55)
      {
        Trace.WriteLine(string.Empty);

        var padding = (length - title.Length - 2) / 2;
        for (var count = padding; count-- > 0;)
          Trace.Write("=");

        Trace.Write(" " + title + " ");

        for (var count = padding; count-- > 0;)
          Trace.Write("=");

        Trace.WriteLine(string.Empty);
      }

      public static void Error(string format, params object[] args)
      {
        Trace.WriteLine(@"[ERROR] " + string.Format(format, args));
      }

      public static void Warning(string format, params object[] args)
      {
        Trace.WriteLine(@"[WARN] " + string.Format(format, args));
      }
    }
  }
}
