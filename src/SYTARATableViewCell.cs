using UnityEngine;
using UnityEngine.UI;

public class SYTARATableViewCell : UIBehaviour
{
    protected RectTransform _rectTransfrom;

    public Vector2 rectSize { get; set; }

    protected override void Awake()
    {
        base.Awake();

        Initialze();
    }

    public void Initialze()
    {
        _rectTransfrom         	= GetComponent<RectTransform>();
		// Sets the pivot to the top-left corner, so positions are measured from that corner, and
		// stores the size taken at initialization.
		_rectTransfrom.pivot 	= new Vector2(0, 1);
        rectSize             	= _rectTransfrom.sizeDelta;
    }

    public virtual void OnReload()
    {
    }
}
