/*
 * Pages through a fixed set of character panels, showing one at a time with its localized name and
 * two description lines. The starting panel comes from the optional "img_name" open parameter. The
 * left and right buttons step the index with wrap-around. Every step hides all panels before
 * SetCharacter activates the chosen one and fills the texts.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupCharacterInfo")]
public class PopupCharacterInfo : BasePopup
{
    [SerializeField] private Button btnExit;                    // 나가기.

    [SerializeField] private Button btnLeft;                    // 좌.
    [SerializeField] private Button btnRight;                   // 우.

    [SerializeField] private Text titleText;
    [SerializeField] private Text nameText;

    [SerializeField] private Text descText1;
    [SerializeField] private Text descText2;

    [SerializeField] private GameObject[] characters;

    /// <summary>
    /// Index into characters of the panel on show; OnNext's wrap-around keeps it in 0 to
    /// characters.Length - 1.
    /// </summary>
    public int selectIndex = 0;

    protected override void Initialize()
	{
		btnExit.onClick.AddListener(() => OnQuit());					// 나가기.

		btnLeft.onClick.AddListener(() => OnNext(true));				// 좌측으로 이동.
		btnRight.onClick.AddListener(() => OnNext(false));				// 우측으로 이동.

        Localize();
	}

    private void Localize()
    {
        titleText.text = ELocale.TTL_CHARACTER_STORAGE.ToString ().Locale ();
    }

	protected override void PrevOpen ()
	{
		base.PrevOpen ();

        for(int i = 0; i < characters.Length; i++)
        {
            characters[i].SetActive(false);
        }

        selectIndex = 0;

        // The checks run in order and later matches win, so "blue_ani_x" gives 3; a missing key,
        // or a name with none of the prefixes, leaves index 0.
        string imgName = string.Empty;
        if(_param.ContainsKey("img_name")) imgName = (string)_param ["img_name"];
        if (imgName.Contains("mongi_")) selectIndex = 0;
        if (imgName.Contains("ani_")) selectIndex = 1;
        if (imgName.Contains("pinky_")) selectIndex = 2;
        if (imgName.Contains("blue_")) selectIndex = 3;

        SetCharacter();
    }

    public void OnNext(bool reverse = false)
    {
        for(int i = 0; i < characters.Length; i++)
        {
            characters[i].SetActive(false);
        }

        // Forward wraps past the end to 0 and reverse wraps below 0 to the last slot; with 4
        // panels, forward from 3 gives 0 and reverse from 0 gives 3.
        if(!reverse)
        {
            selectIndex++;
            if (selectIndex >= characters.Length)
            {
                selectIndex = 0;
            }
        }
        else
        {
            selectIndex--;
            if (selectIndex < 0)
            {
                selectIndex = characters.Length - 1;
            }
        }

        SetCharacter();
    }

    private void SetCharacter()
    {
        characters[selectIndex].SetActive(true);

        // Only indices 0 to 3 set texts here; any other index activates its panel but keeps
        // whatever texts were set before.
        switch (selectIndex)
        {
            case 0:
                nameText.text = ELocale.NAME_CHARACTER_MONCHY.ToString().Locale();
                descText1.text = ELocale.MONCHY_INFO_1.ToString().Locale();
                descText2.text = ELocale.MONCHY_INFO_2.ToString().Locale();
                break;
            case 1:
                nameText.text = ELocale.NAME_CHARACTER_ANI.ToString().Locale();
                descText1.text = ELocale.ANI_INFO_1.ToString().Locale();
                descText2.text = ELocale.ANI_INFO_2.ToString().Locale();
                break;
            case 2:
                nameText.text = ELocale.NAME_CHARACTER_PINKY.ToString().Locale();
                descText1.text = ELocale.PINKY_INFO_1.ToString().Locale();
                descText2.text = ELocale.PINKY_INFO_2.ToString().Locale();
                break;
            case 3:
                nameText.text = ELocale.NAME_CHARACTER_BLUE.ToString().Locale();
                descText1.text = ELocale.BLUE_INFO_1.ToString().Locale();
                descText2.text = ELocale.BLUE_INFO_2.ToString().Locale();
                break;
        }
    }

    public void OnQuit()
	{
		Exit (true);
	}
}
