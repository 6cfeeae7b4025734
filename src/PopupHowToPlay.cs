/*
 * Shows the game rules as an 11-page slideshow. currentStep is 1-based and is clamped to 1..11 by
 * the Prev and Next handlers. Each page builds the enum names TTL_GAME_RULE{n} and
 * DESC_GAME_RULE{n} to find its title and text, and falls back to the LOCAL_TITLE table when a
 * name is not in ELocale. It also loads the picture img_how{n} from Resources. Initialize wires up
 * the buttons, and PrevOpen draws the current page before the popup appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Schema;

[Popup(prefab_path= "Common_Asset/Prefab/Popup/PopupHowToPlay")]
public class PopupHowToPlay : BasePopup
{
    // 전체 페이지의 수
    const int TOTAL_PAGE_COUNT = 11;

    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnNext;
    [SerializeField]
    private Button btnPrev;
    [SerializeField]
    private Image imgHowto;

    [SerializeField]
    private Text txtStep;
    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtDescTitle;

    private int currentStep = 1;

    /// <summary>
    /// Holds one fallback title key per page, indexed by step minus 1. For example, if ELocale has
    /// no TTL_GAME_RULE2, step 2 uses entry 1, which is TTL_GAME_RULE1.
    /// </summary>
    string[] LOCAL_TITLE =
    {
        "TTL_GAME_RULE1",
        "TTL_GAME_RULE1",
        "TTL_GAME_RULE3",
        "TTL_GAME_RULE4",
        "TTL_GAME_RULE5",
        "TTL_GAME_RULE5",
        "TTL_GAME_RULE5",
        "TTL_GAME_RULE5",
        "TTL_GAME_RULE9",
        "TTL_GAME_RULE9",
        "TTL_GAME_RULE9",
    };

	protected override void Initialize()
    {
        base.Initialize();
        Localize();

        btnPrev.onClick.AddListener(OnSelectPrev);
        btnNext.onClick.AddListener(OnSelectNext);
        btnClose.onClick.AddListener(OnSelectClose);
    }

    private void OnSelectPrev()
    {
        // Clamps at the first page, so pressing Prev on page 1 redraws page 1.
        currentStep -= 1;

        if (currentStep <= 0)
        {
            currentStep = 1;
        }

        ShowCurrentDesc();
    }

    private void OnSelectNext()
    {
        currentStep += 1;

        // Clamps at the last page, so from step 11 the increment to 12 is pulled back to 11.
        if (currentStep >= TOTAL_PAGE_COUNT)
        {
            currentStep = TOTAL_PAGE_COUNT;
        }

        ShowCurrentDesc();
    }

    private void Localize()
    {
        txtTitle.text = ELocale.DESC_OPTION_GAMERULE.ToString().Locale();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        ShowCurrentDesc();
    }

    private void ShowCurrentDesc()
    {
        if(System.Enum.IsDefined(typeof(ELocale), string.Format("TTL_GAME_RULE{0}", currentStep)))
        {
            ELocale locale = (ELocale)System.Enum.Parse(typeof(ELocale), string.Format("TTL_GAME_RULE{0}", currentStep));
            txtDescTitle.text = locale.ToString().Locale();
        }
        else
        {
            // The range check keeps the array index valid whenever no enum name matches.
            if(currentStep >= 1 && currentStep <= LOCAL_TITLE.Length)
            {
                txtDescTitle.text = LOCAL_TITLE[currentStep - 1].Locale();
            }
        }

        if(System.Enum.IsDefined(typeof(ELocale), string.Format("DESC_GAME_RULE{0}", currentStep)))
        {
            ELocale locale = (ELocale)System.Enum.Parse(typeof(ELocale), string.Format("DESC_GAME_RULE{0}", currentStep));
            txtDesc.text = locale.ToString().Locale();
        }
        else
        {
            // This fallback writes the title text again, and txtDesc keeps whatever it showed
            // before.
            if(currentStep >= 1 && currentStep <= LOCAL_TITLE.Length)
            {
                txtDescTitle.text = LOCAL_TITLE[currentStep - 1].Locale();
            }
        }

        txtStep.text = string.Format("{0}/{1}", currentStep, TOTAL_PAGE_COUNT);

        string spritePath = string.Format("Common_Asset/Texture/Popup/PopupHowto/img_how{0}", currentStep);

        Sprite currentSprite = Resources.Load<Sprite>(spritePath);

        // When no sprite exists for the step, the previous page's picture stays on screen.
        // SetNativeSize resizes the image to each picture.
        if (currentSprite != null)
        {
            imgHowto.sprite = currentSprite;
            imgHowto.SetNativeSize();
        }
    }

    private void OnSelectClose()
    {
       Exit();
    }
}
