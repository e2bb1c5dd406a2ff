/*
 * Runs as an installer component that, once installation finishes, reads the InstallDir parameter
 * passed in by the setup, logs it, and stores it as the unnamed value of two LocalMachine registry
 * keys; before uninstall it deletes those same keys. Both handlers are attached in the
 * constructor, fill the shared _installDir field from the install context, and catch every
 * exception, log it and carry on, so registry failures never abort the install or uninstall.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using Microsoft.Win32;

namespace NorroRel.Framework.Installer
{
    [RunInstaller(true)]
    public class CustomInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Set from the InstallDir context parameter at the start of each handler; only the
        /// after-install handler writes it anywhere.
        /// </summary>
        private string _installDir;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                     components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }
 
        #endregion 

        public CustomInstaller()
        {
            InitializeComponent();

            // Hooking AfterInstall runs the registry work only after the base installation has
            // completed.
            AfterInstall += CustomInstaller_AfterInstall;
            BeforeUninstall += CustomInstaller_BeforeUninstall;
        }

        private void CustomInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            try
            {
                // A missing InstallDir parameter gives null here, and a later call then throws
                // into the catch block, which logs it.
                _installDir = Context.Parameters["InstallDir"];

                EventLog.WriteEntry("NorroRel.WizardEngine", _installDir, EventLogEntryType.Information);

                // Update the assembly folder list with new installation location.
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\.NETFramework\AssemblyFolders\NorroRel.Framework", true))
                {
                    // OpenSubKey returns null for an absent key, so the value is written only into
                    // keys that already exist; this handler never creates either key.
                    if (regkey != null)
                        regkey.SetValue("", _installDir);   // Set UNNAMED value to install location.
                }

                // Update the WE Registry value with new installation location.
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"Software\NorroRel\NorroRel.Framework", true))
                {
                    if (regkey != null)                                    
                        regkey.SetValue("",  _installDir);   // Set UNNAMED value to WE install location.
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Exception during update of registry value: '{0}'", ex.Message);
                // The error entry uses a different event source name than the informational entry
                // written above.
                EventLog.WriteEntry("NorroRel.Framework", message, EventLogEntryType.Error);
            }
        }

        private void CustomInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                _installDir = Context.Parameters["InstallDir"];

                // Clean up Registry entries.
                const string norroRelFrameworkAssemblyRegKey = @"Software\Microsoft\.NETFramework\AssemblyFolders\NorroRel.Framework";
                // DeleteSubKey throws if the key is missing or still has subkeys, and that throw
                // skips the second delete, leaving the product key behind.
                Registry.LocalMachine.DeleteSubKey(norroRelFrameworkAssemblyRegKey);

                const string norroRelRegKey = @"Software\NorroRel\NorroRel.Framework";
                Registry.LocalMachine.DeleteSubKey(norroRelRegKey);
            }
            catch (Exception ex)
            {
                string message = string.Format("Exception during update of registry value: '{0}'", ex.Message);
                EventLog.WriteEntry("NorroRel.Framework", message, EventLogEntryType.Error);
            }
        }
    }
}
