/*
 * Database setup choices for installation; None is the default zero value.
 */
namespace ALROLIO.InstallationShell
{
    public enum DbInstallationType
    {
        None,
        CreateNewDb,
        UseExistingDb,
        MigrateFromLocalDb,
        MigrateFromLegacyDb 
    }
}
