/*
 * Draws one friend thumbnail on the tree map with heart-status icons; ProfileItem fills it through
 * init and positions it. init records the friend id and order, loads the profile image, and looks
 * up the friend data used by the heart icons and the profile popup. From Start until OnDestroy it
 * listens for the server model's line_friend_set event to refresh the hearts.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using ServerData;

public class ProfileItemCell : SYTARABehaviour
{
    public Button button;
    public Image thumbnailTmp;
    public UrlImage thumbnail;

    public Image[] hearts;

    bool open = false;
    /// <summary>
    /// 0 for the lead cell, 1 or 2 for the extra cells; it decides whether Show acts and whether a
    /// loaded thumbnail turns on by itself.
    /// </summary>
    public int sortOrder = 0;
    public string profileID = string.Empty;
    LineFriend _friendData;
	
    private void Start()
    {
        ServerModel.Instance.AddEventListener("line_friend_set", OnFriendDataUpdated);
    }

    public void init(string id, int order)
    {
        thumbnail.gameObject.SetActive(false);

        profileID = id;
        sortOrder = order;
        SetThumbnail(id);

        if (ServerModel.Instance.friend_set_by_user_id.ContainsKey(id))
        {
            _friendData = ServerModel.Instance.friend_set_by_user_id[id];
        }

        SetHeartSendImage();
        button.onClick.AddListener(Show);
    }

    private void OnDestroy()
    {
        ServerModel.Instance.RemoveEventListener("line_friend_set", OnFriendDataUpdated);
    }

    private void OnFriendDataUpdated(object sender, EventParameters args)
    {
        SetHeartSendImage();
    }

    /// <summary>
    /// With friend data exactly one of the first two hearts is on, hearts[0] when a heart can be
    /// sent and hearts[1] otherwise; without it all are off.
    /// </summary>
    public void SetHeartSendImage()
    {
        if (_friendData == null)
        {
            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].enabled = false;
            }
        }
        else
        {
            hearts[0].enabled = _friendData.CanSendHeartMessage();
            hearts[1].enabled = !_friendData.CanSendHeartMessage();
        }
    }

    void Show()
    {
        if( sortOrder != 0 )
            ShowProfilePopup();
    }

    public void Hide()
    {
        profileID = string.Empty;
        sortOrder = 0;
        _friendData = null;
    }

    public void ShowProfilePopup()
    {
        if (_friendData == null)
            return;

        Hashtable obj = SYTARACommon.Hash("friendData", _friendData, "profileItemCell", this);
        PopupManager.it.Show(typeof(PopupProfile), null, obj, PopupType.BasicPopup);
    }

    string _loadedIMGName;

    /// <summary>
    /// Returns the previously loaded image to the loader pool before loading the new one; on
    /// success only the lead cell (sortOrder 0) shows its thumbnail at once, while extra cells wait
    /// for ProfileItem.Show.
    /// </summary>
    public void SetThumbnail( string id )
    {
        if (!_loadedIMGName.IsNullOrEmpty())
        {
            UrlImageLoader.it.ReturnToPool(_loadedIMGName);
            _loadedIMGName = null;
        }
        
        LineFriend _friend = null;

        if (ServerModel.Instance.friend_set_by_user_id.ContainsKey(id))
        {
            _friend = ServerModel.Instance.friend_set_by_user_id[id];

			if (!_friend.GetProfileUrl().IsNullOrEmpty()) {
				thumbnail.SetImage (_friend.GetProfileUrl (), delegate(bool isSuccess) {

					// The callback may run after the cell is destroyed, so it stops when thumbnail
					// is gone.
					if (thumbnail == null)
						return;

					if (isSuccess == true) {
						_loadedIMGName = _friend.GetProfileUrl ();
						if (sortOrder == 0 && thumbnail != null)
							thumbnail.gameObject.SetActive (true);
					}
				});
			}
        }
    }
}
