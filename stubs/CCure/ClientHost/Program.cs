// Stand-in for the C-CURE 9000 client program (the host is not available here).
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Client.Core;

namespace SoftwareHouse.CrossFire.Client.Host
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: CCureClient <client plug-in assembly>");
                return 2;
            }
            Application.EnableVisualStyles();
            // An error in a plug-in's handler is shown, not fatal to the client.
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // The plug-in's own references (e.g. the reader of its resources) are found beside it.
            var plugInDir = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var file = Path.Combine(plugInDir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            // As the real client does, every client component of the plug-in is created at start.
            var components = ClientComponentBase.LoadAll(Assembly.LoadFrom(Path.GetFullPath(args[0])));
            Application.Run(new MainForm(components));
            return 0;
        }
    }
}
