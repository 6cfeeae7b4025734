/*
 * Loading popup that resets its background scale to one when initialized.
 */
using UnityEngine;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupLoading")]
public class PopupLoading : BasePopup
{
    protected override void Initialize()
    {
        if (_bg != null)
        {
            _bg.transform.localScale = Vector3.one;
        }
    }
}
