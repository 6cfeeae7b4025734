/*
 * Spine texture filtering modes, plain and mipmapped, with explicit values 0 to 6.
 */
namespace Spine
{
	public enum TextureFilter
	{
		Nearest = 0,
		Linear = 1,
		MipMap = 2,
		MipMapNearestNearest = 3,
		MipMapLinearNearest = 4,
		MipMapNearestLinear = 5,
		MipMapLinearLinear = 6
	}
}
