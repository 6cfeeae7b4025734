/*
 * Prepares the main map scene in Awake and then starts the shared startup queue of
 * MainEventController. The tree map gets its UI canvas before init, the tree map BGM replaces any
 * playing music, and multi-touch is turned off. The tree map and WorldPause are ready before
 * StartMainEventQueue begins, because its last step reads treeMapManager.worldPause.
 */
using UnityEngine;

public class MainMenuController : SYTARABehaviour
{
    [SerializeField]
    WorldPause worldPause;
    public Canvas mainUICanvas;
    public TreeMapManager treeMapManager;
	float autoTimer;//자동으로 이벤트 팝업 닫기 
	float autoWaitingTime = 2f;//자동으로 이벤트 팝업 닫기 
    void Awake()
    {
        treeMapManager.mainUICanvas = mainUICanvas;
        treeMapManager.init();
        treeMapManager.checkBGVisible();
        Input.multiTouchEnabled = false;
        SoundManager.it.StopBGM();
        SoundManager.it.TreeMapBGM();
        MainEventController.Instance.treeMapManager = treeMapManager;
        InitWorldPause();
        StartCoroutine(MainEventController.Instance.StartMainEventQueue());
    }
       
    void InitWorldPause()
    {
        worldPause.init(this);
    }
	
	//아이폰에서 패키지 아이콘 보일지 여부
	public void CheckIOSAllPackage()
	{
        // Reads the ios_check system value as toggle:version. A value of 1:2.0.0 gives toggle 1
        // and version 2.0.0, and the package button then appears when
        // CompareVersionLessThan(client version, 2.0.0) returns false. Any other toggle, a missing
        // version part or an empty string leaves the button as it is, and this method never hides
        // it.
        string ios_check = Statics.Instance.systems["ios_check"].value.ToString();
        
        string[] ios_check_values = ios_check.Split(':');
        int iosCheckCount = ios_check_values.Length;
        if(iosCheckCount > 0)
        {
            string ios_check_toggle = ios_check_values[0];
            if(ios_check_toggle == "1")
            {
                if(iosCheckCount > 1)
                {
                    string ios_check_version = ios_check_values[1];

                    string clientVersion = Config.CLIENT_VERSION.ToString();

                    if (ios_check_version != string.Empty && clientVersion != string.Empty)
                    {
                        if(SYTARACommon.CompareVersionLessThan(clientVersion, ios_check_version) == false)
                        {
                            worldPause.btnPackage.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
	}

	void CheckEventIcon()
	{

	}
}
