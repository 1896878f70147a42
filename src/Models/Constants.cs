/*
 * Holds shared literals for the updater: the named pipe's server, name and buffer size, executable
 * and process names, command-line argument strings, an all-ones uint timeout, and the relative
 * file list of update binaries.
 */
using System.Collections.Generic;

namespace UpdaterServiceUtility.Models
{
    public class Constants
    {
        /// <summary>
        /// "." is the .NET named-pipe server name for the local computer.
        /// </summary>
        public const string NamedPipeServerName = ".";
        public const string UpdaterServicePipeName = "UpdaterServicePipe-800fad42-1d0f-4f66-8e18-8a0938cdc721"; //Well known guid
        public const int NamedPipeBufferSize = 1024;

        public const string ReceiverExe = "Receiver.exe";
        public const string UpdaterExe = "ObrotroReceiverUpdater.exe";
        public const string CmdLineArgsFromSystray = " fromsystray";
        /// <summary>
        /// Unlike the /quiet argument below, these two begin with a space, so appending one to a
        /// command string needs no separator of its own.
        /// </summary>
        public const string CmdLineArgsPeriodicUpdateCheck = " fromappreceiver";
        public const string CmdLineArgsForRTMEUpdateInstall = "/quiet";
        
        public const string MsiExec = "msiexec.exe";
        public const string ExplorerProcessName = "explorer";
        public const string ObrotroReceiverUpdaterName = "ObrotroReceiverUpdater";
        public const string TrolleyExpressName = "TrolleyExpress";
        /// <summary>
        /// Equals uint.MaxValue, with all 32 bits set.
        /// </summary>
        public const uint InfiniteTimeout = 0xFFFFFFFF;

        /// <summary>
        /// Entries are relative paths; localized UI resource assemblies sit in culture-named
        /// subfolders such as de and zh-CN, joined with backslashes.
        /// </summary>
        public static List<string> AutoUpdateBinaries = new List<string>()
        {
            "ObrotroReceiverUpdater.exe",                        "ObrotroReceiverUpdaterHelper.dll",
            "ObrotroReceiverUpdater_UI.dll",                     "UpdaterServiceUtility.dll",
            "ObrotroReceiverUpdater.exe.config",                 "de\\ObrotroReceiverUpdater_UI.resources.dll",
            "es\\ObrotroReceiverUpdater_UI.resources.dll",       "fr\\ObrotroReceiverUpdater_UI.resources.dll",
            "ja\\ObrotroReceiverUpdater_UI.resources.dll",       "ko\\ObrotroReceiverUpdater_UI.resources.dll",
            "ru\\ObrotroReceiverUpdater_UI.resources.dll",       "zh-CN\\ObrotroReceiverUpdater_UI.resources.dll",
            "zh-TW\\ObrotroReceiverUpdater_UI.resources.dll",    "nl\\ObrotroReceiverUpdater_UI.resources.dll",
            "UtilityDotNet.dll",                                "System.IO.Abstractions.dll"
        };
    }
}
