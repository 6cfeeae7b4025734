/*
 * Places a pooled sprite from an ObjectInfo and parks it again when it is unused. init marks the
 * info shown and applies its position, scale and sorting order; reset marks it hidden, renames it
 * and moves it to GameState.HIDE_POS.
 */
using UnityEngine;

public class CloudItem : SYTARABehaviour {	
    Vector3 _position = Vector3.zero;
    int _index = 0;

    public Vector3 position { get { return _position; } set { _position = value; } }
    public int index { get { return _index; } set { _index = value; } }

    public ObjectInfo objectInfo;

    SpriteRenderer renderer;

    public void init(ObjectInfo info) {
        objectInfo = info;
        objectInfo.show = true;

        //------ 외부로 부터 받은 초기화 정보
        index = info.index;
        position = info.position;

        transform.localPosition = position;
        transform.localScale = info.scale;

        // Cached only here, so calling reset before init skips the colour reset.
        renderer = this.GetComponent<SpriteRenderer>();

        if (renderer != null)
        {
            renderer.sortingOrder = info.sortingOrder;
        }
    }

    public void reset()
    {
        objectInfo.show = false;
        name = "cloud_not_use";
        transform.localPosition = GameState.HIDE_POS;

        if (renderer != null)
        {
            renderer.color = new Color(255f, 255f, 255f, 255f);
        }
    }
}
