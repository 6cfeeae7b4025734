/*
 * Three migration choices, 0 to 2: load existing data, migrate current data, or user cancel.
 */
namespace Trident
{
	public enum AuthUserDataMigrationOption
	{
		AuthLoadExistingUserData,
		AuthMigrateCurrentUserData,
		AuthMigrationUserCancel
	}
}
