/// <summary>
/// Names two bundle kinds. ASSET is zero, so it is the default value.
/// </summary>
public enum AssetBundleType
{
	ASSET,
	FONT,
}
