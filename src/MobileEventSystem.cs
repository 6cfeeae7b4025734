/*
 * Sets the EventSystem drag threshold at Awake to a fixed physical distance, so drags begin after
 * the same finger travel at any screen density.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using AldeLia;

public class MobileEventSystem : MonoBehaviour {

	void Awake ()
    {
        EventSystem es = GetComponent<EventSystem>();
        es.pixelDragThreshold = CalcPixelDragThreshold();
    }
	
	void Start ()
    {
	}

    private int CalcPixelDragThreshold()
    {
        const float doulbeDragInInch = 0.5f; 

        // https://docs.unity3d.com/Documentation/ScriptReference/EventSystems.EventSystem-pixelDragThreshold.html
        float threshold = doulbeDragInInch * Screen.dpi / 2.54f;
        SYTARADebug.Log("dragThreshold: " + threshold);
        return (int)threshold;
    }
}
