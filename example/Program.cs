using System;

namespace UpdaterServiceUtility.Example
{
    /// <summary>
    /// Marks an update as in progress and then complete, as an updater would, and prints what the
    /// library reads back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            IRegistryValues registryValues = new RegistryValues();

            registryValues.SetUpdateInstallCompleteStatus(false);
            Console.WriteLine("Update in progress: " + registryValues.IsUpdateInProgress());
            registryValues.SetUpdateInstallCompleteStatus(true);
            Console.WriteLine("Update install complete: " + registryValues.IsUpdateInstallComplete());

            Console.WriteLine("Update check interval (ms): " + registryValues.GetPeriodicUpdateCheckIntervalInMS());
            Console.WriteLine("Install folder: " + registryValues.GetIcaClientInstallationPath());
            Console.WriteLine("Receiver folder: " + registryValues.GetReceiverFolderPath());
            Console.WriteLine("Update binaries folder: " + registryValues.GetUpdateBinariesFolderPath());
        }
    }
}
