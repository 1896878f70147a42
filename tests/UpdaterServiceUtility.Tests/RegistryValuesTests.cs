/*
 * Checks how RegistryValues turns registry values and folders into answers: a missing
 * update-complete value reads as complete, the check interval is stored in seconds and returned in
 * milliseconds, and folder paths come back only when the folder exists on disk. Two calls for the
 * update-binaries path give distinct paths ending in a GUID. Tests write values straight into the
 * LocalMachine hive through SetLocalMachineValue and read them back through RegistryValues. The
 * update-state test ends by deleting its value, so that value reads as absent again.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace UpdaterServiceUtility.Tests
{
    /// <summary>
    /// Runs RegistryValues against Mono's real registry, its LocalMachine hive moved to a fresh
    /// temporary folder; Mono reads MONO_REGISTRY_PATH once, so every test shares that hive and they
    /// stay in one class, which xunit runs one test at a time.
    /// </summary>
    public class RegistryValuesTests
    {
        private const string IcaClientInstallRegistryPath = @"SOFTWARE\Obrotro\Install\ICA Client";
        private const string ObrotroRegistryPath = @"SOFTWARE\Obrotro";
        /// <summary>
        /// xunit builds a new class instance for each test, so each test gets its own
        /// RegistryValues, while the hive underneath stays shared.
        /// </summary>
        private readonly RegistryValues registryValues = new RegistryValues();

        static RegistryValuesTests()
        {
            // The static constructor runs before the first instance is built, so the variable is
            // set before any test touches Registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewTemporaryFolder());
        }

        private static string NewTemporaryFolder()
        {
            // A GUID name gives each call a folder that did not exist before, so the hive starts
            // empty on every run.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        private static void SetLocalMachineValue(string keyPath, string name, object value)
        {
            // CreateSubKey opens the key or creates it with any missing parents, so tests need not
            // set up the path first.
            using (var key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                key.SetValue(name, value);
            }
        }

        [Fact]
        public void UpdateInstallStateFollowsWhatIsSetAndDeleted()
        {
            Assert.True(registryValues.IsUpdateInstallComplete());
            Assert.False(registryValues.IsUpdateInProgress());

            Assert.True(registryValues.SetUpdateInstallCompleteStatus(false));
            Assert.True(registryValues.IsUpdateInProgress());
            Assert.False(registryValues.IsUpdateInstallComplete());

            Assert.True(registryValues.SetUpdateInstallCompleteStatus(true));
            Assert.True(registryValues.IsUpdateInstallComplete());
            Assert.False(registryValues.IsUpdateInProgress());

            // A value that does not convert to bool reads as neither complete nor in progress.
            SetLocalMachineValue(IcaClientInstallRegistryPath, "UpdateInstallComplete", "unreadable");
            Assert.False(registryValues.IsUpdateInstallComplete());
            Assert.False(registryValues.IsUpdateInProgress());

            Assert.True(registryValues.DeleteUpdateInstallCompleteStatus());
            // Deleting a value that is already gone still reports success.
            Assert.True(registryValues.DeleteUpdateInstallCompleteStatus());
            Assert.True(registryValues.IsUpdateInstallComplete());
            Assert.False(registryValues.IsUpdateInProgress());
        }

        [Fact]
        public void PeriodicUpdateCheckIntervalIsReadInSecondsWithOneDayDefault()
        {
            // With no value stored, the default is 86400 seconds times 1000, that is one day in
            // milliseconds.
            Assert.Equal(86400000, registryValues.GetPeriodicUpdateCheckIntervalInMS());

            SetLocalMachineValue(ObrotroRegistryPath, "PeriodicUpdateCheckIntervalInSeconds", 3600);
            Assert.Equal(3600000, registryValues.GetPeriodicUpdateCheckIntervalInMS());

            // An empty string gives no usable number of seconds, so the one-day default comes
            // back.
            SetLocalMachineValue(ObrotroRegistryPath, "PeriodicUpdateCheckIntervalInSeconds", "");
            Assert.Equal(86400000, registryValues.GetPeriodicUpdateCheckIntervalInMS());
        }

        [Fact]
        public void InstallAndReceiverFoldersAreReturnedOnlyWhenTheyExist()
        {
            string installFolder = NewTemporaryFolder();
            string receiverFolder = Path.Combine(installFolder, "Receiver");
            SetLocalMachineValue(IcaClientInstallRegistryPath, "InstallFolder", installFolder);
            Assert.Equal(installFolder, registryValues.GetIcaClientInstallationPath());
            // The Receiver subfolder has not been created yet, so an empty string is expected.
            Assert.Equal("", registryValues.GetReceiverFolderPath());

            Directory.CreateDirectory(receiverFolder);
            Assert.Equal(receiverFolder, registryValues.GetReceiverFolderPath());

            SetLocalMachineValue(IcaClientInstallRegistryPath, "InstallFolder", Path.Combine(installFolder, "Missing"));
            Assert.Equal("", registryValues.GetIcaClientInstallationPath());
        }

        [Fact]
        public void EveryUpdateBinariesFolderPathIsNew()
        {
            string prefix = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), @"Obrotro\UpdaterBinaries\");
            string first = registryValues.GetUpdateBinariesFolderPath();
            string second = registryValues.GetUpdateBinariesFolderPath();

            Assert.NotEqual(first, second);
            foreach (string path in new[] { first, second })
            {
                Assert.StartsWith(prefix, path);
                // After the prefix and any leading separator are cut off, the remainder must parse
                // as a GUID.
                Assert.True(Guid.TryParse(path.Substring(prefix.Length).TrimStart(Path.DirectorySeparatorChar), out _));
            }
        }
    }
}
