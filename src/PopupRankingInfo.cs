/*
 * Shows a detail card for one stage ranking entry: thumbnail, shortened name, score and a rank
 * medal or number. PrevOpen expects the entry under the "data" key and finds its position by
 * matching user_id in the ranking list for the selected stage. The name and picture come from the
 * player's own data when the entry is the player, or else from the friend map; any other entry
 * keeps an empty name. The image load callbacks write the URL used, or null, back into the entry's
 * imageName.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupRankingInfo")]
public class PopupRankingInfo : BasePopup
{
    /// <summary>
    /// Names longer than this are cut to this many characters plus two dots.
    /// </summary>
    private const int NICKNAME_MAX_LENGTH = 7;

    [SerializeField] private Button btnClose;
    [SerializeField] private UrlImage thumbnail;
    [SerializeField] private GameObject imgRank1;
    [SerializeField] private GameObject imgRank2;
    [SerializeField] private GameObject imgRank3;
    [SerializeField] private GameObject imgRankBG;
    [SerializeField] private Text txtName;
    [SerializeField] private Text txtScore;
    [SerializeField] private Text txtRank;
    [SerializeField] private Text txtTitle;

    private ServerData.FriendScore _data;

    #region Init
    protected override void Initialize()
    {
        // Every rank visual starts hidden, and PrevOpen turns on the one that fits the entry's
        // position.
        this.imgRank1.gameObject.SetActive(false);
        this.imgRank2.gameObject.SetActive(false);
        this.imgRank3.gameObject.SetActive(false);
        this.imgRankBG.gameObject.SetActive(false);
        this.txtRank.gameObject.SetActive(false);

        this.btnClose.onClick.AddListener(this.OnClose);

        this.Localize();
    }

    private void Localize()
    {
        this.txtTitle.text = AppExtensionMethod.Locale(ELocale.TTL_RANKING.ToString());
    }
    #endregion

    #region Events

    private void OnClose()
    {
        this.Exit(true);
    }
    #endregion

    #region UI

    protected override void PrevOpen()
    {
        base.PrevOpen();

        // Without an entry, the popup opens with only the title and the close button set.
        if (!_param.ContainsKey("data"))
        {
            return;
        }

        this._data = (ServerData.FriendScore)this._param["data"];

        // 랭크에 따른 표현 조정
        var datas = StageRankingManager.it.GetRankingDataWithDummyAtStage(GameState.selectStage, GameState.isEventStage);

        // Stays -1 when the user is not in the list, and then no rank visual is shown.
        var myRank = -1;
        for (int i = 0; i < datas.Count; i++)
        {
            if (this._data.user_id == datas[i].user_id)
            {
                myRank = i;
                break;
            }
        }

        // Zero-based positions 0 to 2 use medal images; position 3 and beyond shows a number on a
        // background, e.g. position 4 displays 5.
        if (myRank >= 0 && myRank < 3)
        {
            this.txtRank.gameObject.SetActive(false);
            this.imgRankBG.gameObject.SetActive(false);

            switch (myRank)
            {
                case 0:
                    this.imgRank1.gameObject.SetActive(true);
                    break;
                case 1:
                    this.imgRank2.gameObject.SetActive(true);
                    break;
                case 2:
                    this.imgRank3.gameObject.SetActive(true);
                    break;
            }
        }
        else if (myRank != -1)
        {
            this.txtRank.gameObject.SetActive(true);
            this.imgRankBG.gameObject.SetActive(true);

            this.txtRank.text = (myRank + 1).ToString();
        }

        // 유저 정보 세팅
        var userName = string.Empty;
        // The entry is the current player's when its user_id equals the logged-in account id.
        if (this._data.user_id == ServerModel.Instance.line_user_info.id)
        {
            // 플레이어인 경우 유저정보 표시
            userName = GameUserData.it.MyName();
            if (!GameUserData.it.GetProfileUrl().IsNullOrEmpty())
            {
                // The thumbnail is hidden during the load and shown again only on success; on
                // failure it stays hidden and gets the default sprite.
                this.thumbnail.gameObject.SetActive(false);
                this.thumbnail.SetImage(GameUserData.it.GetProfileUrl(), (bool isSuccess) => {
                    if (this.thumbnail == null)
                    {
                        return;
                    }
                    this.thumbnail.gameObject.SetActive(isSuccess);
                    if (isSuccess)
                    {
                        this._data.imageName = GameUserData.it.GetProfileUrl();
                    }
                    else
                    {
                        // Clearing imageName records that the default picture is used for this
                        // entry.
                        this.thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
                        this._data.imageName = null;
                    }
                });
            }
            else
            {
                this.thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
                this._data.imageName = null;
            }
        }
        else if (ServerModel.Instance.friend_set_by_user_id.ContainsKey(this._data.user_id))
        {
            // 라인 친구인 경우 라인 친구 정보 표시
            var friendData = ServerModel.Instance.friend_set_by_user_id[this._data.user_id];
            userName = friendData.GetUserName();

            if (!friendData.GetProfileUrl().IsNullOrEmpty())
            {
                if (this.thumbnail == null)
                {
                    return;
                }
                this.thumbnail.gameObject.SetActive(false);
                this.thumbnail.SetImage(friendData.GetProfileUrl(), (bool isSuccess) => {
                    this.thumbnail.gameObject.SetActive(isSuccess);
                    if (isSuccess)
                    {
                        this._data.imageName = friendData.GetProfileUrl();
                    }
                    else
                    {
                        this.thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
                        this._data.imageName = null;
                    }
                });
            }
            else
            {
                // A friend without a profile URL gets the default sprite, but unlike in the player
                // branch, imageName is left as it was.
                this.thumbnail._image.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "profile_image");
            }
        }

        // The score prints without group separators.
        this.txtScore.text = this._data.score.ToString();

        // E.g. a nine-character name keeps its first seven characters followed by "..".
        if (userName.Length > NICKNAME_MAX_LENGTH)
        {
            var shortStr = userName.Substring(0, NICKNAME_MAX_LENGTH) + "..";
            this.txtName.text = shortStr;
        }
        else
        {
            this.txtName.text = userName;
        }
    }
    #endregion
}
