/*
 * Command-line switch strings naming the SQL migration and uninstall startup modes.
 */
namespace ALROLIO.Constants
{
	internal static class CStartup
	{
		public const string SqlMigrationModeArgs = "-sqlm";
		public const string UninstallArgs = "-u";
	}
}
