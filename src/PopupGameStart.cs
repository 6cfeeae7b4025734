/*
 * Drives the popup shown before a stage starts. It fills in the stage number, stars, mission and
 * character, and lets the player pick up to two passive boost items. On start it spends a heart,
 * then buys or uses the picked items before loading the game scene. Initialize builds the passive
 * item packages (sale packages from a live event, else default ids) and binds the four item
 * buttons to them, and PrevOpen reads the stage from the popup parameters. OnSelectPassiveItem
 * keeps three records of each pick in step: selectPassiveItemButtons, the GameState passive set,
 * and the coin goalCount of the top resource bar, which IsEnoughCoin reads as the spendable
 * balance. Start runs OnStartGame, RunGame, OnDecHeart, ShowHeartAni, CheckPassiveItem, then
 * PurchasePackage and UsePackage, each started from the previous step's callback and ending in
 * StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using SimpleJSON;
using AldeLia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 게임 선택시 뜨는 팝업
/// </summary>
[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupGameStart")]
public class PopupGameStart : BasePopup {
    public enum SALE_ID {
        easymode1_sale,
        scorehunter1_sale,
        goldrush1_sale,
        add3_1_sale,
        sdf
    }

    /// <summary>
    /// Member names double as the default line item ids. GetDefaultPassiveItemId and the fallback
    /// in SetPassiveItemPackage both use ToString(), so renaming a member changes the id looked up
    /// in the shop data. The fallback adds them in declaration order.
    /// </summary>
    public enum ITEM_ID {
        easymode1,
        scorehunter1,
        goldrush1,
        add3_1
    }

    /// <summary>
    /// Parameterless callback type used by ShowUseFailPopup to run the follow-up step once the
    /// failure alert is dismissed.
    /// </summary>
    delegate void OnComplete();

    /// <summary>
    /// Upper limit of simultaneous passive picks. OnSelectPassiveItem evicts a pick once the list
    /// reaches it, and CheckDisablePassiveButtons disables unpicked buttons at it.
    /// </summary>
    const int MAX_SELECT_PASSIVE_COUNT = 2;
    const int passiveItemType = 4;

    [SerializeField] private Button          btnClose;
    [SerializeField] private Button          btnStart;
    [SerializeField] private Button          btnRoulette;
    [SerializeField] private Button          btnReward;
    [SerializeField] private Button          btnEmoji;
    [SerializeField] private PassiveItemButton btnItemGoldRush;
    [SerializeField] private PassiveItemButton btnItemScoreHunter;
    [SerializeField] private PassiveItemButton btnItemEasyMode;
    [SerializeField] private PassiveItemButton btnItemAddTurn;

    [SerializeField] private Text txtReward;
    [SerializeField] private Text txtSelectPassive;
    [SerializeField] private Text txtPassiveItemDesc;
    [SerializeField] private Text txtPassiveItemName;
    [SerializeField] private Text txtStage;
    [SerializeField] private Text txtStartGame;
    [SerializeField] private Text txtMission;

    [SerializeField] private GameObject imgRoulette;
    [SerializeField] private GameObject imgMissionBG;
    [SerializeField] private GameObject imgMission0;
    [SerializeField] private GameObject imgMission1;
    [SerializeField] private GameObject imgMission2;
    [SerializeField] private GameObject imgMission3;
    [SerializeField] private GameObject imgMission4;
    [SerializeField] private RankingView rankingView;
    [SerializeField] private GameObject imgEN;
    [SerializeField] private GameObject imgJP;
    [SerializeField] private GameObject imgCH;
    [SerializeField] private GameObject imgTHAI;

    [SerializeField] private GameObject[] stars;
    [SerializeField] private Image selectCharacterImage;
    [SerializeField] private Text txtMyCharacter;
    [SerializeField] private Sprite btnCharacterUnSelectImage;
    

    /// <summary>
    /// Currently picked buttons in pick order, at most MAX_SELECT_PASSIVE_COUNT long. When the list
    /// is full, OnSelectPassiveItem replaces the entry at index 1, so the first pick stays while
    /// the second keeps being swapped.
    /// </summary>
    private List<PassiveItemButton> selectPassiveItemButtons = new List<PassiveItemButton>();
    /// <summary>
    /// All four item buttons, added by Initialize only when the package check passes.
    /// CheckDisablePassiveButtons walks this list, so it enables nothing if Initialize returned
    /// early.
    /// </summary>
    private List<PassiveItemButton> passiveItemButtons = new List<PassiveItemButton>();

    private int numStage;
    /// <summary>
    /// Filled in PrevOpen from the open parameters. Only one of stageData and eventStageData is
    /// fetched in Initialize, depending on GameState.isEventStage.
    /// </summary>
    private GameStageData gameStageData = null;
    private ServerStatic.StageData stageData = null;
    private ServerStatic.EventStageData eventStageData = null;

    /// <summary>
    /// Line item ids resolved by SetPassiveItemPackage, in the same order as the
    /// passiveItemPackages slots built from them.
    /// </summary>
    private List<string> itemIds = new List<string>();
    private ServerStatic.ItemPackage[] passiveItemPackages;
    /// <summary>
    /// Fixed order of the four passive subtypes. It sets the order of default ids added during a
    /// sale, and its length of 4 is both the minimum id count before the ITEM_ID fallback and the
    /// maximum package count Initialize accepts.
    /// </summary>
    private ShopItemInfo.ItemSubType[] itemSubTypes = { ShopItemInfo.ItemSubType.GoldRush, ShopItemInfo.ItemSubType.ScoreHunter,
                                                        ShopItemInfo.ItemSubType.EasyMode, ShopItemInfo.ItemSubType.AddTurn };
    /// <summary>
    /// Set only by OnClose. PrevClose reads it to restore GameState.selectStage when the popup
    /// closes outside the Game scene.
    /// </summary>
    private bool closeByExitButton = false;
    /// <summary>
    /// Gate for RunGame, which waits frame by frame until this turns true. It starts false here and
    /// flips when the device and token validation callback returns.
    /// </summary>
    private bool _isValidUserToken;

    protected override void Initialize () {
        _isValidUserToken = false;
        // The callback sets the flag without reading isSuccess, so RunGame waits only for the
        // validation call to answer.
        AppManager.it.ValidateUserDeviceAndToken(false, (isSuccess) => {
            _isValidUserToken = true;
        });
        Localize();
        this.btnClose.onClick.AddListener (OnClose);
        this.btnStart.onClick.AddListener (OnStartGame);
        this.btnRoulette.onClick.AddListener (OnSelectRoulette);
        this.btnReward.onClick.AddListener (OnSelectReward);
        this.btnEmoji.onClick.AddListener (OnSelectEmoji);

        // Must run before the button Init calls below, because GetPassiveItemPackage searches the
        // array this builds.
        SetPassiveItemPackage();

        // With no packages, or more than four (possible when event sale ids add extra entries),
        // the method stops here. The item buttons stay unbound, passiveItemButtons stays empty,
        // the language images keep their prefab state and neither stage record is fetched, so
        // OnSelectReward later passes two nulls.
        if (passiveItemPackages.Length <= 0 || passiveItemPackages.Length > itemSubTypes.Length) return;

        // Each button gets the first package whose subtype matches, or null if none does. During a
        // sale, the sale package holds the slot of its subtype.
        this.btnItemGoldRush.Init(GetPassiveItemPackage(ShopItemInfo.ItemSubType.GoldRush), ShopItemInfo.ItemSubType.GoldRush);
        this.btnItemScoreHunter.Init(GetPassiveItemPackage(ShopItemInfo.ItemSubType.ScoreHunter), ShopItemInfo.ItemSubType.ScoreHunter);
        this.btnItemEasyMode.Init(GetPassiveItemPackage(ShopItemInfo.ItemSubType.EasyMode), ShopItemInfo.ItemSubType.EasyMode);
        this.btnItemAddTurn.Init(GetPassiveItemPackage(ShopItemInfo.ItemSubType.AddTurn), ShopItemInfo.ItemSubType.AddTurn);

        passiveItemButtons.Add(btnItemGoldRush);
        passiveItemButtons.Add(btnItemScoreHunter);
        passiveItemButtons.Add(btnItemEasyMode);
        passiveItemButtons.Add(btnItemAddTurn);

        // Exactly one language image ends active: ja, zh-Hant and th pick their own, and every
        // other language code falls to the English image.
        imgEN.gameObject.SetActive(false);
        imgJP.gameObject.SetActive(false);
        imgCH.gameObject.SetActive(false);
        imgTHAI.gameObject.SetActive(false);

        switch (PopupLanguage.GetUserLanguage()) {
            case "ja": imgJP.gameObject.SetActive(true); break;
            case "zh-Hant": imgCH.gameObject.SetActive(true); break;
            case "th": imgTHAI.gameObject.SetActive(true); break;
            default: imgEN.gameObject.SetActive(true); break;
        }

        if (GameState.isEventStage) {
            eventStageData = StageRankingManager.it.GetEventStageData(GameState.selectStage);
        }
        else {
            stageData = StageRankingManager.it.GetStageData(GameState.selectStage);
        }
    }

    /// <summary>
    /// Sets the static captions from locale keys. txtSelectPassive is the caption that ShowItemDesc
    /// hides and HideItemDesc restores.
    /// </summary>
    public void Localize() {
        this.txtReward.text = ((ELocale.TTL_REWARD.ToString()).Locale());
        this.txtStartGame.text = ((ELocale.BTN_START_GAME.ToString()).Locale());
        this.txtSelectPassive.text = ((ELocale.DESC_ITEMCAPTION.ToString()).Locale());
        this.txtMyCharacter.text = ((ELocale.TTL_CHARACTER_STORAGE.ToString()).Locale());
    }

    /// <summary>
    /// Expects _param to hold "numStage" (int) and "stageData" (GameStageData). Without a parameter
    /// table it returns before any stage UI is filled, and the loading overlay is left as it was. A
    /// missing "numStage" key makes the int unbox throw.
    /// </summary>
    protected override void PrevOpen () {
        base.PrevOpen ();
        var p = this._param;

        if (p == null) return;

        this.rankingView.controller.UpdateList();
        this.numStage = (int)p["numStage"];
        this.gameStageData = (GameStageData)p["stageData"];
        SYTARADebug.Assert (this.gameStageData != null, string.Format ("[Stage:{0}] Null StageData", this.numStage.ToString ()));

        // Stage caption; for example, numStage 12 gives "STAGE 12".
        var s = new StringBuilder ();
        s.AppendFormat ("STAGE {0}", this.numStage.ToString ());
        this.txtStage.text = s.ToString ();

        SetStarRank();

        // Hides every mission image and the item name and description, so only the mission case
        // chosen below is shown. txtSelectPassive is not touched here.
        this.txtPassiveItemName.gameObject.SetActive(false);
        this.txtPassiveItemDesc.gameObject.SetActive(false);
        this.imgMission0.SetActive(false);
        this.imgMission1.SetActive(false);
        this.imgMission2.SetActive(false);
        this.imgMission3.SetActive(false);
        this.imgMission4.SetActive(false);

        // Mission codes 1 to 4 pick their own image and a text formatted with missionCount. Any
        // other code, 0 included, shows imgMission0 with the generic info text and ignores
        // missionCount.
        switch (this.gameStageData.mission) {
            case 1:
                this.imgMission1.SetActive(true);
                this.txtMission.text = ((ELocale.DESC_MISSION_01.ToString()).Locale(gameStageData.missionCount));
                break;
            case 2:
                this.imgMission2.SetActive(true);
                this.txtMission.text = ((ELocale.DESC_MISSION_02.ToString()).Locale(gameStageData.missionCount));
                break;
            case 3:
                this.imgMission3.SetActive(true);
                this.txtMission.text = ((ELocale.DESC_MISSION_03.ToString()).Locale(gameStageData.missionCount));
                break;
            case 4:
                this.imgMission4.SetActive(true);
                this.txtMission.text = ((ELocale.DESC_MISSION_04.ToString()).Locale(gameStageData.missionCount));
                break;
            default:
                this.imgMission0.SetActive(true);
                this.txtMission.text = ((ELocale.DESC_MISSION_INFO_00.ToString()).Locale());
                break;
        }

        SetCharacterImage();

        // On regular stages 1 to 3 the character button is locked and shows the unselected sprite.
        // Event stages keep it whatever their number.
        if(!GameState.isEventStage && GameState.selectStage <= 3) {
            btnEmoji.interactable = false;
            btnEmoji.GetComponent<Image>().sprite = btnCharacterUnSelectImage;
        }

        // The loading overlay is hidden only after the stage UI has been filled.
        PopupManager.it.SetLoadingVisible(false);
    }

    /// <summary>
    /// Builds itemIds and passiveItemPackages. During a valid ready_item_sale_event, each
    /// comma-separated id in the event's sub field is looked up; a found package is flagged as on
    /// sale and its id kept. Then each subtype without a sale package gets its default ITEM_ID id.
    /// Example: if only a GoldRush and an AddTurn package are found, itemIds becomes those two ids
    /// followed by scorehunter1 and easymode1.
    /// </summary>
    void SetPassiveItemPackage() {
        if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.ready_item_sale_event)) {
            ServerStatic.LineGameEvent eventData = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.ready_item_sale_event);
            if(eventData != null) {
                string[] itemSubIds = eventData.sub.Split(',');
                if (itemSubIds.Length > 0) {
                    List<ShopItemInfo.ItemSubType> saleItemList = new List<ShopItemInfo.ItemSubType>();

                    for (int idx = 0; idx < itemSubIds.Length; ++idx) {
                        // The sale id is added only when a package matches it. Otherwise its
                        // subtype is filled by a default id below.
                        ServerStatic.ItemPackage packageInfo = ShopItemInfo.GetItemPackageWithLineItemId(itemSubIds[idx]);
                        if (packageInfo != null) {
                            itemIds.Add(itemSubIds[idx]);
                            packageInfo.sale = true;
                            saleItemList.Add((ShopItemInfo.ItemSubType)packageInfo.GetItemSubType());
                        }
                    }

                    for (int idx = 0; idx < itemSubTypes.Length; ++idx) {
                        if (saleItemList.Contains(itemSubTypes[idx]))
                            continue;

                        var defaultItemId = GetDefaultPassiveItemId(itemSubTypes[idx]);
                        itemIds.Add(defaultItemId);
                    }
                }
            }
        }

        // With the event, the defaults already bring the count to at least four. So this only
        // fires when there is no valid event or no event data, and itemIds is refilled with the
        // four ITEM_ID names. A count above four is not trimmed.
        if (itemIds.Count < itemSubTypes.Length) {
            itemIds.Clear();

            var values = System.Enum.GetValues(typeof(ITEM_ID));
            for (int i = 0; i < values.Length; ++i) {
                var id = (ITEM_ID)values.GetValue(i);
                itemIds.Add(id.ToString());
            }
        }

        // One slot per id, in the same order. An id with no matching package leaves a null slot.
        passiveItemPackages = new ServerStatic.ItemPackage[itemIds.Count];
        for (int i = 0; i < itemIds.Count; ++i) {
            ServerStatic.ItemPackage itemPackage = null;
            itemPackage = ShopItemInfo.GetItemPackageWithLineItemId(itemIds[i]);

            passiveItemPackages[i] = itemPackage;
        }
    }

    /// <summary>
    /// Linear scan that returns the first package whose GetItemSubType equals the enum's int value,
    /// or null when none does. Only the first of several same-subtype packages is reachable.
    /// </summary>
    ServerStatic.ItemPackage GetPassiveItemPackage(ShopItemInfo.ItemSubType type) {
        for (int i = 0; i < passiveItemPackages.Length; ++i) {
            var item = passiveItemPackages[i];
            if((int)type == item.GetItemSubType()) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps each of the four subtypes to its ITEM_ID name. Any other subtype yields an empty
    /// string.
    /// </summary>
    string GetDefaultPassiveItemId(ShopItemInfo.ItemSubType subType) {
        var defaultItemId = string.Empty;
        switch (subType) {
            case ShopItemInfo.ItemSubType.GoldRush:
                defaultItemId = ITEM_ID.goldrush1.ToString();
                break;
            case ShopItemInfo.ItemSubType.ScoreHunter:
                defaultItemId = ITEM_ID.scorehunter1.ToString();
                break;
            case ShopItemInfo.ItemSubType.EasyMode:
                defaultItemId = ITEM_ID.easymode1.ToString();
                break;
            case ShopItemInfo.ItemSubType.AddTurn:
                defaultItemId = ITEM_ID.add3_1.ToString();
                break;
            default:
                break;
        }
        return defaultItemId;
    }

    protected override void PostOpen () {
        if (ResourceTopUI.Instance != null)
            ResourceTopUI.Instance.Show ();

        btnItemGoldRush.ReorderParticle();
        btnItemScoreHunter.ReorderParticle();
        btnItemEasyMode.ReorderParticle();
        btnItemAddTurn.ReorderParticle();
    }

    /// <summary>
    /// Called with a button and its new toggle value. A pick is charged at once: a free item shows
    /// itemCount - 1 on the button, and a paid item lowers the top bar's coin goalCount by the
    /// package price; the pick is also recorded in GameState. Releasing undoes both. Because
    /// IsEnoughCoin reads goalCount, later picks are checked against what is left: from 100 coins,
    /// a 60-coin pick leaves 40, so a 50-coin item is then refused with the shop prompt.
    /// </summary>
    public void OnSelectPassiveItem(PassiveItemButton button, bool value) {
        if (button == null) return;

        ServerStatic.ItemPackage packageInfo = button.itemPackage;
        var subType = packageInfo != null ? (ShopItemInfo.ItemSubType)packageInfo.GetItemSubType() : ShopItemInfo.ItemSubType.None;
        // Buttons without a package, or whose package subtype is None, are ignored: nothing is
        // charged, recorded or toggled.
        if (packageInfo == null || subType == ShopItemInfo.ItemSubType.None) return;

        if (value == true) {
            // List full: the pick at index 1 is released and refunded first, so the coin check
            // below sees the freed coins. Example: picks A (60) and B (30) from 100 coins leave
            // goalCount at 10. Picking C (35) refunds B, raising it to 40, which covers C, so C
            // replaces B.
            if (selectPassiveItemButtons.Count >= MAX_SELECT_PASSIVE_COUNT) {
                PassiveItemButton removedButton = selectPassiveItemButtons[1];

                var removedButtonSubtype = (ShopItemInfo.ItemSubType)removedButton.itemPackage.GetItemSubType();

                this.AddOrRemovePassive(removedButtonSubtype, false);

                removedButton.Off();
                selectPassiveItemButtons.Remove(removedButton);

                if (removedButton.state == PassiveItemState.Free) {
                    removedButton.UpdateItemCount(removedButton.itemCount);
                }
                else {
                    ResourceTopUI.Instance.coin.goalCount += removedButton.itemPackage.coin;
                }

                // The new item is still unaffordable after the refund, so the eviction is rolled
                // back. The old charge and GameState entry are restored, and the old button is
                // turned back on and re-added (again at index 1, since one pick remains). The new
                // button is switched off.
                if (!IsEnoughCoin(subType)) {
                    if (removedButton.state == PassiveItemState.Free) {
                        removedButton.UpdateItemCount(removedButton.itemCount - 1);
                    }
                    else {
                        ResourceTopUI.Instance.coin.goalCount -= removedButton.itemPackage.coin;
                    }

                    AddOrRemovePassive(removedButtonSubtype, true);

                    button.Off();
                    removedButton.On();
                    selectPassiveItemButtons.Add(removedButton);

                    ShowWarningPopup();
                    CheckDisablePassiveButtons();
                    return;
                }
            }

            // Reached when no eviction was needed or after an eviction that freed enough coins.
            if (!IsEnoughCoin(subType)) {
                button.Off();
                ShowWarningPopup();
                CheckDisablePassiveButtons();
            }
            else {
                // Only reserves the item here. The real purchase or item use happens later, in
                // PurchasePackage or UsePackage.
                if (button.state == PassiveItemState.Free) {
                    button.UpdateItemCount(button.itemCount - 1);
                }
                else {
                    ResourceTopUI.Instance.coin.goalCount -= button.itemPackage.coin;
                }

                ShowItemDesc(subType);
                AddOrRemovePassive(subType, true);
                button.On();
                selectPassiveItemButtons.Add(button);
                CheckDisablePassiveButtons();
            }
        }
        else {
            // Releasing a button that was not picked changes nothing but the enable states.
            if (selectPassiveItemButtons.Contains(button)) {
                selectPassiveItemButtons.Remove(button);
                AddOrRemovePassive(subType, false);

                if (button.state == PassiveItemState.Free) {
                    button.UpdateItemCount(button.itemCount);
                }
                else {
                    ResourceTopUI.Instance.coin.goalCount += packageInfo.coin;
                }

                HideItemDesc();
            }
            CheckDisablePassiveButtons();
        }
    }

    /// <summary>
    /// Below the limit every button is enabled. At the limit only the buttons that are on stay
    /// enabled, so they can still be released; with two picks, the other two buttons are disabled.
    /// </summary>
    private void CheckDisablePassiveButtons() {
        for (int i = 0; i < passiveItemButtons.Count; ++i) {
            PassiveItemButton btn = passiveItemButtons[i];

            if (selectPassiveItemButtons.Count < MAX_SELECT_PASSIVE_COUNT) {
                btn.Enable();
            }
            else {
                if (btn.IsOn() == true) {
                    btn.Enable();
                }
                else {
                    btn.Disable();
                }
            }
        }
    }

    /// <summary>
    /// Confirm prompt for missing coins. OK opens the coin tab of the cash shop, and Cancel clears
    /// the picks.
    /// </summary>
    private void ShowWarningPopup() {
        PopupManager.it.Confirm(
            (ELocale.DESC_SHORT_GOODS.ToString()).Locale((ELocale.NAME_COIN.ToString()).Locale()).ConvertPostPosition(),
            OnSelectOkGotoShop, OnSelectCancelGotoShop, PopupType.SystemPopup);
    }

    /// <summary>
    /// When the shop closes, OnCloseCashShop clears every pick, so the player picks again against
    /// the new balance.
    /// </summary>
    void OnSelectOkGotoShop(Hashtable data)
    {
        ResourceTopUI.Instance.Refresh();
        Hashtable h = SYTARACommon.Hash("type", ShopItemInfo.PKGShopCategory.Coin);
        PopupManager.it.Show(typeof(PopupCashShop), OnCloseCashShop, param:h, type:PopupType.BasicPopup);
    }

    /// <summary>
    /// Treats a cancel like a closed shop: all picks are cleared.
    /// </summary>
    void OnSelectCancelGotoShop(Hashtable data)
    {
        ResourceTopUI.Instance.Refresh();
        OnCloseCashShop(null);
    }

    /// <summary>
    /// Answers whether a subtype can be picked now. A Free-state button returns true. For
    /// ScoreHunter, EasyMode and AddTurn buttons that are not free, the package price is compared
    /// with goalCount, which already has the current picks deducted. A null GameUserData.it, or a
    /// subtype outside the four, gives false.
    /// </summary>
    bool IsEnoughCoin(ShopItemInfo.ItemSubType item) {
        GameUserData userData = GameUserData.it;
        if (userData == null) return false;

        bool isEnough = false;
        var curUserCoin = ResourceTopUI.Instance.coin.goalCount;
        switch (item) {
            case ShopItemInfo.ItemSubType.GoldRush:
                var goldrushPackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.GoldRush);
                if (btnItemGoldRush.state == PassiveItemState.Free) {
                    isEnough = true;
                }
                else {
                    isEnough = false;
                }
                break;
            case ShopItemInfo.ItemSubType.ScoreHunter:
                var scorehunterPackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.ScoreHunter);
                if (btnItemScoreHunter.state == PassiveItemState.Free) {
                    isEnough = true;
                }
                else {
                    isEnough = (curUserCoin >= scorehunterPackage.coin);
                }
                break;
            case ShopItemInfo.ItemSubType.EasyMode:
                var easymodePackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.EasyMode);
                if (btnItemEasyMode.state == PassiveItemState.Free) {
                    isEnough = true;
                }
                else {
                    isEnough = (curUserCoin >= easymodePackage.coin);
                }
                break;
            case ShopItemInfo.ItemSubType.AddTurn:
                var add3Package = GetPassiveItemPackage(ShopItemInfo.ItemSubType.AddTurn);
                if (btnItemAddTurn.state == PassiveItemState.Free) {
                    isEnough = true;
                }
                else {
                    isEnough = (curUserCoin >= add3Package.coin);
                }
                break;
        }

        return isEnough;
    }

    /// <summary>
    /// Mirrors a pick into GameState's passive set using the PASSIVE_* constant for the subtype;
    /// other subtypes change nothing. CheckPassiveItem later reads this set, so it must stay in
    /// step with selectPassiveItemButtons.
    /// </summary>
    private void AddOrRemovePassive(ShopItemInfo.ItemSubType subType, bool isAdd) {
        switch (subType) {
            case ShopItemInfo.ItemSubType.GoldRush:
                if (isAdd) {
                    GameState.AddPassiveItem(GameState.PASSIVE_GOLDRUSH);
                }
                else {
                    GameState.RemovePassiveItem(GameState.PASSIVE_GOLDRUSH);
                }
                break;
            case ShopItemInfo.ItemSubType.ScoreHunter:
                if (isAdd) {
                    GameState.AddPassiveItem(GameState.PASSIVE_SCOREHUNTER);
                }
                else {
                    GameState.RemovePassiveItem(GameState.PASSIVE_SCOREHUNTER);
                }
                break;
            case ShopItemInfo.ItemSubType.EasyMode:
                if (isAdd) {
                    GameState.AddPassiveItem(GameState.PASSIVE_EASYMODE);
                }
                else {
                    GameState.RemovePassiveItem(GameState.PASSIVE_EASYMODE);
                }
                break;
            case ShopItemInfo.ItemSubType.AddTurn:
                if (isAdd) {
                    GameState.AddPassiveItem(GameState.PASSIVE_ADDTURN);
                }
                else {
                    GameState.RemovePassiveItem(GameState.PASSIVE_ADDTURN);
                }
                break;
        }
    }

    /// <summary>
    /// Replaces the select caption with the item's localized name and description. A subtype
    /// outside the four leaves both keys at BTN_OK.
    /// </summary>
    public void ShowItemDesc(ShopItemInfo.ItemSubType item) {
        ELocale desc = ELocale.BTN_OK;
        ELocale name = ELocale.BTN_OK;

        switch (item) {
            case ShopItemInfo.ItemSubType.GoldRush:
                name = ELocale.NAME_GOLD_RUSH;
                desc = ELocale.DESC_GOLD_RUSH;
                break;
            case ShopItemInfo.ItemSubType.ScoreHunter:
                name = ELocale.NAME_SCORE_HUNTER;
                desc = ELocale.DESC_ADD_SCORE;
                break;
            case ShopItemInfo.ItemSubType.EasyMode:
                name = ELocale.NAME_EASY_MODE;
                desc = ELocale.DESC_EASY_MODE;
                break;
            case ShopItemInfo.ItemSubType.AddTurn:
                name = ELocale.NAME_PLUS_MOVES;
                desc = ELocale.DESC_ADD_TURN;
                break;
        }

        this.txtSelectPassive.gameObject.SetActive(false);
        this.txtPassiveItemName.gameObject.SetActive(true);
        this.txtPassiveItemDesc.gameObject.SetActive(true);

        this.txtPassiveItemName.text = name.ToString().Locale();
        this.txtPassiveItemDesc.text = desc.ToString().Locale();
    }

    /// <summary>
    /// Restores the select caption. OnSelectPassiveItem calls this on any release, even while
    /// another pick is still on.
    /// </summary>
    void HideItemDesc() {
        this.txtSelectPassive.gameObject.SetActive(true);
        this.txtPassiveItemName.gameObject.SetActive(false);
        this.txtPassiveItemDesc.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closing the cash shop, by any path, drops all picks through SelectCancelPassiveItem.
    /// </summary>
    void OnCloseCashShop(Hashtable data) {
        SelectCancelPassiveItem();
    }

    /// <summary>
    /// Turns on as many star objects as the stored star count; numStar 2 turns on stars[0] and
    /// stars[1] and hides the rest. With no user record for the stage, the roulette image stays
    /// hidden and the stars keep their prefab state.
    /// </summary>
    void SetStarRank() {
        this.imgRoulette.SetActive(false);

        var userData = GameUserData.it;
        UserStage stage = userData.GetUserStageDataAt(GameState.selectStage, GameState.isEventStage);
        if (stage == null) {
            return;
        }

        for (int i = 0; i < stars.Length; ++i) {
            stars[i].SetActive(i < stage.numStar);
        }

        // Under three stars the roulette hint is shown and bobbed. DOKill stops any earlier tween
        // on it so loops do not stack. It then moves 5 units up and back over 0.5 s each way,
        // repeating endlessly (-1 loops, yoyo).
        if (stage.numStar < 3) {
            this.imgRoulette.SetActive(true);
            this.imgRoulette.transform.DOKill();
            Vector2 pos = this.imgRoulette.transform.localPosition;
            pos.y += 5;
            this.imgRoulette.transform.DOLocalMoveY(pos.y, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Splits ids on ':' and parses the part at index only when there are exactly three parts;
    /// ("4:7:1", 1) gives 7. Null, empty or any other part count gives -1. int.Parse throws on a
    /// non-numeric part, and an index outside 0 to 2 throws too.
    /// </summary>
    private static int GetItemElement(string ids, int index) {
        if (!string.IsNullOrEmpty(ids)) {
            string[] id = ids.Split(':');

            if (id.Length == 3) {
                return int.Parse(id[index]);
            }
        }
        return -1;
    }

    /// <summary>
    /// Inside the Game scene, closing returns to the map. selectStage is set to the last reached
    /// stage (offset by EVENT_STAGE_START_NUM for events), and GameLoading is loaded with the
    /// matching map as the next scene. Elsewhere the picks are only dropped from GameState. The
    /// flag lets PrevClose do the stage reset outside the Game scene.
    /// </summary>
    public void OnClose () {
        SYTARADebug.Log ("Closing Popup ");
        this.closeByExitButton = true;

        if(SceneManager.GetActiveScene().name == "Game") {
            GameUserData userData = GameUserData.it;
            if (GameState.isEventStage) {
                GameState.selectStage = userData.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM;
                GameState.retryPlayGame = false;
                GameState.nextSceneName = "EventTreeMap";
            }
            else {
                GameState.selectStage = userData.lastStage;
                GameState.retryPlayGame = false;
                GameState.nextSceneName = "TreeMap";
            }
            SceneManager.LoadScene ("GameLoading");
        }
        else {
            GameState.ResetPassiveItem();
        }

        this.Exit (true);
    }

    /// <summary>
    /// At least one heart is needed. With none, a confirm offers the heart shop and nothing else
    /// happens.
    /// </summary>
    private void OnStartGame () {
        long curHeart = GameUserData.it.GetHeart();
        if(curHeart < 1) {
            PopupManager.it.Confirm((ELocale.DESC_SHORT_GOODS.ToString()).Locale((ELocale.NAME_HEART.ToString()).Locale()).ConvertPostPosition(), (Hashtable) => {
                PopupManager.it.Show(typeof(PopupHeartShop), null, null);
            }, null, PopupType.SystemPopup);
        }
        else {
            StartCoroutine(RunGame());
        }
    }

    /// <summary>
    /// Shows loading and makes the popup non-interactive, then waits until the token check has
    /// answered before spending. The heart is decremented locally first. HeartManager.ResetHeartTM
    /// runs when the server-side count is at or above heart_max.
    /// </summary>
    private IEnumerator RunGame() {
        PopupManager.it.SetLoadingVisible(true);
        _canvasGroup.interactable = false;
        while (!_isValidUserToken) yield return null;


        GameUserData.it.DecHeart(1);
        if (ServerModel.Instance.line_user_attr.GetHeart() >= Statics.Instance.systems["heart_max"].intValue) {
            HeartManager.ResetHeartTM();
        }

        // The server sync reports back through OnDecHeart, which either continues the start
        // sequence or unlocks the popup.
        Server.Instance.lineUserAttr_sync_heart_only((isSuccess) => {
            OnDecHeart(isSuccess);
        }, GameUserData.it.GetHeart() - 1, ServerModel.Instance.line_user_attr.heart_last_changed, false);
        yield return null;
    }

    /// <summary>
    /// Hides the loading overlay either way. On success it refreshes the heart display, plays the
    /// heart animation that leads on to CheckPassiveItem, and logs the spend as event or regular
    /// play. On failure only interactivity is restored.
    /// </summary>
    private void OnDecHeart(bool isSuccess) {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess) {
            ResourceTopUI.Instance.RefreshHeart();
            ShowHeartAni();
            if (GameState.isEventStage) {
                GameUserData.it.SendUseMoneyLog(Growthy.MoneyLog.TAG.AP, Growthy.MoneyLog.EMrsn.U_GAME_PLAY_EVENT, string.Empty, true);
            }
            else {
                GameUserData.it.SendUseMoneyLog(Growthy.MoneyLog.TAG.AP, Growthy.MoneyLog.EMrsn.U_GAME_PLAY, string.Empty, true);
            }
        }else {
            _canvasGroup.interactable = true;
        }
    }

    /// <summary>
    /// CheckPassiveItem is passed to HeartIndicator.Play together with a squash of the start
    /// button: scale Y to 0.9 in 0.2 s, to 1.1 in 0.1 s, then back to 1.0 in 0.1 s.
    /// </summary>
    void ShowHeartAni() {
        // bgm 정지, sfx 재생
        SoundManager.it.StopBGM(false);
        SoundManager.it.PlaySFX(SoundManager.SFX_HEART_USE, false);

        HeartIndicator.Instance.Play(CheckPassiveItem, () => {
            var seq = DOTween.Sequence();
            seq.Append(btnStart.transform.DOScaleY(0.9f, 0.2f));
            seq.Append(btnStart.transform.DOScaleY(1.1f, 0.1f));
            seq.Append(btnStart.transform.DOScaleY(1.0f, 0.1f));
            seq.Play();
        });
    }

    protected override void PostClose () {
        ResourceTopUI.Instance.Refresh ();
    }

    /// <summary>
    /// Starts the game at once when no passive is set. Otherwise it collects the buttons for the
    /// set passives in the order ScoreHunter, GoldRush, AddTurn, EasyMode. If the set held none of
    /// these four, it is cleared and the game starts without items.
    /// </summary>
    void CheckPassiveItem() {
        if (GameState.IsEmptyPassiveItem()) {
            StartGame();
        }
        else {
            List<PassiveItemButton> buyPassiveItemList = new List<PassiveItemButton>();
            if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER)) {
                buyPassiveItemList.Add(btnItemScoreHunter);
            }
            if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH)) {
                buyPassiveItemList.Add(btnItemGoldRush);
            }
            if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN)) {
                buyPassiveItemList.Add(btnItemAddTurn);
            }
            if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE)) {
                buyPassiveItemList.Add(btnItemEasyMode);
            }

            if (buyPassiveItemList.Count <= 0) {
                GameState.ResetPassiveItem();
                StartGame();
                return;
            }

            StartCoroutine(PurchasePackage(buyPassiveItemList));
        }
    }

    /// <summary>
    /// Free picks are only collected for UsePackage; paid picks are bought one at a time. After a
    /// failed purchase the loop stops before the next item. Any failure shows an alert and then
    /// starts without passives; otherwise free picks go on to UsePackage, or the game starts
    /// directly if there are none. The heart is already spent in every branch.
    /// </summary>
    IEnumerator PurchasePackage(List<PassiveItemButton> list) {
        JSONClass batchCalls = new JSONClass();
        List<PassiveItemButton> decreaseList = new List<PassiveItemButton>();

        bool isFailPurchase = false;
        for (int i = 0; i < list.Count; ++i) {
            PassiveItemButton target = list[i];
            ServerStatic.ItemPackage itemPackage = null;

            if (isFailPurchase) {
                break;
            }

            switch (target.type) {
                case PassiveItemType.GOLDRUSH:
                    itemPackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.GoldRush);
                    break;
                case PassiveItemType.SCOREHUNTER:
                    itemPackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.ScoreHunter);
                    break;
                case PassiveItemType.EASYMODE:
                    itemPackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.EasyMode);
                    break;
                case PassiveItemType.ADDTURN:
                    itemPackage = GetPassiveItemPackage(ShopItemInfo.ItemSubType.AddTurn);
                    break;
                default:
                    break;
            }

            if (target.state == PassiveItemState.Free) {
                decreaseList.Add(target);
            }
            else {
                // The coroutine yields each frame until this callback fires, so purchases never
                // overlap and isFailPurchase is current when the next iteration checks it.
                bool onCompleteBuy = false;
                Server.Instance.linePayment_package((isBuySuccess) => {
                    if (isBuySuccess) {
                        GameUserData.it.SendUseMoneyLog(Growthy.MoneyLog.TAG.SC, Growthy.MoneyLog.EMrsn.U_BUY_ITEM, itemPackage.line_item_id, true);
                    } else {
                        isFailPurchase = true;
                    }

                    onCompleteBuy = true;
                }, itemPackage.id, itemPackage.category.ToString());
                while (onCompleteBuy == false) yield return null;
            }
        }

        bool decreaseItemCount = decreaseList.Count > 0;

        if (isFailPurchase) {
            ShowUseFailPopup(() => {
                GameState.ResetPassiveItem();
                StartGame();
                Exit(true);
            });
        }
        else if (decreaseItemCount) {
            UsePackage(decreaseList);
        }
        else {
            StartGame();
            Exit(true);
        }
    }

    /// <summary>
    /// Consumes the free picks in one lineItem_use call for the current stage. batchCalls maps each
    /// subtype's int value, as a string, to "1", so picks GoldRush and EasyMode give two entries
    /// with count 1. On success each item is logged and counted toward the ItemUse part-time
    /// mission before loading. On failure an alert is shown and the game starts without passives.
    /// </summary>
    void UsePackage(List<PassiveItemButton> list) {
        JSONClass batchCalls = new JSONClass();
        List<ShopItemInfo.ItemSubType> itemTypeList = new List<ShopItemInfo.ItemSubType>();

        for (int i = 0; i < list.Count; ++i) {
            PassiveItemButton target = list[i];
            ShopItemInfo.ItemSubType itemType = ShopItemInfo.ItemSubType.None;

            switch (target.type) {
                case PassiveItemType.GOLDRUSH:
                    itemType = ShopItemInfo.ItemSubType.GoldRush;
                    break;
                case PassiveItemType.SCOREHUNTER:
                    itemType = ShopItemInfo.ItemSubType.ScoreHunter;
                    break;
                case PassiveItemType.EASYMODE:
                    itemType = ShopItemInfo.ItemSubType.EasyMode;
                    break;
                case PassiveItemType.ADDTURN:
                    itemType = ShopItemInfo.ItemSubType.AddTurn;
                    break;
                default:
                    continue;
            }

            if (itemType == ShopItemInfo.ItemSubType.None) {
                continue;
            }

            itemTypeList.Add(itemType);
            batchCalls.Add(((int)itemType).ToString(), "1");
        }

        Server.Instance.lineItem_use((isSuccess) => {
            if (isSuccess) {
                for (int i = 0; i < itemTypeList.Count; ++i) {
                    SYTARADebug.Log(string.Format("UseItem Success!! Item ID:{0}", itemTypeList[i].ToString()));

                    switch (itemTypeList[i]) {
                        case ShopItemInfo.ItemSubType.GoldRush:
                            SendPassiveItemLog(GameState.PASSIVE_GOLDRUSH);
                            break;
                        case ShopItemInfo.ItemSubType.ScoreHunter:
                            SendPassiveItemLog(GameState.PASSIVE_SCOREHUNTER);
                            break;
                        case ShopItemInfo.ItemSubType.EasyMode:
                            SendPassiveItemLog(GameState.PASSIVE_EASYMODE);
                            break;
                        case ShopItemInfo.ItemSubType.AddTurn:
                            SendPassiveItemLog(GameState.PASSIVE_ADDTURN);
                            break;
                        default:
                            break;
                    }
                    PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.ItemUse, (int)itemTypeList[i], 1);
                }
                StartGame();
                Exit(true);
            }
            else {
                ShowUseFailPopup(() => {
                    GameState.ResetPassiveItem();
                    StartGame();
                    Exit(true);
                });
            }
        }, GameState.selectStage, batchCalls);
    }

    /// <summary>
    /// Shows the item failure alert and, once it is dismissed, runs callback if one was given.
    /// </summary>
    void ShowUseFailPopup(OnComplete callback) {
        PopupManager.it.Alert(ELocale.ERR_ITEM_FAILED.ToString().Locale(), (Hashtable hash) => {
            if (callback != null) {
                callback();
            }
        }, PopupType.SystemPopup);
    }

    /// <summary>
    /// Maps a GameState passive constant back to its subtype number and writes one buy log and one
    /// use log for it. An unmatched constant logs item key 0.
    /// </summary>
    void SendPassiveItemLog(uint type) {
        int itemkey = 0;
        if (type == GameState.PASSIVE_SCOREHUNTER) {
            itemkey = (int)ShopItemInfo.ItemSubType.ScoreHunter;
        }
        else if (type == GameState.PASSIVE_GOLDRUSH) {
            itemkey = (int)ShopItemInfo.ItemSubType.GoldRush;
        }
        else if (type == GameState.PASSIVE_ADDTURN) {
            itemkey = (int)ShopItemInfo.ItemSubType.AddTurn;
        }
        else if (type == GameState.PASSIVE_EASYMODE) {
            itemkey = (int)ShopItemInfo.ItemSubType.EasyMode;
        }
        ItemLogHelper.BuyItemLog(itemkey, 1);
        ItemLogHelper.UseItemLog(itemkey, 1);
    }

    BasePopup.Callback StartGame(Hashtable data = null) {
        // 파트타임 통신 (스테이지 시작)
        PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.ResourceUse, 2, 1);

        // Clears retryPlayGame, then loads GameLoading with "Game" as the next scene. Always
        // returns null.
        GameState.retryPlayGame = false;
        PopupManager.it.SetLoadingVisible(true);
        GameState.nextSceneName = "Game";
        SceneManager.LoadScene ("GameLoading");
        return null;
    }

    /// <summary>
    /// Opens the daily reward popup with type 0, the back key disabled and play set to false.
    /// </summary>
    private void OnSelectRoulette() {
        Hashtable h = SYTARACommon.Hash("type", 0, "enableBackKey", false, "play", false);
        PopupManager.it.Show(typeof(PopupDailyReward), null, param:h);
    }

    private void OnSelectReward() {
        // Passes both stage records; at most one is non-null, since Initialize fetches only the
        // one matching the stage kind.
        Hashtable h = SYTARACommon.Hash("data", this.stageData, "eventData", this.eventStageData);
        PopupManager.it.Show(typeof(PopupRewardInfo), null, param:h);
    }

    /// <summary>
    /// Hands this popup to the emoji popup. Closing the emoji popup clears every pick.
    /// </summary>
    void OnSelectEmoji() {
        ResourceTopUI.Instance.Refresh();
        Hashtable h = SYTARACommon.Hash("popupGameStart", this);
        PopupManager.it.Show(typeof(PopupEmoji), OnCloseEmoji, param: h, type: PopupType.BasicPopup);
    }

    void OnCloseEmoji(Hashtable hash) {
        SelectCancelPassiveItem();
    }

    /// <summary>
    /// Turns every button off, empties the pick list and the GameState passives, and re-enables all
    /// buttons. Button item counts and coin goalCount are not touched here.
    /// </summary>
    public void SelectCancelPassiveItem() {
        this.btnItemGoldRush.Off();
        this.btnItemScoreHunter.Off();
        this.btnItemEasyMode.Off();
        this.btnItemAddTurn.Off();
        this.selectPassiveItemButtons.Clear();
        GameState.ResetPassiveItem();
        CheckDisablePassiveButtons();
    }

    /// <summary>
    /// Lets EmojiManager settle the selection, then shows frame "&lt;img_name&gt;_0" of the chosen
    /// character. With an id of 0 or less, the current sprite stays.
    /// </summary>
    public void SetCharacterImage() {
        EmojiManager.it.CheckSelectEmoji();

        if(EmojiManager.it.selectEmoji.id > 0) {
            var imgName = string.Format("{0}_0", EmojiManager.it.selectEmoji.img_name);
            selectCharacterImage.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, imgName);
        }
    }

    /// <summary>
    /// In the Game scene the top bar is hidden. Elsewhere, if the close came from OnClose,
    /// selectStage moves back to the last reached stage (event stages offset by
    /// EVENT_STAGE_START_NUM). The coin counter is reset on every close, after these checks.
    /// </summary>
    protected override void PrevClose () {
        if (ResourceTopUI.Instance != null && SceneManager.GetActiveScene().name == "Game") {
            ResourceTopUI.Instance.Hide();
        }else {
            GameUserData userData = GameUserData.it;
            if (closeByExitButton) {
                if (GameState.isEventStage) {
                    GameState.selectStage = userData.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM;
                }
                else {
                    GameState.selectStage = userData.lastStage;
                }
            }
        }
        ResourceTopUI.Instance.coin.Reset();
    }
}
