/*
 * Declares operations for the update-install-complete flag and in-progress check, install and
 * update folder paths, and the periodic update-check interval in milliseconds.
 */
namespace UpdaterServiceUtility
{
    public interface IRegistryValues
    {

        bool IsUpdateInstallComplete();
        bool SetUpdateInstallCompleteStatus(bool isUpdateInstallComplete);
        bool DeleteUpdateInstallCompleteStatus();
        string GetIcaClientInstallationPath();
        string GetUpdateBinariesFolderPath();
        string GetReceiverFolderPath();
        bool IsUpdateInProgress();
        double GetPeriodicUpdateCheckIntervalInMS();
    }
}
