/*
 * Shows the friend profile markers at one stage position on the tree map: a lead cell chosen by
 * the stage's place in its chapter, up to two more cells stacked under it, and a speech balloon
 * with the lead friend's word. init stores the managers and ObjectInfo, places the object and
 * calls SetProfile, which picks and fills the cells and sizes the balloon. Tapping the lead cell
 * runs Show, which either opens the profile popup or fans out the extra cells after collapsing any
 * other open item in the active manager's list. reset returns the object to an unused, hidden
 * state so it can be set up again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using ServerData;


public class ProfileItem : SYTARABehaviour
{
    /// <summary>
    /// Four lead-cell slots, one per layout type 0-3; SetProfile activates only the one that
    /// profileIdx picks.
    /// </summary>
    public ProfileItemCell[] items;
    /// <summary>
    /// Extra cells for the second and third friend ids; itemAdds[i - 1] holds ids[i], so at most
    /// two entries are filled.
    /// </summary>
    public ProfileItemCell[] itemAdds;

    [SerializeField]
    private GameObject balloonObject = null;
    [SerializeField]
    private Image balloonImg = null;
    [SerializeField]
    private Text mentText = null;

    int _stageNum = 0;
    public int stageNum
    {
        get
        {
            return _stageNum;
        }
        set
        {
            _stageNum = value;
        }
    }


    /// <summary>
    /// Maps a stage's position within its chapter to a layout type 0-3, which indexes items and the
    /// adjustPos tables; for example pattern 3 gives profileIdx[3] = 3, so items[3] at
    /// adjustPos[3].
    /// </summary>
    int[] profileIdx = { 0, 0, 0, 3, 3, 3, 3, 3, 2, 2, 2, 2, 2, 1, 1 };
    /// <summary>
    /// True while the extra cells are fanned out; Show expands on the first tap and opens the popup
    /// on the next, and HideComplete clears it.
    /// </summary>
    public bool open = false;

    /// <summary>
    /// Local positions of the lead cell per layout type; adjustPos2 and adjustPos3 place the second
    /// and third cells of the same type a little lower.
    /// </summary>
    Vector3[] adjustPos = { new Vector3(-75f, 0f, 0f), new Vector3(75f, 0f, 0f), new Vector3(-61.5f, -48.5f, 0f), new Vector3(61.5f, -48.5f, 0f) };
    Vector3[] adjustPos2 = { new Vector3(-80, -5f, 0f), new Vector3(80, -5f, 0f), new Vector3(-61.5f, -54.5f, 0f), new Vector3(63.5f, -54.5f, 0f) };
    Vector3[] adjustPos3 = { new Vector3(-80f, -10f, 0f), new Vector3(80f, -10f, 0f), new Vector3(-61.5f, -59.5f, 0f), new Vector3(63.5f, -59.5f, 0f) };

    public ObjectInfo objectInfo;

    ProfileItemCell target;
    /// <summary>
    /// Number of ids shown, capped at 3; Show and Hide branch on it, and 0 means there is nothing
    /// to show.
    /// </summary>
    int totalProfileCount = 0;

    Vector3 _position;
    public Vector3 position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }

    TreeMapManager treeMapManager;
    EventTreeMapManager eventTreeMapManager;

    /// <summary>
    /// Friend data for ids[0], read by SetBalloon and ShowBalloon; it stays null when that id is
    /// not in the server friend set, which keeps the balloon hidden.
    /// </summary>
    LineFriend _friendData;

    /// <summary>
    /// info.ids must be non-null; stageNum is set before SetProfile because the layout type is
    /// derived from it.
    /// </summary>
    public void init( ObjectInfo info, TreeMapManager manager, EventTreeMapManager eventManager )
    {
        treeMapManager = manager;
        eventTreeMapManager = eventManager;
        objectInfo = info;
        stageNum = info.stageNum;

        position = info.position;
        transform.localPosition = position;

        SetProfile( info.ids );
    }


    /// <summary>
    /// Fills the balloon text, widens the balloon image to the text's preferred width plus 45 of
    /// padding, and keeps it inside 0-640 in world x; the balloon is left inactive until
    /// ShowBalloon.
    /// </summary>
    private void SetBalloon(Vector2 pos)
    {
        if (_friendData == null)
        {
            balloonObject.SetActive(false);
            return;
        }

        mentText.text = _friendData.GetUserWord();

        balloonObject.SetActive(false);
        balloonObject.transform.position = new Vector3( pos.x, pos.y, -1);

        float textWidth = mentText.preferredWidth;
        float balloonWitdh = balloonImg.GetComponent<RectTransform>().sizeDelta.y;
        balloonImg.GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth + 45f, balloonWitdh);

        float myPos = balloonImg.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

        float pos_x = balloonImg.transform.position.x;

        // Example: pos_x 30 and width 200 give half-width 100, so the left edge is at -70 and the
        // image shifts right by 70.
        if (pos_x - myPos < 0)
        {
            float pos_del = Mathf.Abs(pos_x - myPos);

            balloonImg.transform.position = new Vector3(balloonImg.transform.position.x + pos_del, balloonImg.transform.position.y, -1);
        }


        // Same clamp on the right, using the original pos_x: pos_x 600 with half-width 100 reaches
        // 700, so the image shifts left by 60.
        if (pos_x + myPos > 640)
        {
            float pos_del = Mathf.Abs(640 - (myPos + pos_x));

            balloonImg.transform.position = new Vector3(balloonImg.transform.position.x - pos_del, balloonImg.transform.position.y, -1);
        }
    }

    #region Balloon Action

    Sequence balloonAction;

    /// <summary>
    /// Pops the balloon: scale 0 to 1 in 0.2 s, hold 2 s, shrink in 0.2 s, then deactivate; skipped
    /// when there is no friend word.
    /// </summary>
    public void ShowBalloon()
    {
        if (_friendData == null || _friendData.GetUserWord().IsNullOrEmpty())
            return;

        if (balloonAction != null)
        {
            // Killing with complete = true jumps the old sequence to its end, running its
            // OnComplete, before the new one starts.
            balloonAction.Kill(true);
            balloonAction = null;
        }

        balloonAction = DOTween.Sequence();

        balloonObject.SetActive(true);
        balloonObject.transform.localScale = Vector3.zero;

        balloonAction.Append( balloonObject.transform.DOScale(1f, 0.2f) );
        balloonAction.AppendInterval( 2f );
        balloonAction.Append( balloonObject.transform.DOScale(0f, 0.2f) ).OnComplete( delegate() {
            balloonObject.SetActive(false);
        });

        balloonAction.Play();
    }
    #endregion

    /// <summary>
    /// Restores the pooled state: ObjectInfo no longer shown, counters and references cleared,
    /// object renamed and moved to HIDE_POS, every cell hidden with its tweens and click listeners
    /// removed, and the balloon stopped.
    /// </summary>
    public void reset()
    {
        objectInfo.show = false;
        stageNum = 0;
        totalProfileCount = 0;

        target = null;
        open = false;
        _friendData = null;

        treeMapManager = null;
        eventTreeMapManager = null;

        name = "profile_not_use";
        transform.localPosition = GameState.HIDE_POS;
        balloonImg.transform.localPosition = Vector2.zero;

        for(int i = 0; i<items.Length; i++)
        {
            // Hide clears the cell's profileID, so Show and Hide skip it until init fills it
            // again.
            items[i].Hide();
            items[i].transform.DOKill();
            items[i].button.onClick.RemoveAllListeners();
            items[i].gameObject.SetActive(false);
        }
        for(int i = 0; i<itemAdds.Length; i++)
        {
            itemAdds[i].Hide();
            itemAdds[i].transform.DOKill();
            itemAdds[i].button.onClick.RemoveAllListeners();
            itemAdds[i].gameObject.SetActive(false);
        }
        balloonObject.SetActive(false);
        if (balloonAction != null)
        {
            balloonAction.Kill(true);
            balloonAction = null;
        }

    }

    /// <summary>
    /// Listeners are removed first so repeated calls don't stack handlers on the lead buttons.
    /// </summary>
    private void SetProfile(List<string> ids)
    {
        for(int i = 0; i<items.Length; i++)
        {
            items[i].button.onClick.RemoveAllListeners();
            items[i].gameObject.SetActive(false);
        }
        // Empty id list: all lead cells stay hidden and totalProfileCount is left as it was.
        if (ids.Count <= 0)
            return;

        // Stage numbers are 1-based, so stage 1 gives pattern 0, type profileIdx[0] = 0 and lead
        // cell items[0] at (-75, 0).
        int pattern = (stageNum - 1) % TreeMapManager.CHAPTER_STAGE_COUNT;

        int type = profileIdx[pattern];

        target = null;

        switch (type)
        {
            case 0: target = items[0]; break;
            case 1: target = items[1]; break;
            case 2: target = items[2]; break;
            case 3: target = items[3]; break;
        }
        if (target == null)
            return;

        target.gameObject.SetActive(true);

        target.transform.localPosition = adjustPos[type];
        target.init(ids[0], 0);
        if (ServerModel.Instance.friend_set_by_user_id.ContainsKey(ids[0]))
        {
            _friendData = ServerModel.Instance.friend_set_by_user_id[ids[0]];
        }

        // The balloon is anchored 50 units above the lead cell in world space.
        Vector2 showPos = new Vector2(target.transform.position.x, target.transform.position.y + 50f);
        SetBalloon(showPos);

        // The lead cell's own Show does nothing for sortOrder 0, so this listener is what makes a
        // tap on it act.
        target.button.onClick.AddListener(Show);

        int addCount = ids.Count;

        // Example: five ids give addCount 3; ids[1] goes to itemAdds[0] at adjustPos2[type],
        // ids[2] to itemAdds[1] at adjustPos3[type], and the rest are not shown.
        if (ids.Count > 3)
            addCount = 3;

        totalProfileCount = addCount;

        if (addCount > 1)
        {
            for (int i = 1; i < addCount; i++)
            {
                itemAdds[i - 1].gameObject.SetActive(true);
                itemAdds[i - 1].init(ids[i], i);
                Vector3 height = i == 1 ? adjustPos2[type] : adjustPos3[type];
                itemAdds[i - 1].transform.localPosition = height;
            }
        }
    }


    public void Show()
    {
        if (totalProfileCount <= 0)
            return;
        

        // With one friend there is nothing to fan out, so the tap opens the profile popup
        // directly.
        if( totalProfileCount == 1 )
        {
            target.ShowProfilePopup();
        }
        else
        {
            if (!open)
            {
                // Open items in the manager for the current mode are collapsed first, so only this
                // one stays expanded.
                if (GameState.isEventStage)
                {
                    for(int i = 0; i < eventTreeMapManager.showprofileItemList.Count;i++)
                    {
                        if( eventTreeMapManager.showprofileItemList[i].open == true)
                        {
                            eventTreeMapManager.showprofileItemList[i].Hide();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < treeMapManager.showprofileItemList.Count; i++)
                    {
                        if (treeMapManager.showprofileItemList[i].open == true)
                        {
                            treeMapManager.showprofileItemList[i].Hide();
                        }
                    }
                }

                open = true;

                float posY = target.transform.localPosition.y;

                for (int i = 0; i < itemAdds.Length; i++)
                {
                    // Cells cleared by Hide or never filled have an empty profileID and are
                    // skipped.
                    if (itemAdds[i].profileID != string.Empty)
                    {
                        int sortOrder = itemAdds[i].sortOrder;
                        itemAdds[i].transform.DOKill();
                        itemAdds[i].thumbnail.gameObject.SetActive(true);
                        // Fans cells down from the lead cell's y over 0.2 s: sortOrder 1 to posY -
                        // 60, sortOrder 2 to posY - 120.
                        itemAdds[i].transform.DOLocalMoveY(posY - (sortOrder * 60), 0.2f, false);
                    }
                }
            }
            else
            {
                target.ShowProfilePopup();
            }
        }
    }

    /// <summary>
    /// Collapses the extra cells to just under the lead cell (posY - 5, posY - 10) and hides their
    /// thumbnails as each move completes.
    /// </summary>
    public void Hide()
    {
        // Single-profile items never expand, so there is nothing to collapse.
        if (totalProfileCount == 1)
            return;

        float posY = target.transform.localPosition.y;

        for (int i = 0; i < itemAdds.Length; i++)
        {
            if(itemAdds[i].profileID != string.Empty)
            {
                int sortOrder = itemAdds[i].sortOrder;
                
                itemAdds[i].transform.DOKill();
                itemAdds[i].transform.DOLocalMoveY(posY - (sortOrder * 5), 0.2f, false).OnComplete(delegate () {
                    HideComplete();
                });
            }
        }
    }

    /// <summary>
    /// Runs when each moved cell finishes; it hides every extra thumbnail and clears open so the
    /// next tap expands again.
    /// </summary>
    public void HideComplete()
    {
        open = false;

        for (int i = 0; i < itemAdds.Length; i++)
        {
            itemAdds[i].thumbnail.gameObject.SetActive(false);
        }

    }
}
