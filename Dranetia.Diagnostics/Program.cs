/*
 * Entry point: sets the process PATH to a fixed bin folder under the 32-bit Program Files folder
 * when it exists, otherwise shows an error and carries on, then runs MainForm until it closes;
 * exceptions in either step appear in a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Dranetia.Diagnostics
{
  static class Program
  {
    static string ProgramFilesx86()
    {
      // A 64-bit process (8-byte IntPtr), or a 32-bit process on 64-bit Windows where
      // PROCESSOR_ARCHITEW6432 is set, reads ProgramFiles(x86); otherwise ProgramFiles is used.
      return 8 == IntPtr.Size || !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432") )
        ? Environment.GetEnvironmentVariable("ProgramFiles(x86)")
        : Environment.GetEnvironmentVariable("ProgramFiles");
    }

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      try
      {
        var lormeza_gstreamer_bin_path = ProgramFilesx86() + "\\Dranetia\\SoftwareHouse\\GStreamer\\bin\\";
        if (Directory.Exists(lormeza_gstreamer_bin_path))
        {
          // This replaces the whole PATH with the one folder for this process and any process it
          // starts.
          Environment.SetEnvironmentVariable("PATH", lormeza_gstreamer_bin_path);
        }
        else
        {
          try { throw new FileNotFoundException("Dranetia bin folder missing"); }
          catch (Exception e) { MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      try
      {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MainForm());
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
