/*
 * Shows a random localized tip and fills a progress gauge while the scene named in
 * GameState.nextSceneName loads in the background. Start hides the loading overlay, unloads unused
 * assets, clears popups and blocks the back key until this object is destroyed. It then waits on
 * Co_LoadGameScene, which polls the async load once per frame and lets the new scene activate once
 * progress reaches 90 percent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameLoading : UIBehaviour
{
    public Text script;
    public Image loadingGage;

    private int LOADING_WIDTH = 266;

    private string currentTip = string.Empty;

    // Use this for initialization
    IEnumerator Start()
    {
        PopupManager.it.SetLoadingVisible(false);
        Resources.UnloadUnusedAssets();
        PopupManager.it.RemoveAll();
        PopupManager.it.isSkipBackKey = true;

        // Random.Range with int arguments excludes the upper bound, so this gives 1 to 13; a roll
        // of 7 parses the enum name LOD_TIP7.
        var ran = Random.Range(0, 13) + 1;
        var locale = (ELocale)System.Enum.Parse(typeof(ELocale), string.Format("LOD_TIP{0}", ran));
        currentTip = locale.ToString().Locale();
        script.text = currentTip;

        yield return StartCoroutine(Co_LoadGameScene());
    }

    void OnDestroy()
    {
        PopupManager.it.isSkipBackKey = false;
    }

    private IEnumerator Co_LoadGameScene()
    {
        string sceneName = string.Empty;

        if (GameState.nextSceneName != string.Empty)
            sceneName = GameState.nextSceneName;

        // An empty scene name ends the coroutine without loading anything, and the tip stays on
        // screen.
        if (sceneName == string.Empty)
        {
            yield break;
        }

        AsyncOperation async = Application.LoadLevelAsync(sceneName);
        // While activation is held, Unity stops progress at 0.9, so isDone stays false until
        // activation is allowed.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            float p = async.progress * 100;

            int percentage = Mathf.RoundToInt(p);

            if (loadingGage != null)
            {
                Vector3 scale = loadingGage.transform.localScale;
                scale.x = percentage / 100.0f;
                loadingGage.transform.localScale = scale;
            }

            // Progress 0.9 rounds to 90, the highest value reached while activation is held, so
            // this branch forces the gauge to full scale and releases activation.
            if (percentage >= 90)
            {
                if (loadingGage != null)
                {
                    Vector3 scale = loadingGage.transform.localScale;
                    scale.x = scale.y = scale.z = 1;
                    loadingGage.transform.localScale = scale; 
                }

                async.allowSceneActivation = true;

                yield break;
            }

            yield return null;
        }
        AldeLia.SYTARADebug.Log("Loading complete");
        yield return null;
    }
}
