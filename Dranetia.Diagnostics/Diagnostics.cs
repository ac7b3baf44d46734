/*
 * Runs two diagnostic reports and writes each result as a status message.
 * RunInstallationDiagnostic walks fixed sections in order: hardware, OS, graphics, files,
 * versions, then registry, and each section opens its own paragraph. RunVxDiagnostic reads the
 * data sources of a VideoXpert system, then lists and checks the cameras hosted on CrossFire
 * servers. The static IsServer and RuntimePath properties are shared state: RuntimePath is the
 * base for the files checked under it, and IsServer picks the report label and whether server
 * components are checked, so both must be set before a run. Cancellation is polled through the
 * main form's background worker and raised as CancelException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Dranetia.Diagnostics.Properties;
using VxSdkNet;

namespace Dranetia.Diagnostics
{
    public class Diagnostics
    {
        #region public functions
        /// <summary>
        /// Only the version check is guarded. A missing assembly or short version string raised
        /// there is logged, and the registry section still runs. A CancelException from the
        /// hardware or OS step leaves the method and skips every later section.
        /// </summary>
        public static void RunInstallationDiagnostic()
        {
            MessageHandler.StatusMessage.Info(string.Empty);
            MessageHandler.StatusMessage.Info("{0} installation diagnostic {1}", IsServer ? "Server" : "Client", DateTime.Now.ToString("MMM dd, yyyy (hh:mm tt)"));
            CheckMachineSpecs();
            CheckOs();
            CheckGraphics();
            TestFolders();
            try
            {
                CheckVersions();
            }
            catch (Exception ex)
            {
                MessageHandler.StatusMessage.Error("{0}", ex.Message);
            }
            ReadRegistry();
        }

        /// <summary>
        /// Data sources are fetched with an empty filter before the host is checked. When
        /// HostDevice is null only a warning is logged and no camera section is written. The same
        /// sequence is passed to both the listing and the number check.
        /// </summary>
        public static void RunVxDiagnostic(VXSystem system)
        {
            MessageHandler.StatusMessage.Info(string.Empty);
            MessageHandler.StatusMessage.Info("Dranetia VideoXpert diagnostic {0}\n", DateTime.Now.ToString("MMM dd, yyyy (hh:mm tt)"));

            var dsList = system.GetDataSources(new Dictionary<VxSdkNet.Filters.Value, string>());
            var host = system.HostDevice;

            if (host == null)
            {
                MessageHandler.StatusMessage.Warning("Unable to connect to the VideoXpert System.");
                return;
            }

            MessageHandler.StatusMessage.Info("VideoXpert System: {0} - {1} - v.{2}", system.Name, host.Ip, host.Version);
            ListCameras(dsList);
            CheckCameras(dsList);
        }
        #endregion

        #region private members

        /// <summary>
        /// Sentinel default for registry integer reads. RegInt turns it into "&lt;not set&gt;", so
        /// a stored value of -1 is also reported as not set.
        /// </summary>
        const int NOT_SET_VALUE = -1;

        /// <summary>
        /// Set outside this class; when true, TestFolders adds the ServerComponents checks and the
        /// installation report is labelled "Server".
        /// </summary>
        internal static bool IsServer { get; set; }

        /// <summary>
        /// Install root that the folder names in TestFolders and the paths in CheckVersions are
        /// combined with.
        /// </summary>
        internal static string RuntimePath { get; set; }

        #endregion

        #region private functions

        [System.Runtime.InteropServices.DllImport("mscoree.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        static extern bool StrongNameSignatureVerificationEx(string filePath, bool forceVerification, ref bool wasVerified);

        /// <summary>
        /// Passes forceVerification as true and takes the outcome from the wasVerified flag rather
        /// than the call's return value. An unverified file logs an error and returns false.
        /// </summary>
        private static bool CheckSignature(string dllPath)
        {
            bool verified = false;
            StrongNameSignatureVerificationEx(dllPath, true, ref verified);
            
            if (!verified)
            {
                MessageHandler.StatusMessage.Error("\"" + dllPath + "\" is not signed");
            }
            
            return verified;
        }
        private static string RegInt(int val)
        {
            return val == NOT_SET_VALUE ? "<not set>" : val.ToString();
        }

        /// <summary>
        /// Thrown by CheckForCancel to unwind a run in progress; it carries no message or data.
        /// </summary>
        internal class CancelException : System.Exception
        {
        }

        /// <summary>
        /// Each entry from Utils.GetGraphics is logged as its own line; an empty list gives a
        /// single notice instead.
        /// </summary>
        private static void CheckGraphics()
        {
            MessageHandler.StatusMessage.ParagraphBegin("Graphics");
            var gr = Utils.GetGraphics();
            if (gr.Count == 0)
            {
                MessageHandler.StatusMessage.Info("Cannot list graphics hardware");
                return;
            }
            foreach (var g in gr)
            {
                MessageHandler.StatusMessage.Info(g);
            }
        }

        /// <summary>
        /// Integer settings go through RegInt so the -1 default prints as "&lt;not set&gt;", while
        /// the string setting passes that text as its own default.
        /// </summary>
        private static void ReadRegistry()
        {
            MessageHandler.StatusMessage.ParagraphBegin("Registry");
            MessageHandler.StatusMessage.Info("MaxLogSize: {0}", RegInt(SdkConfiguration.GetInt("MaxLogSize", NOT_SET_VALUE)));
            MessageHandler.StatusMessage.Info("LogMaskBits: {0}", RegInt(SdkConfiguration.GetInt("LogMaskBits", NOT_SET_VALUE)));
            MessageHandler.StatusMessage.Info("LoggingDir: {0}", SdkConfiguration.GetString("LoggingDir", "<not set>"));
        }
        /// <summary>
        /// Reads the cancellation flag of the main form's background worker and throws
        /// CancelException when a cancel was requested, so the calling section stops at this point.
        /// </summary>
        private static void CheckForCancel()
        {
            if (MainForm.backgroundWorker.CancellationPending)
            {
                throw new CancelException();
            }
        }

        /// <summary>
        /// Checks each name plus ".dll" under RuntimePath\folder without stopping at the first
        /// failure, so every problem is logged. A missing file logs one error and skips the
        /// signature check. For example, names A and B, with A missing and B unsigned, give two
        /// errors and false.
        /// </summary>
        private static bool CheckDranetiaAssemblies(string folder, params string[] names)
        {
            bool ret = true;
            string folderName = Path.Combine(RuntimePath, folder);

            foreach (var n in names)
            {
                string file = Path.Combine(folderName, n + ".dll");
                var exist = true;
                if (!File.Exists(file))
                {
                    MessageHandler.StatusMessage.Error("The file \"" + file + "\" does not exist");
                    ret = false;
                    exist = false;
                }

                if (exist && !CheckSignature(file))
                {
                    ret = false;
                }
            }

            return ret;
        }
        /// <summary>
        /// Checks service executables the way the DLL check does: a missing file gives one error,
        /// and a signature failure makes the result false.
        /// </summary>
        private static bool CheckDranetiaService(string folder, params string[] names)
        {
            bool ret = true;
            string folderName = Path.Combine(RuntimePath, folder);

            foreach (var n in names)
            {
                string file = Path.Combine(folderName, n + ".exe");
                if (!File.Exists(file))
                {
                    MessageHandler.StatusMessage.Error("The file \"" + file + "\" does not exist");
                    ret = false;
                }
                else if (!CheckSignature(file))
                {
                    ret = false;
                }
            }

            return ret;
        }
        /// <summary>
        /// The Program Files folder is only tested for existence and is separate from RuntimePath,
        /// which the assembly checks use. Each check sets error without stopping, so all failures
        /// appear. A client returns after the CrossFire and CCURE Client folders with "No issues
        /// found.". A server also checks the ServerComponents DLLs and the service executable, and
        /// reports "No errors found." only if all of it passed.
        /// </summary>
        private static void TestFolders()
        {
            bool error = false;
            MessageHandler.StatusMessage.ParagraphBegin("Files");
            string critFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Dranetia");
            if (!Directory.Exists(critFolder))
            {
                MessageHandler.StatusMessage.Error("The folder \"" + critFolder + "\" does not exist");
                error = true;
            }
            if (!CheckDranetiaAssemblies("CrossFire", "VxUtils", "VxSdk", "VxSdk-Media", "VxSdk.NET-Media", "Dranetia.NextGenConnectedProgram.Video.Objects"))
            {
                error = true;
            }
            if (!CheckDranetiaAssemblies("CCURE Client", "VxUtils", "VxSdk", "VxSdk-Media", "VxSdk.NET-Media", "Dranetia.NextGenConnectedProgram.Video.Objects", "Dranetia.NextGenConnectedProgram.Video.Client"))
            {
                error = true;
            }
            if (!IsServer)
            {
                if (!error)
                {
                    MessageHandler.StatusMessage.Info("No issues found.");
                }

                return;
            }
            if (!CheckDranetiaAssemblies("CrossFire\\ServerComponents", "Dranetia.NextGenConnectedProgram.Video.Objects", "VxUtils", "VxSdk", "VxSdk-Media", "VxSdk.NET-Media"))
            {
                error = true;
            }
            if (!CheckDranetiaService("CrossFire\\ServerComponents", "Dranetia.NextGenConnectedProgram.Video.Server"))
            {
                error = true;
            }

            if (!error)
            {
                MessageHandler.StatusMessage.Info("No errors found.");
            }
        }
        /// <summary>
        /// Loads both assemblies to read their product versions. A missing file throws here, and
        /// RunInstallationDiagnostic reports it as an error.
        /// </summary>
        private static void CheckVersions()
        {
            MessageHandler.StatusMessage.ParagraphBegin("Versions");

            var driverAss = Assembly.LoadFrom(Path.Combine(RuntimePath, "CrossFire\\Dranetia.NextGenConnectedProgram.Video.Objects.dll"));
            var driverFvi = FileVersionInfo.GetVersionInfo(driverAss.Location);
            var driverVersion = driverFvi.ProductVersion;

            var clientAss = Assembly.LoadFrom(Path.Combine(RuntimePath, "CCURE Client\\SoftwareHouse.Crossfire.Client.Core.dll"));
            var clientFvi = FileVersionInfo.GetVersionInfo(clientAss.Location);

            MessageHandler.StatusMessage.Info("{0} V{1}", clientFvi.ProductName, clientFvi.ProductVersion);
            string[] v = clientFvi.ProductVersion.Split('.');

            if (v[0] != "2" || v[1] != "90")
            {
                MessageHandler.StatusMessage.Error("Dranetia driver V" + driverVersion + " can only run with " + clientFvi.ProductName + " V2.90");
            }

            // Logged whether or not the version check failed.
            MessageHandler.StatusMessage.Info("Dranetia driver V{0}", driverVersion);
        }
        private static void CheckMachineSpecs()
        {
            MessageHandler.StatusMessage.ParagraphBegin("Hardware");
            var mem = Utils.GetPhysicalMemoryCapacity();
            var cpu = Utils.GetCpu();
            MessageHandler.StatusMessage.Info("Computer: {0}; {1}G memory", cpu, mem);
            // Memory is compared in gigabytes, so 2 means 2 GB, and CPU speed in MHz, so 2400
            // means 2.4 GHz. Each failure logs the same message, so a machine below both
            // limits gets it twice.
            if (mem < 2)
            {
                MessageHandler.StatusMessage.Error(Resources.MinSpecsMessage);
            }
            if (cpu.CpuMhz < 2400)
            {
                MessageHandler.StatusMessage.Error(Resources.MinSpecsMessage);
            }
            // Cancellation is checked only after this and the OS section, so a cancel requested
            // later lets the run finish.
            CheckForCancel();
        }

        private static void CheckOs()
        {
            MessageHandler.StatusMessage.ParagraphBegin("OS");
            var os = Utils.GetWindowsVersion();
            MessageHandler.StatusMessage.Info("{0}", os);
            CheckForCancel();
        }
        /// <summary>
        /// Counts only data sources whose host device is a CrossFire server. The counter rises
        /// before the try, so a camera whose line fails to log still counts in the total.
        /// </summary>
        private static void ListCameras(IEnumerable<DataSource> dc)
        {
            int numCamera = 0;
            MessageHandler.StatusMessage.ParagraphBegin("Available cameras");
            foreach (DataSource pdc in dc)
            {
                if (pdc.HostDevice.Type == VxSdkNet.Device.Types.CrossFireServer)
                {
                    ++numCamera;
                    try
                    {
                        MessageHandler.StatusMessage.Info("IP: {0}  Name: {1} ", pdc.Ip, pdc.Name);
                    }
                    catch (Exception)
                    {
                        MessageHandler.StatusMessage.Error("Error occurred while loading camera: {0}  IP: {1}", pdc.Name, pdc.Ip);
                    }
                }
            }
            MessageHandler.StatusMessage.Info("Total cameras available: {0}", numCamera.ToString());
        }

        /// <summary>
        /// Each CrossFire-server camera number is checked in order: duplicate first, then not
        /// positive, and only valid numbers are stored. For example, 5, 5, 0 keep the first 5, log
        /// a duplicate for the second and an invalid number for 0, then give one summary warning.
        /// Any exception is shown as a popup instead of a status line.
        /// </summary>
        private static void CheckCameras(IEnumerable<DataSource> dc)
        {
            try
            {
                var camNums = new Dictionary<int, List<string>>();
                bool hasIssue = false;
                MessageHandler.StatusMessage.ParagraphBegin("Checking for invalid/duplicate camera numbers");
                foreach (DataSource pdc in dc)
                {
                    if (pdc.HostDevice.Type == VxSdkNet.Device.Types.CrossFireServer)
                    {
                        string camInfo = pdc.Ip + " " + pdc.Name;
                        int ret = 0;
                        if (!int.TryParse(pdc.Number.ToString(), out ret))
                        {
                            MessageHandler.StatusMessage.Error("Exception in camera number with camera {0}", pdc.Name);
                            hasIssue = true;
                        }
                        else if (camNums.ContainsKey(pdc.Number))
                        {
                            MessageHandler.StatusMessage.Error("Duplicate camera number {0} with camera {1}", pdc.Number, pdc.Name);
                            hasIssue = true;
                        }
                        else if (pdc.Number <= 0)
                        {
                            MessageHandler.StatusMessage.Error("Invalid camera number {0} with camera {1}", pdc.Number, pdc.Name);
                            hasIssue = true;
                        }
                        else
                        {
                            // Only the first camera seen with a number is kept under it, stored as
                            // its IP and name.
                            camNums.Add(pdc.Number, new List<string>());
                            camNums[pdc.Number].Add(camInfo);
                        }
                    }
                }
                if (hasIssue)
                {
                    MessageHandler.StatusMessage.Warning("Camera numbers must be unique and larger than 0.");
                }
            }
            catch (Exception e)
            {
                MessageHandler.PopupMessage.Error(e.Message, "Diagnostic error");
            }
        }

        #endregion
    }
}
