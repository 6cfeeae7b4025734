/*
 * Numbers the services one to ten, with zero kept for an unknown service.
 */
namespace Trident
{
	public enum ServiceType
	{

		ServiceTypeUnknow = 0,
		ServiceAuth = 1,
		ServiceLitmus = 2,
		ServiceLAN = 3,
		ServiceBilling = 4,
		ServiceGraph = 5,
		ServiceGrowthy = 6,
		ServiceRanking = 7,
		ServicePush = 8,
		ServiceNelo = 9,
		ServiceInGameNotice = 10
	};
}
