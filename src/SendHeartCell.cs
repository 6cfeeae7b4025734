/*
 * Holds the references a heart-sending table cell uses: platform ID, selection check, thumbnails,
 * button and user name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SendHeartCell : SYTARATableViewCell
{
    public string platformId;
    public Image check;
    public Image thumbnailTmp;
    public UrlImage thumbnail;
    public Button button;
    public Text userName;

    public void Refresh() {
    }

    void Start()
    {
	}

    void OnSelect()
    {
    }

    public void Select()
    {
    }

    public void UnSelect()
    {
    }
}
