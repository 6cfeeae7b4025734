/*
 * Turns the device back key, which Unity reports as Escape, into popup and quit handling through
 * one lazily created singleton component. Each frame, Update reads the PopupManager state and the
 * active scene name to choose one action: do nothing, open the pause popup, ask to quit, or close
 * the front popup.
 */
using UnityEngine;
using System.Collections;

public class AndroidButtonManager : SYTARABehaviour {
	
	private static AndroidButtonManager _instance;
	
	private static bool isShuttingDown = false;
	
	/// <summary>
	/// Creates the instance on first use through SYTARACommon.CreateSingleton. After
	/// OnApplicationQuit it returns null instead, so callers that run during shutdown must handle
	/// null.
	/// </summary>
	public static AndroidButtonManager it {
		get {
			if (isShuttingDown) {
				return null;
			}
			
			
			if (_instance == null) {
				_instance = SYTARACommon.CreateSingleton<AndroidButtonManager>("(Singleton)" + typeof(AndroidButtonManager));
			}
				
			
			return _instance;
		}
	}
	
	private void OnApplicationQuit() {
		isShuttingDown = true;
	}



	public void Start () 
	{

    }
	
	static BasePopup.Callback li;

	// Update is called once per frame
	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PopupManager.it.isSkipBackKey || PopupManager.it.IsLoading())
            {
                return;
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Intro")
            {
                return;
            }
            // With no popup open, Escape in the Game scene opens the pause popup only while
            // GameState.result is still IDLE. In any other scene it asks the player to confirm
            // quitting.
            if (PopupManager.it.Empty())
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
                {
                    if (GameState.result != ResultType.IDLE)
                    {
                        return;
                    }
                    PopupManager.it.Show(typeof(PopupPause), null,
                        SYTARACommon.Hash(
                            "controller", GameController.Instance));
                }
                else
                {
                    PopupManager.it.FrontConfirm(AppExtensionMethod.Locale(ELocale.DESC_QUIT_GAME.ToString()), delegate(Hashtable hash) {
                        AppManager.Quit();
                    });
                }
            }
            else
            {
                // With popups open, only the front one is closed, and only if it accepts the back
                // key and does not handle the key itself. When frontPopUp is null, RemoveFront is
                // still called.
                BasePopup p = PopupManager.it.frontPopUp;
                if (p != null)
                {
                    if (!p.enableBackKey || p.isSeparateBackKey)
                    {
                        return;
                    }
                }
                PopupManager.it.RemoveFront();
            }
        }
		
    }
	void Quit(Hashtable hash)
	{
		if((int)hash["selectedButtonID"] == 1)
		{
			 AppManager.Quit();
		}
	}
}
