/*
 * Displays one row of a stage ranking: a rank badge or number, a user name and a thumbnail.
 * Refresh first releases the pooled profile image of the row the cell showed before. It then takes
 * the name and picture from the current user's data, a friend entry or a dummy entry. Last, it
 * falls back to a stranger name and shortens long names. Tapping the row opens a detail popup for
 * real users only.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankingCell : SYTARATableViewCell
{
	/// <summary>
	/// Marks dummy rows; it is compared as a string with user_id.
	/// </summary>
	public const int DUMMY_USER_ID = -99999;
	public const int DUMNMY_FRIEND_COUNT = 2;
	private const int NICKNAME_MAX_LENGTH = 7;

	public Text txtRank;
	public Text userName;
	public UrlImage thumbnail;
	public Image rank01;
	public Image rank02;
	public Image rank03;
	public Image myThumb;
	public Image dummyThumb1;
	public Image dummyThumb2;
	private ServerData.FriendScore _data;
	[SerializeField] private Button btnUserDetail;
	[SerializeField] public Image[] dummyThumbList;

	/// <summary>
	/// Locale key names, indexed by dummy_index and parsed into ELocale values.
	/// </summary>
	private string[] DUMMY_FRIEND_NICKNAME =  { "NAME_CHARACTER_PINKY", "NAME_CHARACTER_ANI"
	};

	protected override void Awake()
	{
		base.Awake();
		btnUserDetail.onClick.AddListener(OnClickUserDetail);
	}

	private void OnClickUserDetail()
	{
		// Dummy rows and cells with no data open no detail popup.
		if (_data == null || _data.user_id == DUMMY_USER_ID.ToString())
			return;
		PopupManager.it.Show(typeof(PopupRankingInfo), null, SYTARACommon.Hash("data", _data), PopupType.BasicPopup);
	}


	public void Reset()
	{
		rank01.gameObject.SetActive(false);
		rank02.gameObject.SetActive(false);
		rank03.gameObject.SetActive(false);
		txtRank.gameObject.SetActive(false);
		dummyThumb1.gameObject.SetActive(false);
		dummyThumb2.gameObject.SetActive(false);
	}

	private void ClearProfile(string inName)
	{
		// The name is the profile URL; it is handed to the loader's ReturnToPool, and the
		// displayed sprite object is destroyed.
		if (!string.IsNullOrEmpty(inName))
		{
			AldeLia.UrlImageLoader.it.ReturnToPool(inName);
			Object.Destroy(thumbnail._image.sprite);
		}
	}

	public void Refresh(ServerData.FriendScore inData, int idx)
	{
		Reset();
		// Runs only when the previous row was not a dummy and recorded a loaded image in
		// imageName.
		if (_data != null && (!string.IsNullOrEmpty(_data.imageName)))
		{
			if (_data.user_id != DUMMY_USER_ID.ToString())
			{
				if (_data.user_id == ServerModel.Instance.line_user_info.id && !string.IsNullOrEmpty(GameUserData.it.GetProfileUrl()))
				{
					ClearProfile(GameUserData.it.GetProfileUrl());
				}
				else if (ServerModel.Instance.friend_set_by_user_id.ContainsKey(_data.user_id))
				{
					ServerData.LineFriend friendData = ServerModel.Instance.friend_set_by_user_id[_data.user_id];
					string name = friendData.GetProfileUrl();
					if (!string.IsNullOrEmpty(name))
					{
						ClearProfile(name);
					}
				}
			}
		}
		if (inData == null)
		{
			return;
		}
		_data = inData;
		// Indices 0 to 2 get a badge instead of a number; idx 4 shows the text 5.
		if (idx < 3)
		{
			txtRank.gameObject.SetActive(false);
			switch (idx)
			{
				case 0:
					rank01.gameObject.SetActive(true);
					break;
				case 1:
					rank02.gameObject.SetActive(true);
					break;
				case 2:
					rank03.gameObject.SetActive(true);
					break;
			}
		}
		else
		{
			txtRank.gameObject.SetActive(true);
		}
		thumbnail.gameObject.SetActive(true);
		txtRank.text = (idx + 1).ToString();
		string tName = string.Empty;
		if (inData.user_id == ServerModel.Instance.line_user_info.id)
		{
			tName = GameUserData.it.MyName();
			if (!string.IsNullOrEmpty(GameUserData.it.GetProfileUrl()))
			{
				// The thumbnail stays hidden until the load callback reports success.
				thumbnail.gameObject.SetActive(false);
				thumbnail.SetImage(GameUserData.it.GetProfileUrl(), delegate (bool isSuccess)
				{
					// The callback can run after the cell has been destroyed or refreshed with another row.
					if (thumbnail == null || _data != inData)
						return;
					thumbnail.gameObject.SetActive(isSuccess);
					if (isSuccess)
					{
						// Recording the URL lets the next Refresh release this image.
						_data.imageName = GameUserData.it.GetProfileUrl();
					}
					else
					{
						thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
						_data.imageName = null;
					}
				});
			}
			else
			{
				thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
				_data.imageName = null;
			}
		}
		else if (ServerModel.Instance.friend_set_by_user_id.ContainsKey(inData.user_id))
		{
			// For friends, the name and picture come from the friend set keyed by user_id.
			ServerData.LineFriend friendData = ServerModel.Instance.friend_set_by_user_id[inData.user_id];
			tName = friendData.GetUserName();
			if (!string.IsNullOrEmpty(friendData.GetProfileUrl()))
			{
				thumbnail.gameObject.SetActive(false);
				thumbnail.SetImage(friendData.GetProfileUrl(), delegate (bool isSuccess)
				{
					if (thumbnail == null || _data != inData)
						return;
					thumbnail.gameObject.SetActive(isSuccess);
					if (isSuccess)
					{
						_data.imageName = friendData.GetProfileUrl();
					}
					else
					{
						thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
						_data.imageName = null;
					}
				});
			}
			else
			{
				thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
			}
		}

		else if (inData.dummy_index > -1)
		{
			if (inData.user_id == DUMMY_USER_ID.ToString())
			{
				// dummy
				// 닉네임
				tName = System.Enum.Parse(typeof(ELocale), DUMMY_FRIEND_NICKNAME[inData.dummy_index]).ToString().Locale();

				// A dummy with its own thumbnail object shows it; otherwise it gets the default
				// profile picture.
				if (inData.dummy_index < dummyThumbList.Length)
				{
					dummyThumbList[inData.dummy_index].gameObject.SetActive(true);
				}
				else
				{
					// 더미 썸네일
					thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
					_data.imageName = null;
				}
			}
		}

		// tName starts empty, so this fallback applies only when MyName or GetUserName returned
		// null.
		if (tName == null)
		{
			tName = ELocale.MSG_STRANGER.ToString().Locale();
			_data.imageName = null;
		}

		// Names over 7 characters are cut to 7 and followed by two dots, e.g. a 10-character name
		// shows its first 7 characters and then ..
		if (tName.Length > NICKNAME_MAX_LENGTH)
		{
			var newName = tName.Substring(0, NICKNAME_MAX_LENGTH) + "..";
			userName.text = newName;
		}
		else
		{
			userName.text = tName;
		}
	}
}
