// Stand-in for the IMGUI ComboBox helper: a button showing the selected entry that opens a list of buttons below it.
using UnityEngine;

public class ComboBox
{
	private Rect rect;
	private GUIContent[] listContent;
	private bool isOpen;

	public int SelectedItemIndex;

	public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, string buttonStyle, string boxStyle, GUIStyle listStyle)
	{
		this.rect = rect;
		this.listContent = listContent;
		SelectedItemIndex = Mathf.Max(0, System.Array.IndexOf(listContent, buttonContent));
	}

	// Draws the box (and the open list) and returns the selected index.
	public int Show()
	{
		if (GUI.Button(rect, listContent[SelectedItemIndex].text)) isOpen = !isOpen;
		if (isOpen)
		{
			for (int i = 0; i < listContent.Length; i++)
			{
				if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), listContent[i].text))
				{
					SelectedItemIndex = i;
					isOpen = false;
				}
			}
		}
		return SelectedItemIndex;
	}
}
