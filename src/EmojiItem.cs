/*
 * Shows one emoji as a grid cell and handles taps on it for either the main emoji popup or the mix
 * popup. Init hides everything, stores the data and the owning popup, then picks a state whose
 * number also selects the background: ComingSoon for missing data, Select or DeSelect for owned or
 * tutorial characters, None for unowned ones. In normal mode OnSelect makes this cell's data
 * EmojiManager's selected emoji, logs the change and refreshes the popup's info panel. In mix mode
 * it fills or clears one of the two mix slots and updates the mix cost and button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text;

public class EmojiItem : UIBehaviour
{
	/// <summary>
	/// Each value's number is the index into bgs of the background shown for it, so bgs must hold
	/// at least four images in this order.
	/// </summary>
	public enum State
	{
		ComingSoon = 0,
		None, 
        Select, 
        DeSelect
    }

    /// <summary>
    /// Set in Init from whichever popup argument is non-null; it decides which branch OnSelect
    /// takes.
    /// </summary>
    public enum Type {
        Normal = 0,
        Mix
    }

    public Button button;
	public Image[] bgs;
	public Image[] grades;
	public Image gaugeBG;
	public Image[] gauges;
	public Text gaugeText;
	public Image character;
	public Image question;
	public Image imgMax;
	public Text count;
	public GameObject equip;
	public Text equipText;
    private PopupEmoji _emojiPopup;
    private PopupEmojiMix _mixPopup;
    public EmojiData emojiData;
    public Type type;
    private int haveCount;
	public bool selected = false;
  
	public State state;

    protected override void Awake()
    {
        base.Awake();
        equipText.text = ((ELocale.DESC_EQUIP).ToString()).Locale();
    }

    public void Init(PopupEmoji emojiPopup, PopupEmojiMix mixPopup, EmojiData data, bool tutorial = false)
    {
        // Starting in ComingSoon means an empty cell shows bgs[0] and returns before any popup,
        // grade or listener is set.
        state = State.ComingSoon;

        for (int i = 0; i < bgs.Length; i++)
        {
            bgs[i].gameObject.SetActive(false);
        }
        equip.gameObject.SetActive(false);

        this.character.gameObject.SetActive(false);
        this.character.enabled = false;

        question.enabled = false;
        imgMax.enabled = false;

		count.gameObject.SetActive(false);
		gaugeText.gameObject.SetActive(false);

        this.haveCount = 0;

        emojiData = data;

        if (emojiData == null || emojiData.id == 0)
        {
            this.bgs[(int)state].gameObject.SetActive(true);
            return; 
        }

		if( emojiPopup != null)
        {
            this.type = Type.Normal;
            this._emojiPopup = emojiPopup;
        }

		// The mix check runs second, so if both popups are given the cell becomes Mix; if neither
		// is given, type keeps its previous value.
		if( mixPopup != null)
        {
            this.type = Type.Mix;
            this._mixPopup = mixPopup;
        }
        this.character.gameObject.SetActive(true);
        this.character.enabled = true;

        state = State.DeSelect;

        // Only normal cells mark themselves equipped when their id matches EmojiManager's current
        // selection.
        if (this.type == Type.Normal && EmojiManager.it.selectEmoji.id == emojiData.id)
        {
            state = State.Select;
            equip.gameObject.SetActive(true);
        }
        int gradeIndex = Mathf.Clamp(emojiData.grade - 1, 0, grades.Length - 1);

        for (int i = 0; i < grades.Length; i++)
        {
            grades[i].gameObject.SetActive(false);
        }
        grades[gradeIndex].gameObject.SetActive(true);

		gaugeBG.gameObject.SetActive(false);
		for (int i = 0; i < gauges.Length; i++)
		{
			gauges[i].gameObject.SetActive(false);
		}

        this.haveCount = emojiData.haveCount;
        // Tutorial cells look owned with a fixed count of x1 and no level gauges, whatever
        // haveCount holds.
        if (tutorial)
        {
            this.bgs[(int)state].gameObject.SetActive(true);
            character.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, "icon/" + emojiData.img_name + "_on");

            gaugeBG.gameObject.SetActive(true);
            count.gameObject.SetActive(true);
            count.text = string.Format("x{0}", 1);
        }
        else if(haveCount > 0)
        {
            this.bgs[(int)state].gameObject.SetActive(true);
            character.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, "icon/" + emojiData.img_name + "_on");

            gaugeBG.gameObject.SetActive(true);

            int level = Mathf.Clamp(emojiData.level, 0, EmojiManager.MAX_LEVEL);
            if (level > 0)
            {
                for (int i = 0; i < level; i++)
                {
                    gauges[i].gameObject.SetActive(true);
                }
            }

            this.count.gameObject.SetActive(true);

            // Mix cells show one copy fewer, then the count is clamped to MAX_DISPLAY_HAVE_COUNT.
            // E.g. with a limit of 99, owning 120 hides the text and shows imgMax instead, while a
            // mix cell owning 1 reads x0.
            int haveCount = type != Type.Mix ? this.haveCount : this.haveCount - 1;
            int count = Mathf.Clamp(haveCount, 0, EmojiManager.MAX_DISPLAY_HAVE_COUNT);
            var sb = new StringBuilder();
            sb.AppendFormat("x{0}", count);
            if (haveCount > EmojiManager.MAX_DISPLAY_HAVE_COUNT)
            {
                imgMax.enabled = true;
                this.count.gameObject.SetActive(false);
            }
            this.count.text = sb.ToString();
        }
        else
        {
            // Unowned cells get the _off sprite and a question mark; OnSelect ignores taps in
            // state None.
            state = State.None;
            this.bgs[(int)state].gameObject.SetActive(true);
            character.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, "icon/" + emojiData.img_name + "_off");
            question.enabled = true;
        }

        this.button.onClick.AddListener(() => { OnSelect(); });
	}
	
	/// <summary>
	/// Returns a selectable cell to DeSelect and hides its equip mark; ComingSoon and None cells
	/// are left untouched.
	/// </summary>
	public void UnSelect()
    {
        if (state == State.ComingSoon || state == State.None)
            return;

        for (int i = 0; i < bgs.Length; i++)
        {
            bgs[i].gameObject.SetActive(false);
        }

        state = State.DeSelect;
        this.bgs[(int)state].gameObject.SetActive(true);
		equip.gameObject.SetActive(false);
    }

    public void OnSelect(bool tutorial = false)
    {
        if (state == State.ComingSoon || state == State.None)
            return;

        // Outside the tutorial, a cell with no owned copies only logs and does nothing.
        if(!tutorial && emojiData.haveCount <= 0)
        {
            AldeLia.SYTARADebug.Log("보유하지 않은 캐릭터 ==== " + emojiData.id);
            return;
        }

        AldeLia.SYTARADebug.Log("아이템 선택!!!!");

        if (this.type == Type.Normal)
        {
            // The popup clears the previous selection first, so only this cell ends up showing
            // Select and the equip mark.
            this._emojiPopup.UnSelectEmojiItem();

            for (int i = 0; i < this.bgs.Length; i++)
            {
                this.bgs[i].gameObject.SetActive(false);
            }

            state = State.Select;
            this.bgs[(int)state].gameObject.SetActive(true);
            equip.gameObject.SetActive(true);

            // The old selection is kept to detect a change. When the id differs, the old emoji
            // (only if its id is positive) and the new one are fetched again from EmojiManager and
            // logged together; picking the same emoji again logs nothing.
            EmojiData preEmoji = EmojiManager.it.selectEmoji;
            EmojiManager.it.selectEmoji = this.emojiData;

            if (preEmoji.id != emojiData.id) {
                EmojiData emoji;
                System.Collections.Generic.List<EmojiData> updateList = new System.Collections.Generic.List<EmojiData>();
                if (preEmoji.id > 0) {
                    emoji = EmojiManager.it.GetEmoji (preEmoji.id);
                    if (emoji != null) {
                        updateList.Add (emoji);
                    }
                }
                emoji = EmojiManager.it.GetEmoji (emojiData.id);
                if (emoji != null) {
                    updateList.Add (emoji);
                }

                if (updateList.Count > 0) {
                    GameUserData.it.UpdateCharacterInfoLog (updateList);
                }
            }

            // The info panel is refilled from the manager's selection, which is now this cell's
            // data.
            this._emojiPopup.emojiInfo.SetInfo(EmojiManager.it.selectEmoji, _emojiPopup);
        }
        else if (this.type == Type.Mix)
        {
            // Tapping an already selected mix cell removes it from every slot holding this same
            // EmojiData, then resets the cost to 0 and gives the mix button its disabled caption
            // and sprite.
            if(state == State.Select)
            {
                for (int i = 0; i < this._mixPopup.emojiMixInfo.items.Count; i++)
                {
                    if(this._mixPopup.emojiMixInfo.items[i].emojiItem != null && this.emojiData == this._mixPopup.emojiMixInfo.items[i].emojiItem.emojiData)
                    {
                        this._mixPopup.emojiMixInfo.SetData(i, null);
                        this._mixPopup.emojiMixInfo.selected[i] = false;

                        this.UnSelect();

                        this._mixPopup.SetMixCost(0);
                        this._mixPopup.btnMixText.gameObject.SetActive(false);
                        this._mixPopup.btnMixDisableText.gameObject.SetActive(true);
                        this._mixPopup.btnMix.GetComponent<Image>().sprite = this._mixPopup.btnCharacterUnSelectImage;
                    }
                }
            }
            else
            {
                // Once both slots are full, further picks are ignored until one is cleared.
                if (this._mixPopup.emojiMixInfo.selected[0] && this._mixPopup.emojiMixInfo.selected[1])
                    return;

                // The cell takes the first empty slot, so slot 0 fills before slot 1, and the loop
                // stops after one placement.
                for (int i = 0; i < this._mixPopup.emojiMixInfo.items.Count; i++)
                {
                    if(!this._mixPopup.emojiMixInfo.selected[i])
                    {
                        for (int k = 0; k < bgs.Length; k++)
                        {
                            bgs[k].gameObject.SetActive(false);
                        }

                        state = State.Select;
                        this.bgs[(int)state].gameObject.SetActive(true);

                        this._mixPopup.emojiMixInfo.SetData(i, this);
                        this._mixPopup.emojiMixInfo.selected[i] = true;
                        break;
                    }
                }

                // With both slots filled, the cost from CheckMixReward is shown and the mix button
                // switches to its enabled caption and sprite.
                if (this._mixPopup.emojiMixInfo.selected[0] && this._mixPopup.emojiMixInfo.selected[1])
                {
                    int cost = this._mixPopup.CheckMixReward();
                    this._mixPopup.SetMixCost(cost);
                    this._mixPopup.btnMixText.gameObject.SetActive(true);
                    this._mixPopup.btnMixDisableText.gameObject.SetActive(false);
                    this._mixPopup.btnMix.GetComponent<Image>().sprite = this._mixPopup.btnCharacterSelectImage;
                }
            }
        }
    }
}
