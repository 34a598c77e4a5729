/*
 * Holds the installer choices in one object that the navigator shares among InstallationCore and
 * every view: language, program version, database handling and source, target and legacy
 * connection data.
 */
using ALROLIO.Versioning;

namespace ALROLIO.InstallationShell
{
    public class InstallationContext
    {
        public string CultureName { get; set; }

		public AppVersion Version { get; set; }

        public bool IsLocalMode { get; set; }

        public byte ChannelId { get; set; }

        public int GroupsNumber { get; set; }

        public DbInstallationType DbInstallationType { get; set; }

        public string LegacyDatabasePath { get; set; }

        public string SourceConnectionString { get; set; }

        public string SourcePassword { get; set; }

        public string TargetConnectionString { get; set; }

        public string TargetPassword { get; set; }
    }
}
