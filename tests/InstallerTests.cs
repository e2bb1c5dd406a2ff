/*
 * Runs the example host's install and uninstall steps against the real registry and event log,
 * then checks which keys exist, their unnamed value and how many entries each log source gained.
 * Dispose removes both keys after each test, so every test starts with neither key present.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using InstallerExample;
using Microsoft.Win32;
using NorroRel.Framework.Installer;
using Xunit;

// Install and uninstall through the example host and the real CustomInstaller. The log is read
// back through Mono's local event log, which the README's test command turns on.
public class InstallerTests : IDisposable
{
    const string AssemblyFoldersKey = @"Software\Microsoft\.NETFramework\AssemblyFolders\NorroRel.Framework";
    const string ProductKey = @"Software\NorroRel\NorroRel.Framework";

    public void Dispose()
    {
        // Passing false keeps an already missing key from throwing.
        Registry.LocalMachine.DeleteSubKey(AssemblyFoldersKey, false);
        Registry.LocalMachine.DeleteSubKey(ProductKey, false);
    }

    static object UnnamedValue(string key)
    {
        // A missing key yields null rather than an exception, which the asserts on absent values
        // rely on.
        using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
            return k?.GetValue("");
    }

    static EventLogEntry[] Entries(string source, EventLogEntryType type)
    {
        // The whole Application log is read, so counts include earlier runs; tests compare before
        // and after or match a unique message.
        return new EventLog("Application").Entries.Cast<EventLogEntry>()
            .Where(e => e.Source == source && e.EntryType == type).ToArray();
    }

    [Fact]
    public void InstallStoresTheFolderInBothKeysAndLogsIt()
    {
        // A fresh folder per run keeps an older log entry from satisfying the message check, and
        // the earlier install shows that the second one overwrites it.
        string folder = "/opt/install-" + Guid.NewGuid().ToString("N");
        Assert.Equal(0, Program.Main(new[] { "install", "/opt/earlier" }));
        Assert.Equal(0, Program.Main(new[] { "install", folder }));

        Assert.Equal(folder, UnnamedValue(AssemblyFoldersKey));
        Assert.Equal(folder, UnnamedValue(ProductKey));
        Assert.Contains(Entries("NorroRel.WizardEngine", EventLogEntryType.Information), e => e.Message == folder);
    }

    [Fact]
    public void InstallWritesOnlyIntoKeysThatExist()
    {
        Registry.LocalMachine.CreateSubKey(ProductKey).Close();
        // Raising the step directly skips Main, which would create both keys first.
        var installer = new CustomInstaller { Context = new InstallContext(null, new[] { "InstallDir=/opt/only" }) };
        Program.Raise(installer, "OnAfterInstall");

        Assert.Equal("/opt/only", UnnamedValue(ProductKey));
        Assert.Null(Registry.LocalMachine.OpenSubKey(AssemblyFoldersKey));
    }

    [Fact]
    public void InstallWithoutFolderLogsAnErrorAndStoresNothing()
    {
        int errors = Entries("NorroRel.Framework", EventLogEntryType.Error).Length;
        Assert.Equal(0, Program.Main(new[] { "install" }));

        Assert.Null(UnnamedValue(AssemblyFoldersKey));
        Assert.Equal(errors + 1, Entries("NorroRel.Framework", EventLogEntryType.Error).Length);
    }

    [Fact]
    public void UninstallDeletesBothKeys()
    {
        Program.Main(new[] { "install", "/opt/gone" });
        Assert.Equal(0, Program.Main(new[] { "uninstall" }));

        Assert.Null(Registry.LocalMachine.OpenSubKey(AssemblyFoldersKey));
        Assert.Null(Registry.LocalMachine.OpenSubKey(ProductKey));
    }

    [Fact]
    public void UninstallWithAMissingKeyLogsAnError()
    {
        // With no keys present, one more error entry is expected.
        int errors = Entries("NorroRel.Framework", EventLogEntryType.Error).Length;
        Assert.Equal(0, Program.Main(new[] { "uninstall" }));

        Assert.Equal(errors + 1, Entries("NorroRel.Framework", EventLogEntryType.Error).Length);
    }
}
