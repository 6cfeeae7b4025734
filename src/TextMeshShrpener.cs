/*
 * On Awake, scales a TextMesh in proportion to the camera's orthographic size and puts its
 * renderer on the GameUI sorting layer. SetScaleRatio multiplies that scale afterwards.
 */
using UnityEngine;


public class TextMeshShrpener : SYTARABehaviour {

  private TextMesh textMesh;

	private void Awake()
  {
    gameObject.GetComponent<MeshRenderer>().sortingLayerName = ("GameUI");
    textMesh = gameObject.GetComponent<TextMesh>();

    float deviceWidth = 1136;
    float deviceHeight = 568;

    var cam = Camera.main;
    if ( cam == null )
    {
      var cameras = Camera.allCameras;
      if ( cameras.Length > 0 )
      {
        deviceWidth = cameras[0].pixelHeight;
        deviceHeight = cameras[0].orthographicSize;
      }
    }
    else
    {
      deviceHeight = cam.orthographicSize;
    }

    // With the main camera at orthographic size 5: 10 / 1136 ≈ 0.0088, giving an x and y scale of
    // about 0.088.
    var newScale = deviceHeight * 2 / deviceWidth;

    textMesh.transform.localScale = new Vector3(newScale * 10, newScale * 10, newScale * 0.1f);
  }

  private void Update()
  {
  }

  public void SetScaleRatio(float ratio)
  {
    // Multiplies the current x and y, so repeated calls compound; z is set to 1.
    textMesh.transform.localScale = new Vector3(textMesh.transform.localScale.x * ratio, textMesh.transform.localScale.y * ratio, 1);
  }
}
