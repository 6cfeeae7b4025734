/*
 * Spine attachment kinds with lowercase names and explicit values 0 to 3.
 */
namespace Spine
{
	public enum AttachmentType
	{
		region = 0,
		boundingbox = 1,
		mesh = 2,
		skinnedmesh = 3
	}
}
