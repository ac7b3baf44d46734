/*
 * Exercises the diagnostics routines against a MainForm whose message box collects all their
 * output, matching the report text after each run. Each test builds its fixtures in a private
 * temporary folder, sets the static Diagnostics.IsServer and RuntimePath, runs one diagnostic and
 * reads the box through Log. The installation test compiles tiny versioned assemblies with
 * CSharpCodeProvider, copies them into server and client folder trees and writes logging values
 * into the machine registry. The Vx test points VX_SYSTEMS at an XML system description and logs
 * in over local ports. Because the Diagnostics settings and the form's background worker are
 * static, state set in one test stays until another sets it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dranetia.Diagnostics;
using Microsoft.CSharp;
using Microsoft.Win32;
using VxSdkNet;
using Xunit;

namespace Dranetia.Tests
{
  public class DiagnosticsTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own uniquely named folder,
    /// which Dispose removes.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "diag-" + Guid.NewGuid().ToString("N"));
    readonly MainForm form;

    public DiagnosticsTests()
    {
      Directory.CreateDirectory(dir);
      form = new MainForm();
      // Clearing right after construction makes Log hold only what the test itself produces.
      form.tbxMessages.Clear();
    }

    public void Dispose()
    {
      ((IDisposable) form).Dispose();
      // The recursive delete takes the key file, the compiled assemblies and both Renvenor trees
      // in one call.
      Directory.Delete(dir, true);
    }

    /// <summary>
    /// Diagnostic reports and plain Trace output both end up in this text box, which the tests read
    /// as the log.
    /// </summary>
    string Log => form.tbxMessages.Text;

    static void Run(string file, string args)
    {
      // Standard output is redirected and read to the end before waiting, so a child that fills
      // the pipe can't stall WaitForExit.
      using (var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true }))
      {
        p.StandardOutput.ReadToEnd();
        p.WaitForExit();
      }
    }

    // A tiny assembly with the given name and versions, strong-name signed when a key file is given.
    string Compile(string name, string version, string key)
    {
      // The version and the "-signed" suffix keep the signed and unsigned builds of one assembly
      // apart, e.g. name-9.9.1-signed.dll and name-9.9.1.dll.
      var path = Path.Combine(dir, name + "-" + version + (key == null ? "" : "-signed") + ".dll");
      var source = string.Format("using System.Reflection; [assembly: AssemblyProduct(\"C-CURE 9000\")] [assembly: AssemblyVersion(\"{0}.0\")] " +
        "[assembly: AssemblyFileVersion(\"{0}.0\")] [assembly: AssemblyInformationalVersion(\"{0}\")] public class C {{}}", version);
      // The /keyfile option strong-name signs the output with the key pair written by sn; with no
      // key the assembly is left unsigned.
      var options = new CompilerParameters { OutputAssembly = path, CompilerOptions = key == null ? "" : "/keyfile:" + key };
      var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
      // Stops the test at compile time, before any copy step uses a file that was never written.
      Assert.False(result.Errors.HasErrors);
      return path;
    }

    /// <summary>
    /// Copied into every folder of a tree; only the VxUtils copies get the unsigned build.
    /// </summary>
    static readonly string[] Dlls = { "VxUtils", "VxSdk", "VxSdk-Media", "VxSdk.NET-Media", "Dranetia.NextGenConnectedProgram.Video.Objects" };

    // dir/name/Renvenor with every file signed but VxUtils; a server layout lacks the client plug-in.
    string Renvenor(string name, bool server, string signed, string unsigned, string clientCore)
    {
      // A server tree gets the server exe plus these five names in three folders, 1 + 3 × 5 = 16
      // files; a client tree gets the client plug-in plus two folders, 1 + 2 × 5 = 11; the client
      // core is added to both.
      var root = Path.Combine(dir, name, "Renvenor");
      var files = new List<string> { server ? "CrossFire/ServerComponents/Dranetia.NextGenConnectedProgram.Video.Server.exe" : "CCURE Client/Dranetia.NextGenConnectedProgram.Video.Client.dll" };
      foreach (var folder in server ? new[] { "CrossFire", "CCURE Client", "CrossFire/ServerComponents" } : new[] { "CrossFire", "CCURE Client" })
        files.AddRange(Dlls.Select(n => folder + "/" + n + ".dll"));
      foreach (var file in files)
      {
        var path = Path.Combine(root, file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // Whatever its name, each file is a copy of the one compiled Objects assembly, so the
        // driver version read from any of them is the compiled one; VxUtils copies get the
        // unsigned build, three in a server tree and two in a client tree.
        File.Copy(file.Contains("VxUtils") ? unsigned : signed, path);
      }
      // Copied on its own because its version differs between the trees and drives the version
      // check.
      File.Copy(clientCore, Path.Combine(root, "CCURE Client", "SoftwareHouse.Crossfire.Client.Core.dll"));
      return root;
    }

    [Fact]
    public void InstallationDiagnosticReportsEachSection()
    {
      var key = Path.Combine(dir, "key.snk");
      // sn -k writes a fresh key pair; the tool is started by name, so it has to be found without
      // the shell.
      Run("sn", "-q -k \"" + key + "\"");
      var objects = Compile("Dranetia.NextGenConnectedProgram.Video.Objects", "9.9.1", key);
      var unsigned = Compile("Dranetia.NextGenConnectedProgram.Video.Objects", "9.9.1", null);
      // The server tree carries core 2.90.1 and the client tree 2.80.0, so only the client run
      // meets the version error.
      var server = Renvenor("server", true, objects, unsigned, Compile("SoftwareHouse.Crossfire.Client.Core", "2.90.1", null));
      var client = Renvenor("client", false, objects, unsigned, Compile("SoftwareHouse.Crossfire.Client.Core", "2.80.0", null));
      // For a 64-bit process (pointer size 8) the Wow6432Node path is written explicitly.
      var keyPath = @"SOFTWARE\" + (IntPtr.Size == 8 ? @"Wow6432Node\" : "") + @"Dranetia\DranetiaCommon";
      using (var reg = Registry.LocalMachine.CreateSubKey(keyPath))
      {
        reg.SetValue("MaxLogSize", 5000, RegistryValueKind.DWord);
        reg.SetValue("LoggingDir", "/var/log/dranetia");
        // The false argument lets the delete pass when the value is already absent, so the report
        // shows "<not set>".
        reg.DeleteValue("LogMaskBits", false);
      }
      try
      {
        // The diagnostic reads these statics rather than taking parameters, so both are set before
        // each run.
        Diagnostics.Diagnostics.IsServer = true;
        Diagnostics.Diagnostics.RuntimePath = server;
        Diagnostics.Diagnostics.RunInstallationDiagnostic();
        var log = Log;
        Assert.Contains("Server installation diagnostic", log);
        Assert.Contains("====================== Hardware ======================", log);
        // Matches e.g. "Computer: NAME; 15.9G memory".
        Assert.Matches(@"Computer: .+; [\d.]+G memory", log);
        Assert.Contains("========================= OS =========================", log);
        Assert.Contains("-bit (", log);
        Assert.Contains("Graphics", log);
        // VxUtils is the unsigned copy; the client plug-in is missing; the rest are signed.
        Assert.Contains("[ERROR] The file \"" + Path.Combine(server, "CCURE Client", "Dranetia.NextGenConnectedProgram.Video.Client.dll") + "\" does not exist", log);
        Assert.Contains("[ERROR] \"" + Path.Combine(server, "CrossFire", "VxUtils.dll") + "\" is not signed", log);
        // Splitting on the phrase gives one more piece than there are matches, so 3 means exactly
        // the three VxUtils copies, one per folder of the server tree.
        Assert.Equal(3, log.Split(new[] { "is not signed" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("C-CURE 9000 V2.90.1", log);
        Assert.Contains("Dranetia driver V9.9.1", log);
        // Core 2.90.1 meets the 2.90 that driver 9.9.1 needs, so no compatibility error is written
        // here.
        Assert.DoesNotContain("can only run with", log);
        Assert.Contains("MaxLogSize: 5000", log);
        Assert.Contains("LogMaskBits: <not set>", log);
        Assert.Contains("LoggingDir: /var/log/dranetia", log);

        // Clearing between runs keeps the server report out of the client assertions.
        form.tbxMessages.Clear();
        Diagnostics.Diagnostics.IsServer = false;
        Diagnostics.Diagnostics.RuntimePath = client;
        Diagnostics.Diagnostics.RunInstallationDiagnostic();
        log = Log;
        Assert.Contains("Client installation diagnostic", log);
        // The client tree has no ServerComponents folder and has its plug-in, so no path is
        // reported missing.
        Assert.DoesNotContain("ServerComponents", log);
        Assert.DoesNotContain("[ERROR] The file", log);
        Assert.Contains("[ERROR] Dranetia driver V9.9.1 can only run with C-CURE 9000 V2.90", log);

        // A missing driver assembly is reported, and the registry section still follows.
        form.tbxMessages.Clear();
        // The driver assembly is gone only from the CrossFire folder; the run must report that
        // path and still reach the registry section.
        File.Delete(Path.Combine(client, "CrossFire", "Dranetia.NextGenConnectedProgram.Video.Objects.dll"));
        Diagnostics.Diagnostics.RunInstallationDiagnostic();
        Assert.Contains("[ERROR] The file \"" + Path.Combine(client, "CrossFire", "Dranetia.NextGenConnectedProgram.Video.Objects.dll") + "\" does not exist", Log);
        Assert.Contains("LoggingDir: /var/log/dranetia", Log);
      }
      finally
      {
        // The key stays in place; only the two values set by this test are removed.
        using (var reg = Registry.LocalMachine.OpenSubKey(keyPath, true))
        {
          reg.DeleteValue("MaxLogSize", false);
          reg.DeleteValue("LoggingDir", false);
        }
      }
    }

    [Fact]
    public void InstallationDiagnosticStopsWhenTheWorkerIsCancelled()
    {
      // Cancelling the static worker before the run makes the diagnostic throw at a cancellation
      // check, which falls after the hardware section and before the OS one.
      MainForm.backgroundWorker.CancelAsync();
      // An empty folder is enough, as the run stops before the files are checked.
      Diagnostics.Diagnostics.RuntimePath = dir;
      Assert.Throws<Diagnostics.Diagnostics.CancelException>(() => Diagnostics.Diagnostics.RunInstallationDiagnostic());
      Assert.Contains("Hardware", Log);
      Assert.DoesNotContain(" OS ", Log);

      // A cancelled folder dialog chooses no path, so the next click asks again.
      form.Show();
      // With no path chosen, a click on the accept button opens a folder dialog.
      Diagnostics.Diagnostics.RuntimePath = null;
      var dialogs = 0;
      // The callback counts each dialog that TestStore.CloseDialogs reports while the scope lasts.
      using (TestStore.CloseDialogs(f => dialogs++))
      {
        form.AcceptButton.PerformClick();
        form.AcceptButton.PerformClick();
      }
      // Two clicks, two dialogs: the cancelled choice leaves RuntimePath null, so the second click
      // asks again.
      Assert.Equal(2, dialogs);
      Assert.Null(Diagnostics.Diagnostics.RuntimePath);

      // A click right after the start, before the worker runs, aborts the run.
      Diagnostics.Diagnostics.RuntimePath = dir;
      // The second click comes while the first run is still starting and aborts it, leaving the
      // worker idle and the abort message in the log.
      form.AcceptButton.PerformClick();
      form.AcceptButton.PerformClick();
      Assert.False(MainForm.backgroundWorker.IsBusy);
      Assert.Contains("Diagnostic aborted by the user", Log);
    }

    [Fact]
    public void VxDiagnosticListsCrossFireCamerasAndBadNumbers()
    {
      // The description names this port; the first login below uses port + 1, which the
      // description doesn't name.
      var port = TestStore.FreePort();
      var file = Path.Combine(dir, "systems.xml");
      // Device d1 holds cameras numbered 1, 1 and 0; the fourth camera, numbered -5, hangs on the
      // Core device d2 and must not be listed.
      File.WriteAllText(file, string.Format(@"<VxSystems>
  <System id='s1' name='Test System' version='3.1' address='127.0.0.1' port='{0}' graceEnd='2099-01-01T00:00:00Z'>
    <User name='admin' password='pw' />
    <Device id='d1' model='m' type='CrossFireServer' ip='127.0.0.1' version='1' />
    <Device id='d2' model='m' type='Core' ip='127.0.0.1' version='1' />
    <DataSource id='c1' name='Door' number='1' ip='127.0.0.1' state='Online' device='d1' />
    <DataSource id='c2' name='Hall' number='1' ip='127.0.0.2' state='Online' device='d1' />
    <DataSource id='c3' name='Yard' number='0' ip='127.0.0.3' state='Online' device='d1' />
    <DataSource id='c4' name='Core camera' number='-5' ip='127.0.0.4' state='Online' device='d2' />
  </System>
</VxSystems>", port));
      // The earlier value is kept so the finally block can put it back.
      var previous = Environment.GetEnvironmentVariable("VX_SYSTEMS");
      Environment.SetEnvironmentVariable("VX_SYSTEMS", file);
      try
      {
        // The login can't reach a described system here, so the diagnostic only warns and lists no
        // cameras.
        using (var nowhere = new VXSystem("127.0.0.1", port + 1, true, null))
        {
          nowhere.Login("admin", "pw");
          Diagnostics.Diagnostics.RunVxDiagnostic(nowhere);
        }
        Assert.Contains("[WARN] Unable to connect to the VideoXpert System.", Log);
        Assert.DoesNotContain("Available cameras", Log);

        form.tbxMessages.Clear();
        using (var system = new VXSystem("127.0.0.1", port, true, null))
        {
          system.Login("admin", "pw");
          Diagnostics.Diagnostics.RunVxDiagnostic(system);
        }
        var log = Log;
        Assert.Contains("VideoXpert System: Test System - 127.0.0.1 - v.3.1", log);
        Assert.Contains("IP: 127.0.0.1  Name: Door", log);
        Assert.DoesNotContain("Core camera", log);
        // Three cameras, c1 to c3 on d1; c4 on d2 is left out of the count.
        Assert.Contains("Total cameras available: 3", log);
        // Hall is the second camera numbered 1, so it is the one flagged; Yard's 0 breaks the
        // larger-than-0 rule.
        Assert.Contains("[ERROR] Duplicate camera number 1 with camera Hall", log);
        Assert.Contains("[ERROR] Invalid camera number 0 with camera Yard", log);
        Assert.Contains("[WARN] Camera numbers must be unique and larger than 0.", log);
      }
      finally
      {
        Environment.SetEnvironmentVariable("VX_SYSTEMS", previous);
      }
    }

    [Fact]
    public void MessageBoxDropsTheOldestLinesPastMaxLength()
    {
      // With the two-character Windows newline the lines take 12, 13 and 15 characters, 40 in all;
      // 40 is over 30, and dropping the first line leaves 28, which fits.
      form.tbxMessages.MaxLength = 30;
      // Plain Trace lines reach the box as written, while StatusMessage errors get the "[ERROR] "
      // prefix.
      Trace.WriteLine("first line");
      Trace.WriteLine("second line");
      MessageHandler.StatusMessage.Error("third");
      Assert.Equal("second line" + Environment.NewLine + "[ERROR] third" + Environment.NewLine, Log);
    }
  }
}
