/*
 * Prefab component holders that expose serialized sprite, particle and Spine references.
 * SetBottomSprite swaps in and shows a bottom sprite, and does nothing when no bottom renderer is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine;
using DG.Tweening;

public class ComponentBlockCreate: SYTARABehaviour
{
    [SerializeField]
    public SpriteRenderer rendererBase;
    [SerializeField]
    public SpriteRenderer rendererBottom;
    [SerializeField]
    public SkeletonAnimation spineTop;

    public void SetBottomSprite(Sprite sprite)
    {        
        if (rendererBottom == null) { return; }
        rendererBottom.sprite = sprite;
        rendererBottom.gameObject.SetActive(true);
    }
}

public class ComponentBlockFruit : SYTARABehaviour
{
    [SerializeField]
    public List<SpriteRenderer> rendererList;
}

/// <summary>
/// Board.DrawItem copies these renderers into its own list and runs AssetManager.ProcessShader on
/// each particle's object.
/// </summary>
public class ComponentBoardWarp : SYTARABehaviour
{
    public List<SpriteRenderer> rendererList;
    public List<ParticleSystem> particleList;
}
