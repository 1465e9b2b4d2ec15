/*
 * Declares the view manager's surface: the shared sound, cache and effect managers, the UI canvas
 * and config, the UI and icon sprite atlases, and methods that switch views or open popups.
 * Results come back through callbacks. Many methods take an Action<CallBackIndex>, the tutorial
 * dialogue takes an Action<TutorialFlag>, the input popup an Action<long>, the login view an
 * Action<bool>, and the auction enter and leave animations a plain Action.
 */
using System;
using System.Collections.Generic;
using LORVAFEN.Models;
using LORVAFEN.UI;
using static LORVAFEN.Views.Popup;
using UnityEngine;

public interface IViewManager {
    ISoundManager SoundManager { get; }
    ICacheManager CacheManager { get; }
    IEffectManager EffectManager { get; }
    Canvas UICanvas { get; }
    UIConfig UIConfig { get; }
    GameObject WaitFinishContainer { get; }

    SpriteAtlas GetUIAtlas();
    SpriteAtlas GetIconAtlas();
    void EnableUIBlock(bool enable);
    void UpdateAllViewTranslation();

    void GoToGameView();
    void GoToMuseumUpgradeView();
    /// <summary>
    /// Default values written in this interface apply to calls made through an IViewManager
    /// reference; a call through the implementing class's own type uses that class's defaults
    /// instead.
    /// </summary>
    void GoToArtifactView(int exhibitIndex = 0, bool showAnimation = true);
    void ShowArtifactSwapPopup(int block, Action<CallBackIndex> cb);
    void GoToArtifactCollectionView(bool showAnimation = true, bool isResetScroll = true);
    void GoToArtifactDetailView(int id, Action<CallBackIndex> cb = null);
    void GoToDecorationView(bool showAnimation = true);
    void ShowDecorationSwapPopup(string type, Action<CallBackIndex> cb);
    void GoToDecorationCollectionView(bool showAnimation = true, bool isResetScroll = true);
    void GoToDecorationDetailView(int id, Action<CallBackIndex> cb = null);
    void GoToAuctionResultView(List<IUserAuctionItem> list);
    void ShowNotEnoughCurrencyPopup(string currencyType, long neededAmount, string fromTrackEvent, Action<CallBackIndex> cb = null);
    /// <summary>
    /// A call with arguments (type, amount, null) binds here with cb = null, not to the overload
    /// above with fromTrackEvent = null, because this overload needs no default filled in.
    /// </summary>
    void ShowNotEnoughCurrencyPopup(string currencyType, long neededAmount, Action<CallBackIndex> cb = null);
    void GoToAuctionHUDView(IUserMapAuction userMapAuction);
    void HideAuctionHUD();
    void GoToAuctionEventView(UserAuctionEvent userAuctionEvent);
    void GoToAuctionEventResultView(UserAuctionEvent userAuctionEvent);
    void GoToAuctionEntryView(bool showAnimation = true);
    void ShowAuctionPoolPopup(int auctionId, Action<CallBackIndex> cb);
    /// <summary>
    /// recruitButtonScale is nullable and defaults to null, so callers can leave it out.
    /// </summary>
    void GoToCaretakerView(bool showAnimation = true, float? recruitButtonScale = null);
    void GoToCaretakerCollectionView(bool showAnimation = true, float? recruitButtonScale = null, bool isResetScroll = true);
    void ShowCaretakerSwapPopup(int exhibitId, Action<CallBackIndex> cb);
    void ShowCaretakerInfoPopup(int caretakerId, Action<CallBackIndex> cb = null);
    void GoToRequestView(int requestId);
    void GoToRequestProgressView(IUserRequest userRequest);
    void GoToRequestResultView(IUserRequest userRequest);
    void GoToRequestPanelView();
    void GoToGachaView();
    void GoToGachaResultPopup(IGachaItem gachaItem, Action<CallBackIndex> cb);
    void GoToGachaDuplicateResultPopup(int caretakerId, int caretakerSkillId, int level, Action<CallBackIndex> cb);
    void GoToGachaDuplicateMaxResultPopup(int caretakerId, long gainCashAmt, Action<CallBackIndex> cb);
    void GoToRequestPayLoanView(int requestId);
    void GoToRequestPayLoanResultView(int requestId);
    void GoToRequestTapVisitorProgressView(int requestId);
    /// <summary>
    /// canSkip defaults to true, and attackType, breakInType and stealType default to 0, so a call
    /// needs to give only the ids.
    /// </summary>
    void GoToThiefCutsceneView(int scriptId, int artifactId, int thiefCharacterId, List<int> guardCharacterIdList,
                    int defendGuardCharacterId, bool canSkip = true, int attackType = 0, int breakInType = 0, int stealType = 0);
    void GoToIapStoreView();
    void ShowDialoguePopup(int dialogueSetId, Action<CallBackIndex> cb, float autoProgressTime = 0f);
    /// <summary>
    /// Unlike ShowDialoguePopup, this takes a TutorialFlag, and its callback receives a
    /// TutorialFlag instead of a CallBackIndex.
    /// </summary>
    void ShowTutorialDialoguePopup(int dialogueSetId, TutorialFlag flag, Action<TutorialFlag> onFinishedCb, float autoProgressTime = 0f);
    /// <summary>
    /// Only title, type and amount are required; icon, haveNext and cb default to null, false and
    /// null.
    /// </summary>
    void ShowGainItemPopup(string title, string type, long amount, string icon = null, bool haveNext = false, Action<CallBackIndex> cb = null);
    void ShowAlertPopup(string title, string desc, AlertPopup.AlertType alertType, Action<CallBackIndex> cb);
    /// <summary>
    /// Every parameter after buttonList is optional; characterAnimation is "StandIdleFront" when
    /// omitted.
    /// </summary>
    void ShowConfirmPopup(string title, string dialogue, int characterId, List<CallBackIndex> buttonList, List<string> buttonTextList = null, string costType = null, long costAmount = 0, Action<CallBackIndex> cb = null, string characterAnimation = "StandIdleFront");
    /// <summary>
    /// Takes the same inputs as ShowConfirmPopup plus targetCharacter, but here buttonTextList,
    /// costType, costAmount and cb must be given.
    /// </summary>
    void ShowConfirmPopupWithTargetCharacterAnimation(string title, string dialogue, int characterId, List<CallBackIndex> buttonList, List<string> buttonTextList, string costType, long costAmount, Action<CallBackIndex> cb, string characterAnimation = "StandIdleFront", List<CallBackIndex> targetCharacter = null);
    void ShowInputPopup(Action<long> inputCb);
    void ShowTestThiefInputPopup();
    void GoToSettingView();
    void GoToChallengeView(int challengeId = 0);
    void GoToFacebookLoginView(Action<bool> onClickCb = null);
    void GoToFacebookRewardView();
    void ShowArtifactFakePopup(int artifactId, Action<CallBackIndex> cb);
    void ShowCaretakerUpgradeResultPopup(int caretakerId, int prevAbility, int newAbility, Action<CallBackIndex> cb);
    void ShowArtifactPhotoPopup(int artifactId, bool isFake, Action<CallBackIndex> cb);
    void GoToMuseumManageView(int exhibitIndex = 0, bool showAnimation = true);
    void ShowLanguagePopup();
    void ShowIncomeBonusVideoPopup();
    void ShowStarterPackPopup(int iapStoreId);
    void ShowWhatsNewPopup();
    void ShowFacebookInvitePopup();
    void ShowMailBoxPopup();
    void ShowMoreGamesPopup();
    void ShowRateUsPopup(Action<CallBackIndex> cb);
    void ShowThanksForRatePopup(Action<CallBackIndex> cb);
    void ShowEnterAuctionAnimation(Action cb);
    void ShowLeaveAuctionAnimation(Action cb, int index);
}
