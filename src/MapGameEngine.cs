/*
 * Adds item handling to GameEngine for map play, turning wave, swap and hammer items into
 * GameController calls.
 */
using DG.Tweening;
using AldeLia;
using UnityEngine;

public class MapGameEngine : GameEngine
{
    public MapGameEngine ()
    {
    }

    public override void Init(GameController controller)
    {
        base.Init(controller);
    }

    public override void UseWaveItem()
    {
        controller.play = false;
        // Play stops and touch state is cleared before the controller runs the wave.
        ResetState();
        ResetTouchBlocksAnimation();
        
        controller.ItemWave();
    }

    protected override bool CheckItem(int src, int des)
    {
        if (GameState.IsEmptyActiveItem())
        {
            return false;
        }

        // Swap and hammer items need both indices (not -1); the engine disables itself before the
        // controller call and returns true, otherwise false.
        if (src != -1 && des != -1)
        {
            if (GameState.IsSelectedChange())
            {
                base.enabled = false;
                controller.ItemChange(src, des);
                return true;
            }
            else if (GameState.IsSelectedPangHammer() || GameState.IsSelectedGoldHammer() || GameState.IsSelectedBonusHammer())
            {
                base.enabled = false;
                controller.ItemHammer(src, des);
                return true;
            }
        }

        return false;
    }
     
}
