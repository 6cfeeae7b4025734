/*
 * Holds the three ResourceItem entries of the top bar and shows, hides, refreshes and re-parents
 * them as a group. Hiding sets both UI camera depths to -1 and mutes the buttons, and Show sets
 * the depths to 3 and 11.
 */
using UnityEngine;

public class ResourceTopUI : SYTARABehaviour {
	[SerializeField] public  ResourceItem 	peri = null;
	[SerializeField] public  ResourceItem 	coin = null;
	[SerializeField] public  ResourceItem 	heart = null;
	
	[SerializeField] private Canvas canvasUI	= null;
	[SerializeField] private Canvas canvasGuideUI = null;
	[SerializeField] private Camera cameraUI	= null;
	[SerializeField] private Camera cameraGuideUI = null;
	
	static public ResourceTopUI Instance;

	public bool IsHide()
	{
		// True only when both cameras are at -1, as Hide sets them.
		return cameraUI.depth == -1 && cameraGuideUI.depth == -1;
	}

	public void Hide ()
	{
		cameraUI.depth = -1f;
		cameraGuideUI.depth = -1f;
		peri.SoundOff();
		coin.SoundOff();
		heart.SoundOff();
	}
	
	public void Show()
	{
		cameraUI.depth = 3f;
		cameraGuideUI.depth = 11f;
		peri.SoundOn();
		coin.SoundOn();
		heart.SoundOn();
	}
	public void SortGuideUILayer()
	{
		int layer = LayerMask.NameToLayer("GuideUI");
		// NameToLayer gives -1 for an unknown name, so a missing layer leaves both layer and
		// parent unchanged.
		if (layer < 0 || layer >31)
			return;
		gameObject.layer = layer;
		gameObject.transform.SetParent(canvasGuideUI.transform);
	}
	public void SortUILayer() {
		int layer = LayerMask.NameToLayer("UI");
		if (layer < 0 || layer >31)
			return;
		gameObject.layer = layer;
		gameObject.transform.SetParent(canvasUI.transform);
	}
	
	public void Refresh()
	{
		if (peri != null)
		{
			peri.RefreshCount();
		}
		if (coin != null)
		{
			coin.RefreshCount();
		}
		if (heart != null)
		{
			heart.RefreshCount();
		}
	}

	public void RefreshHeart()
	{
		if (heart != null)
		{
			heart.RefreshCount();
		}
	}
}
