// Stand-in for Windows' installutil: Mono's Installer.Install runs no nested installers, and Mono's
// installutil loads Mono's System.ServiceProcess from its own folder, so this one runs from the service's folder.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;

namespace InstallUtil
{
    static class Program
    {
        // installutil [/u] ASSEMBLY: runs the [RunInstaller(true)] installers of the assembly and those nested in them.
        static int Main(string[] args)
        {
            var uninstall = args.Any(a => a == "/u" || a == "-u" || a == "/uninstall" || a == "-uninstall");
            var path = args.LastOrDefault(a => !a.StartsWith("/") && !a.StartsWith("-"));
            if (path == null)
            {
                Console.WriteLine("Usage: installutil [/u] ASSEMBLY");
                return 1;
            }
            path = Path.GetFullPath(path);
            try
            {
                var types = Assembly.LoadFrom(path).GetTypes().Where(t => t.IsSubclassOf(typeof(Installer)) && t.GetCustomAttribute<RunInstallerAttribute>()?.RunInstaller == true);
                foreach (var type in types)
                {
                    var context = new InstallContext();
                    context.Parameters["assemblypath"] = path;
                    Run((Installer)Activator.CreateInstance(type), context, uninstall, new Hashtable());
                }
                Console.WriteLine("The {0} has completed.", uninstall ? "uninstall" : "install");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("The {0} failed: {1}", uninstall ? "uninstall" : "install", (ex is TargetInvocationException ? ex.InnerException : ex).Message);
                return 1;
            }
        }

        static void Run(Installer installer, InstallContext context, bool uninstall, IDictionary state)
        {
            installer.Context = context;
            if (uninstall)
                installer.Uninstall(state);
            else
                installer.Install(state);
            foreach (Installer nested in installer.Installers)
                Run(nested, context, uninstall, state);
        }
    }
}
