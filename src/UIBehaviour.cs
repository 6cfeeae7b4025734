/*
 * Replaces the font of the listed Text children with one chosen by the user's language, and
 * refreshes text after that font's glyph texture is rebuilt. The chosen font is kept in a static
 * field shared by every instance. Its rebuild callback points at OnSizeChanged, which can start
 * Co_DelayCall on any UIBehaviour found in the scene to refresh all Text components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBehaviour : SYTARABehaviour
{
  [SerializeField]
  public List<Text> childTexts = new List<Text>();

  protected virtual void Awake()
  {
    ChangeFontToLocalLanguage();
  }

  protected void ChangeFontToLocalLanguage()
  {
    if ( childTexts == null )
    {
      return;
    }
    Text text;
    string locale = PopupLanguage.GetUserLanguage();
    switch ( locale )
    {
      case "ja":
        font = AssetManager.it.GetFont("tbpr-gothic-regular");
        break;
      case "zh-Hant":
        font = AssetManager.it.GetFont("notosans-cjktc-regular");
        break;
      case "th":
        font = AssetManager.it.GetFont("notosans-thai-bold");
        break;
      default:
        font =Resources.Load<Font>("Fonts/WELTABEX_B");
        break;
    }

    if ( font == null )
    {
      return;
    }
    font.textureRebuildCallback = OnSizeChanged;

    for ( var i = 0; i < childTexts.Count; i++ )
    {
      text = childTexts[ i ];
      // Texts already using a font named debussy, in any letter case, keep it.
      if ( text == null || text.font.name.ToLower() == "debussy" )
      {
        continue;
      }

      text.font = font;
    }
  }

  private static Font font;

  private static float fontW;
  private static float fontH;

  /// <summary>
  /// A refresh is scheduled only when the rebuilt texture has the same size as at the previous
  /// rebuild. The size is then recorded for the next comparison; both values start at 0.
  /// </summary>
  private static void OnSizeChanged()
  {
    if ( font == null )
    {
      return;
    }
    if ( fontW == font.material.mainTexture.width && fontH == font.material.mainTexture.height )
    {
      UIBehaviour behaviour = FindObjectOfType<UIBehaviour>();
      if ( behaviour != null )
      {
        behaviour.StartCoroutine(
            behaviour.Co_DelayCall( FindObjectsOfType<Text>() )
            );
      }
    }

    fontW = font.material.mainTexture.width;
    fontH = font.material.mainTexture.height;
  }

  /// <summary>
  /// Saves each Text's enabled state and waits until the end of the frame. Then, behind the loading
  /// indicator, it disables every Text and re-enables each to its saved state. The null checks skip
  /// Texts destroyed during the wait.
  /// </summary>
  public IEnumerator Co_DelayCall( Text[] ts )
  {

    bool[] enables = new bool[ ts.Length ];

    for ( int i = 0; i < enables.Length; i++ )
    {
      enables[ i ] = ts[ i ].enabled;
    }
    yield return new WaitForEndOfFrame();

    if ( Application.isPlaying )
    {
      PopupManager.it.SetLoadingVisible( true );
    }

    for ( int i = 0; i < enables.Length; i++ )
    {
      if ( ts[ i ] != null )
      {
        ts[ i ].enabled = false;
      }
    }

    for ( int i = 0; i < enables.Length; i++ )
    {
      if ( ts[ i ] != null )
      {
        ts[ i ].enabled = enables[ i ];
      }
    }

    if ( Application.isPlaying )
    {
      PopupManager.it.SetLoadingVisible( false );
    }
  }
}
