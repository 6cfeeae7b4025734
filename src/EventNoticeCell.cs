/*
 * Shows one notice in a table cell: Refresh releases the previous notice's image, loads the new
 * notice's small image, retries once with GetSmallImageLink(true) on failure, and shows the image
 * only after a load succeeds. Tapping the button opens PopupNotice with a one-item list holding
 * the current notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AldeLia;

public class EventNoticeCell : SYTARATableViewCell
{
    public UrlImage imageNoti;
    private ServerStatic.LineGameNotice _data = null;

    public Button btnGo;
    public void Refresh(ServerStatic.LineGameNotice inData)
    {
        // Before the cell switches notices, ClearProfile releases the pooled image and sprite
        // loaded for the previous notice.
        if(_data != null)
            ClearProfile(_data.LoadedSmallImageLink());
        
        _data = inData;

        // Stays hidden until a load callback reports success.
        imageNoti.gameObject.SetActive(false);

        imageNoti.SetImage(inData.GetSmallImageLink(),
        (isSuccess) => {     
            // Unity's overloaded == treats a destroyed image as null, so a callback that arrives
            // after the cell is gone does nothing.
            if (imageNoti != null)
            { 
                if(isSuccess)
                {
                    imageNoti.gameObject.SetActive(isSuccess);
                }
                else
                {
                    // This is the second attempt, and the image shows only if it succeeds.
                    imageNoti.SetImage(inData.GetSmallImageLink(true),
                    (isSuccessRe) => {     
                        if (imageNoti != null)
                        { 
                            imageNoti.gameObject.SetActive(isSuccessRe);
                        }
                    });
                }
            }
        });
    }

    private void ClearProfile(string inName)
    {
        //Free memory
        if (!string.IsNullOrEmpty(inName))
        {
            UrlImageLoader.it.ReturnToPool(inName);
            UnityEngine.Object.Destroy(imageNoti._image.sprite);
        }
    }

    void OnClick()
    {
        if (_data == null)
            return;
        List<ServerStatic.LineGameNotice> linkDataList = new List<ServerStatic.LineGameNotice>();

        linkDataList.Add(_data);

        Hashtable hash = SYTARACommon.Hash("noticeList", linkDataList);
        PopupManager.it.Show(typeof(PopupNotice), null, hash);
    }

    void Start()
    {
        // Alpha 0 leaves the button as an invisible hit area.
        btnGo.image.color = new Color(0, 0, 0, 0);
        btnGo.onClick.AddListener(OnClick);
    }
}
