using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dranetia.Tests
{
    static class TestStore
    {
        // Points the C-CURE store at a new empty folder and returns it.
        public static string Fresh()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ccure-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CCURE_DATA", dir);
            return dir;
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Closes each modal dialog that the code under test opens, as a user would, after handing it to seen.
        public static Timer CloseDialogs(Action<Form> seen)
        {
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    seen(f);
                    f.Close();
                }
            };
            closer.Start();
            return closer;
        }
    }
}
