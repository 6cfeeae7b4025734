/*
 * Declares numbered kinds of graph events, starting at one rather than zero.
 */
namespace Trident
{
	/** @name TRIDENT_GRAPH_EVENT_TYPE */
	public enum GraphEventType
	{
		GraphEventInvitation = 1,
		GraphEventPresent = 2,
		GraphEventBrags = 3,
		GraphEventReservedMax = 99
	}
}
