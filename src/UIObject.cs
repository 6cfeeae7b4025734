/// <summary>
/// Plain record of a UI element's depth, position, size and name.
/// </summary>
public class UIObject
{
	public int depth;
	public float x;
	public float y;
	public float width;
	public float height;
	public string name;
}
