/*
 * Defines named-pipe message shapes: a base class whose MessageType tags the kind, subclasses
 * adding an update file path or an installation exit code, plus exit-code values.
 */
namespace UpdaterServiceUtility.Models
{
    public enum InstallationExitCodes
    {
        Success = 0,
        RebootRequired = 3010,
        InstallAlreadyRunning = 1618,
        Failure = int.MaxValue
    }

    public enum MessageType
    {
        Error,
        InstallUpdate,
        InstallationTriggerStatus,
        Disconnect,
        CheckForUpdates
    }

    public class NamedPipeMessage
    {
        public MessageType MessageType;
    }

    public class UpdateMessage : NamedPipeMessage
    {
        public string UpdateFilePath;
    }

    public class InstallationMessage : NamedPipeMessage
    {
        public uint ExitCode;
    }
}
