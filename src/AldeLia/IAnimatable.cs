/*
 * Contract for objects whose state moves forward by a float time step passed to AdvanceTime.
 */
namespace AldeLia
{
	internal interface IAnimatable
	{
		void AdvanceTime(float deltaTime);
	}
}
