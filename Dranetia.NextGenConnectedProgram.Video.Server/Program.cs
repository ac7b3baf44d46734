/*
 * Sets up the process environment, then runs DriverService under the service runtime. When the
 * GStreamer bin folder under the 32-bit Program Files directory exists, the process PATH is set to
 * that folder. Otherwise the thrown exception is swallowed and the service starts with PATH
 * unchanged.
 */
using System;
using System.ServiceProcess;
using System.IO;

namespace Dranetia.NextGenConnectedProgram.Video.Server
{
    /// <summary>
    /// Program -
    /// A driver service running on the Server side of CF 2.5,
    /// responisble for talking to server-side the services.
    /// </summary>
    static class Program
    {
        #region Helper method

        private static String ProgramFilesx86()
        {
            // A 64-bit process (8-byte pointers), or a 32-bit process under WOW64 where
            // PROCESSOR_ARCHITEW6432 is set, runs on a 64-bit OS, where the 32-bit folder is
            // ProgramFiles(x86); a 32-bit OS has only ProgramFiles.
            if( 8 == IntPtr.Size
                || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))) )
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        #endregion
        /// <summary>
        /// Service entry point.
        /// </summary>
        static void Main()
        {
            try
            {
                var x86Path = ProgramFilesx86();
                var binFolder = x86Path + @"\Dranetia\SoftwareHouse\GStreamer\bin\";
                if (Directory.Exists(binFolder))
                {
                    Environment.SetEnvironmentVariable("PATH", binFolder);
                }
                else
                {
                    throw new FileNotFoundException("Dranetia bin folder missing");
                }
            }
            catch (Exception)
            {
            }

            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[] { new DriverService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
