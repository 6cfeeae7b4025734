/*
 * Spine blend modes with explicit values 0 to 3.
 */
namespace Spine
{
	public enum BlendMode
	{
		normal = 0,
		additive = 1,
		multiply = 2,
		screen = 3
	}
}
