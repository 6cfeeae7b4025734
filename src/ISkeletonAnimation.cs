/// <summary>
/// Skeleton animation contract with three UpdateBonesDelegate events, each handed the
/// SkeletonRenderer, plus a LateUpdate method.
/// </summary>
public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);
public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;

	event UpdateBonesDelegate UpdateWorld;

	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();
}
