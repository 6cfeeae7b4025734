/*
 * Sets up the invite tab when it starts. Guests see the login-needed panel, whose button calls
 * ReLineLogin. Logged-in users get the no-friends text and have the login panel hidden. One image
 * in imgLines is then shown by user language: "ja" uses index 1, "zh-Hant" uses index 2, and an
 * empty or any other language uses index 0.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using AldeLia;

public class InviteView : UIBehaviour
{
    [SerializeField]
    private GameObject[] imgLines;

    public InviteRewardController rewardController;
    public InviteFriendListController friendList;

    List<ServerStatic.InviteReward> _rewards;

    public GameObject loginNeeded;
    public Text txtLoginNeeded;
    public Button btnLogin;

    public GameObject noFriends;
    public Text txtNoFriends;

    public Text txtNumCurrentDesc;

    void Start()
    {
        if(Sns.Instance.isGuest)
        {
            // For logged-in users the active state of noFriends is not touched here; only its text
            // is set.
            noFriends.SetActive(false);
            loginNeeded.SetActive(true);

            txtLoginNeeded.text = ELocale.DESC_LINE_LOGIN_NEEDED.ToString().Locale();

            btnLogin.onClick.AddListener(PopupMessageBox.ReLineLogin);
        }
        else
        {
            txtNoFriends.text = ELocale.DESC_NO_FRIENDS.ToString().Locale();

            loginNeeded.SetActive(false);
        }

        // Every image is hidden first, so only the one picked below stays visible.
        for (int i = 0; i < imgLines.Length; i++)
            imgLines[i].gameObject.SetActive(false);

        if (PopupLanguage.GetUserLanguage().IsNullOrEmpty())
        {
            imgLines[0].gameObject.SetActive(true);
        }
        else
        {
            switch (PopupLanguage.GetUserLanguage())
            {
                case "ja":
                    imgLines[1].gameObject.SetActive(true);
                    break;
                case "zh-Hant":
                    imgLines[2].gameObject.SetActive(true);
                    break;
                default:
                    imgLines[0].gameObject.SetActive(true);
                    break;
            }
        }
    }        
}
