/*
 * AuthProviderFirst shares 0 with None, and AuthProviderLAST shares 5 with Google, marking the
 * ends of the range.
 */
namespace Trident
{
	public enum AuthProvider
	{
		AuthProviderFirst = 0,
		AuthProviderNone = 0,
		AuthProviderGuest = 1,
		AuthProviderFACEBOOK = 2,
		AuthProviderLINE = 3,
		AuthProviderNaver = 4,
		AuthProviderGoogle = 5,
		AuthProviderLAST = 5
	}
}
