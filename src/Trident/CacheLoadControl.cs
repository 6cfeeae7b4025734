/*
 * Cache-versus-network choices for loads, from AlwaysNetwork at 0 to UseProtocol at 4.
 */
namespace Trident
{
	public enum CacheLoadControl
	{
		AlwaysNetwork,
		PreferNetwork,
		PreferCache,
		AlwaysCache,
		UseProtocol
	}
}
