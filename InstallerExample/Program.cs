/*
 * Example host for the installer component: it does the setup's part and no more. Mono's
 * installutil neither sets the installer's Context nor takes an InstallDir, and Mono's Installer
 * does not raise its Before/After events itself, so this program creates the two keys as the
 * setup would, hands the InstallDir parameter in through Context (as custom action data would)
 * and raises the step as installutil does.
 *   install [folder]   after-install step; with no folder, InstallDir is missing
 *   uninstall          before-uninstall step
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using NorroRel.Framework.Installer;

namespace InstallerExample
{
    internal static class Program
    {
        internal static int Main(string[] args)
        {
            var installer = new CustomInstaller();
            if (args.Length is 1 or 2 && args[0] == "install")
            {
                Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\.NETFramework\AssemblyFolders\NorroRel.Framework").Close();
                Registry.LocalMachine.CreateSubKey(@"Software\NorroRel\NorroRel.Framework").Close();
                // Mono's InstallContext keeps a leading '/' in the key, so the parameter has none.
                string[] parameters = args.Length == 2 ? new[] { "InstallDir=" + Path.GetFullPath(args[1]) } : new string[0];
                installer.Context = new InstallContext(null, parameters);
                Raise(installer, "OnAfterInstall");
            }
            else if (args.Length == 1 && args[0] == "uninstall")
            {
                installer.Context = new InstallContext(null, new string[0]);
                Raise(installer, "OnBeforeUninstall");
            }
            else
            {
                Console.Error.WriteLine("usage: InstallerExample.exe install [folder] | uninstall");
                return 2;
            }
            return 0;
        }

        // The step methods are protected; installutil reaches them the same way.
        internal static void Raise(Installer installer, string step)
        {
            typeof(Installer).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(installer, new object[] { new Hashtable() });
        }
    }
}
