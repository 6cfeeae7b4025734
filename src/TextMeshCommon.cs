/*
 * Exposes an inspector-assigned TextMesh and Renderer for other code; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class TextMeshCommon : SYTARABehaviour
{
  [SerializeField]
  public TextMesh textMesh;
  [SerializeField]
  public Renderer textRenderer;
}
