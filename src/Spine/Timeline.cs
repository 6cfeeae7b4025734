/*
 * Apply receives a skeleton, the previous and current times, an event list and an alpha weight.
 */
using System.Collections.Generic;
namespace Spine
{
	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}
}
