/// <summary>
/// Names two dot kinds. IDLE is zero and so is the default value, and CATTLE is one.
/// </summary>
public enum DotType
{
	IDLE = 0,
	CATTLE,
}
