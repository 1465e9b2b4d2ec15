/*
 * Plays a scripted thief break-in cutscene by stepping through an ordered list of script slides,
 * each of which is an action, a map cutscene, a character dialogue or an info text. OnEnterView
 * reads ids from the parameter dictionary, fills the shared Cutscene content and loads the lowest
 * sequence. After that, screen taps, cutscene callbacks and the action handlers advance
 * _currentScriptSequence, and LoadScriptSequence picks the slide matching that sequence and the
 * current branch. LoadGuards sets the thief win or lose branch from the guard pair it draws, and
 * CheckGuards loops back to it while guards remain. When no slide matches, Close hides the UI and
 * returns to the game view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class ThiefCutsceneView : DefaultView
    {
        /// <summary>
        /// Exhibit slot given to SetArtifact for the stolen artifact, both in LoadArtifact and on
        /// the skip path.
        /// </summary>
        public const int ArtifactExhibitId = 1;

        /// <summary>
        /// Keys of the OnEnterView parameter dictionary. The thief, guard list and artifact entries
        /// are required; guard success falls back to 0; attack, break-in, steal and skip keep their
        /// previous field values when absent.
        /// </summary>
        public const string ThiefCharacterIdKey = "thief_character_id";
        /// <summary>
        /// The value must be a List&lt;int&gt;; LoadGuards removes ids from that same list object,
        /// so the caller's list is consumed.
        /// </summary>
        public const string GuardCharacterIdListKey = "guard_character_id";
        public const string ArtifactIdKey = "artifact_id";
        public const string ResultBoolKey = "result_bool";
        public const string GuardSuccessIdKey = "guard_success_id";
        public const string AttackTypeKey = "attack_type";
        public const string BreakInTypeKey = "break_in_type";
        public const string StealTypeKey = "steal_type";
        public const string CanSkipKey = "can_skip";

        /// <summary>
        /// Read with a direct indexer, so a missing entry throws KeyNotFoundException, and a null
        /// dictionary throws before any check runs.
        /// </summary>
        public const string ScriptKey = "script";

        public enum ThiefUIState
        {
            None = 0,
            Entry,
            Encounter,
            Steal,
            Exit
        }

        public MapCutsceneView MapCutsceneViewPrefab;
        public CharacterContainer CharacterContainer;

        public UITextBubble DialogueBubble;

        public Image ImageInfoTextBg;
        public Text TextInfo;

        public Button BtnScreen;

        public Image ImageUICameraFlash;
        public Image ImageUIBlackout;

        public Button BtnSkip;

        public RectTransform InfoTextArrowContainer;
        public RectTransform BubbleArrowContainer;

        public UIAnimationClip UIAnimation;

        private int _scriptId;

        /// <summary>
        /// Branch id that LoadScriptSequence accepts besides branch 0, which is shared; it is set
        /// by LoadGuards and OnLoseSkipFinished.
        /// </summary>
        private int _branch;

        private int _thiefCharacterId;
        /// <summary>
        /// Queue of guards still to appear; each LoadGuards call takes up to two ids from the
        /// front.
        /// </summary>
        private List<int> _guardIdList;

        /// <summary>
        /// Guard who catches the thief, 0 when none. It decides both the branch and which skip
        /// animation plays.
        /// </summary>
        private int _guardSuccessCharacterId;
        /// <summary>
        /// Sequence number of the slide on screen; most steps move it forward by one.
        /// </summary>
        private int _currentScriptSequence;

        private int _artifactId;
        /// <summary>
        /// Guard pair currently on stage, 0 for an empty slot; used for the ThiefEncounterGuard
        /// cutscene, [Guard1] dialogue and the stunt message.
        /// </summary>
        private int _guardId1;
        private int _guardId2;

        private int _attackType;
        private int _stealType;
        private int _breakInType;

        private bool _canSkip;
        /// <summary>
        /// True only when the user artifact exists and its Type is "Wall"; passed to the cutscene
        /// content and to the shortcut take animation.
        /// </summary>
        private bool _isWallArtifact;

        /// <summary>
        /// Sequence numbers of the first slides whose SkipTarget names each branch, or 0 when no
        /// slide does.
        /// </summary>
        private int _skipThiefWinIndex;
        private int _skipThiefLoseIndex;

        private MapCutsceneView MapCutsceneViewInstance { get; set; }

        private IThiefController ThiefController { get; set; }

        private IScriptService ScriptService { get; set; }

        private ICharacterService CharacterService { get; set; }

        private IArtifactService ArtifactService { get; set; }

        private ITutorialController TutorialController { get; set; }

        private IStatService StatService { get; set; }

        /// <summary>
        /// Slides for _scriptId, looked up by Sequence and Branch rather than by list position.
        /// </summary>
        public List<ScriptSlide> Script { get; protected set; }

        private ScriptSlide _currentScriptSlide;

        /// <summary>
        /// Content bag that maps placeholder keys to ids; map cutscenes use it, and the InfoText
        /// case reads it back for name substitution.
        /// </summary>
        public Cutscene Cutscene { get; protected set; }

        /// <summary>
        /// Pop-in tween of the bubble or info text; OnScreenClicked ignores taps while it plays.
        /// </summary>
        private Sequence _seq;
        /// <summary>
        /// Looping bob of the arrow under the current bubble or info text, restarted for each one
        /// and stopped by Close.
        /// </summary>
        private Sequence _seqYellowArrow;

        /// <summary>
        /// Resolves services from the GameLogicController singleton and creates the map cutscene
        /// view once, giving it this view's flash and blackout images before its own Init.
        /// </summary>
        public override void Init()
        {
            base.Init();

            ThiefController = GameLogicController.Instance.ThiefController;
            ScriptService = GameLogicController.Instance.ScriptService;
            CharacterService = GameLogicController.Instance.CharacterService;
            ArtifactService = GameLogicController.Instance.ArtifactService;
            TutorialController = GameLogicController.Instance.TutorialController;
            StatService = GameLogicController.Instance.StatService;

            CharacterContainer.Init(GameLogicController.Instance.CharacterController);

            // Keeps a repeated Init from instantiating a second map view.
            if (MapCutsceneViewInstance == null)
            {
                MapCutsceneViewInstance = (Instantiate(MapCutsceneViewPrefab)).gameObject.GetComponent<MapCutsceneView>();
                MapCutsceneViewInstance.ImageUICameraFlash = ImageUICameraFlash;
                MapCutsceneViewInstance.ImageUIBlackout = ImageUIBlackout;
                MapCutsceneViewInstance.Init(CharacterService, ThiefController);
            }
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            _scriptId = (int)param[ScriptKey];
            Script = ScriptService.GetScript(_scriptId);

            // Computed before the empty-script check; when no slide carries the skip target, the
            // index stays 0.
            var skipThiefWinSlide = Script.Where(x => x.SkipTarget == CutsceneType.ThiefWinBranch).FirstOrDefault();
            _skipThiefWinIndex = (skipThiefWinSlide == null ? 0 : skipThiefWinSlide.Sequence);
            var skipThiefLoseSlide = Script.Where(x => x.SkipTarget == CutsceneType.ThiefLoseBranch).FirstOrDefault();
            _skipThiefLoseIndex = (skipThiefLoseSlide == null ? 0 : skipThiefLoseSlide.Sequence);

            HideDialogueBubble();
            HideInfoText();

            // An empty script or a missing required parameter logs and returns before the map
            // loads or any slide is shown.
            if (Script.Count == 0)
            {
                Debug.LogError("Thief cutscene script not found");
                return;
            }

            if (param.ContainsKey(ThiefCharacterIdKey))
            {
                _thiefCharacterId = (int)param[ThiefCharacterIdKey];
            }
            else
            {
                Debug.LogError(string.Format("Thief character id not set"));
                return;
            }

            if (param.ContainsKey(GuardCharacterIdListKey) && param[GuardCharacterIdListKey] is List<int>)
            {
                _guardIdList = (List<int>)param[GuardCharacterIdListKey];
            }
            else
            {
                Debug.LogError(string.Format("Guard character id list not set"));
                return;
            }

            if (param.ContainsKey(GuardSuccessIdKey))
            {
                _guardSuccessCharacterId = (int)param[GuardSuccessIdKey];
            }
            else
            {
                _guardSuccessCharacterId = 0;
            }

            if (param.ContainsKey(ArtifactIdKey))
            {
                _artifactId = (int)param[ArtifactIdKey];
            }
            else
            {
                Debug.LogError(string.Format("Artifact id not set"));
                return;
            }

            if (param.ContainsKey(AttackTypeKey))
            {
                _attackType = (int)param[AttackTypeKey];
            }

            if (param.ContainsKey(BreakInTypeKey))
            {
                _breakInType = (int)param[BreakInTypeKey];
            }

            if (param.ContainsKey(StealTypeKey))
            {
                _stealType = (int)param[StealTypeKey];
            }

            if (param.ContainsKey(CanSkipKey))
            {
                _canSkip = (bool)param[CanSkipKey];
            }

            // The museum map must be loaded before the first slide, because cutscene slides play
            // on it.
            MapCutsceneViewInstance.LoadMuseum(ThiefController.CreateThiefCutsceneMap());

            // These placeholders are what the InfoText case substitutes later; [Guard1] and
            // [Guard2] are added only when a ThiefEncounterGuard cutscene runs.
            Cutscene = new Cutscene();
            Cutscene.SetContent("[Artifact]", _artifactId);
            Cutscene.SetContent("[Thief]", _thiefCharacterId);
            Cutscene.SetContent("[DefendGuard]", _guardSuccessCharacterId);

            var artifact = ArtifactService.GetUserArtifact(_artifactId);
            _isWallArtifact = artifact != null && artifact.Type == "Wall";
            Cutscene.SetContent("[IsWallArtifact]", _isWallArtifact ? 1 : 0);
            Cutscene.SetContent("[AttackType]", _attackType);
            Cutscene.SetContent("[BreakInType]", _breakInType);
            Cutscene.SetContent("[StealType]", _stealType);
            // Map cutscenes report completion through this callback, which advances to the next
            // slide.
            Cutscene.OnFinishCb = OnCutsceneFinished;

            // Starts at the smallest Sequence. Min would throw on an empty script, but that case
            // has already returned.
            _currentScriptSequence = Script.Min(x => x.Sequence);
            LoadScriptSequence(_currentScriptSequence);

            // Runs after the first slide has set the button, so the can_skip parameter overrides
            // that slide's CanSkip; later slides set the button themselves.
            BtnSkip.gameObject.SetActive(_canSkip);

            SoundManager.PlayMusic("ThiefTheme");
            UIAnimation.PlayShowAnimation();
        }

        /// <summary>
        /// Unloads the map, then marks a tutorial flag finished when the script that just played is
        /// that tutorial's script and the tutorial as a whole is not yet finished.
        /// </summary>
        public override void OnLeaveView()
        {
            base.OnLeaveView();

            MapCutsceneViewInstance.UnloadAll();

            if (!TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial))
            {
                if (!TutorialController.IsTutorialFinished(TutorialFlag.StolenMonaLisa) && _scriptId == ScriptSlide.TutorialThiefScriptId)
                {
                    TutorialController.FinishTutorial(TutorialFlag.StolenMonaLisa);
                }

                if (!TutorialController.IsTutorialFinished(TutorialFlag.ThiefCardCutscene) && _scriptId == ScriptSlide.TutorialThiefCardScriptId)
                {
                    TutorialController.FinishTutorial(TutorialFlag.ThiefCardCutscene);
                }
            }
        }

        /// <summary>
        /// Fills empty guard slots from the front of _guardIdList, then picks the branch. Example:
        /// list [5, 7] and success guard 7 give guardId1 5 and guardId2 7; the swap then makes
        /// guard 7 slot one, so the catching guard always speaks as [Guard1], and the branch
        /// becomes thief-lose. A success guard missing from the pair gives thief-win.
        /// </summary>
        private void LoadGuards(int guardId1 = 0, int guardId2 = 0)
        {
            if (guardId1 == 0 && _guardIdList.Count > 0)
            {
                guardId1 = _guardIdList[0];
                _guardIdList.RemoveAt(0);
            }
            if (guardId2 == 0 && _guardIdList.Count > 0)
            {
                guardId2 = _guardIdList[0];
                _guardIdList.RemoveAt(0);
            }

            if (_guardSuccessCharacterId > 0)
            {
                if (_guardSuccessCharacterId == guardId1)
                {
                    _branch = CutsceneType.ThiefLoseBranch;
                }
                else if (_guardSuccessCharacterId == guardId2)
                {
                    var guardId = guardId1;
                    guardId1 = guardId2;
                    guardId2 = guardId;
                    _branch = CutsceneType.ThiefLoseBranch;
                }
                else
                {
                    _branch = CutsceneType.ThiefWinBranch;
                }
            }
            else
            {
                _branch = CutsceneType.ThiefWinBranch;
            }

            _guardId1 = guardId1;
            _guardId2 = guardId2;

            // With a guard present, the next slide plays. Otherwise it jumps to the CheckGuards
            // slide, which advances past the guard loop because the list is empty. First throws if
            // no slide has that action.
            if (_guardId1 > 0)
            {
                _currentScriptSequence++;
                LoadScriptSequence(_currentScriptSequence);
            }
            else    //no remaining guard left
            {
                _currentScriptSequence = Script.Where(x => x.Action == "CheckGuards").First().Sequence;
                LoadScriptSequence(_currentScriptSequence);
            }
        }

        /// <summary>
        /// Loops back to the LoadGuards slide while ids remain, so guards appear in pairs until the
        /// list runs out; otherwise it moves to the next slide.
        /// </summary>
        private void CheckGuards()
        {
            if (_guardIdList != null && _guardIdList.Count > 0)
            {
                var loadGuardSlide = Script.Where(x => x.Action == "LoadGuards").First();
                _currentScriptSequence = loadGuardSlide.Sequence;
            }
            else
            {
                _currentScriptSequence++;
            }
            LoadScriptSequence(_currentScriptSequence);
        }

        /// <summary>
        /// Puts the user's artifact prefab into the exhibit slot, then advances to the next slide.
        /// </summary>
        private void LoadArtifact()
        {
            var artifactObj = ArtifactService.GetUserArtifact(_artifactId);

            MapCutsceneViewInstance.SetArtifact(ArtifactExhibitId, artifactObj.Artifact.Prefab, artifactObj.Type);

            _currentScriptSequence++;
            LoadScriptSequence(_currentScriptSequence);
        }

        /// <summary>
        /// Takes the first slide with this sequence whose Branch is 0 or the current branch. If
        /// none matches, the view closes, so a gap in sequence numbers ends the cutscene as well as
        /// the script end.
        /// </summary>
        public void LoadScriptSequence(int sequence)
        {
            if (Script == null)
            {
                return;
            }

            _currentScriptSlide = Script.Where(x => x.Sequence == sequence && (x.Branch == 0 || x.Branch == _branch)).FirstOrDefault();
            if (_currentScriptSlide != null)
            {
                // Each slide decides whether skipping is allowed while it is shown.
                BtnSkip.gameObject.SetActive(_currentScriptSlide.CanSkip);

                HideDialogueBubble();
                HideInfoText();

                // Action and Cutscene slides advance through callbacks; Dialogue and InfoText wait
                // for OnScreenClicked.
                switch (_currentScriptSlide.Type)
                {
                    case "Action":
                        PerformCutsceneAction(_currentScriptSlide.Action);
                        break;
                    case "Cutscene":
                        // Removes the dialogue portrait so it does not stay over the map cutscene.
                        CharacterContainer.UnloadCharacter();
                        Cutscene.SetCutsceneType(_currentScriptSlide.Cutscene);

                        switch (Cutscene.Type)
                        {
                            case "ThiefEncounterGuard":
                                Cutscene.SetContent("[Guard1]", _guardId1);
                                Cutscene.SetContent("[Guard2]", _guardId2);
                                break;
                        }

                        MapCutsceneViewInstance.PlayCutscene(Cutscene);
                        break;
                    case "Dialogue":
                        // TranslationKey is a format string whose {0} is the speaker's character
                        // id. The thief is drawn on the left, [Guard1] on the right, and other
                        // speakers show nothing.
                        switch (_currentScriptSlide.Speaker)
                        {
                            case "[Guard1]":
                                ShowDialogue(TranslationService.GetTranslatedText(string.Format(_currentScriptSlide.TranslationKey, _guardId1)), _guardId1);
                                break;
                            case "[Thief]":
                                ShowDialogue(TranslationService.GetTranslatedText(string.Format(_currentScriptSlide.TranslationKey, _thiefCharacterId)), _thiefCharacterId, true);
                                break;
                        }
                        break;
                    case "InfoText":
                        var translationKey = _currentScriptSlide.TranslationKey;
                        // Picks the stunt variant by guard count. Example: _guardId2 of 9 gives
                        // "ThiefStuntMessage2", and 0 gives "ThiefStuntMessage1".
                        if (translationKey == "ThiefStuntMessage")
                        {
                            translationKey = string.Format("{0}{1}", translationKey, (_guardId2 > 0 ? 2 : 1));
                        }

                        var message = TranslationService.GetTranslatedText(translationKey);
                        // Each placeholder becomes a translated name built from the stored id.
                        // Example: artifact id 3 looks up "Artifact_3".
                        message = message.Replace("[Guard1]", TranslationService.GetTranslatedText(string.Format("Character_{0}", Cutscene.GetContent("[Guard1]"))))
                            .Replace("[Guard2]", TranslationService.GetTranslatedText(string.Format("Character_{0}", Cutscene.GetContent("[Guard2]"))))
                            .Replace("[Thief]", TranslationService.GetTranslatedText(string.Format("Character_{0}", Cutscene.GetContent("[Thief]"))))
                            .Replace("[DefendGuard]", TranslationService.GetTranslatedText(string.Format("Character_{0}", Cutscene.GetContent("[DefendGuard]"))))
                            .Replace("[Artifact]", TranslationService.GetTranslatedText(string.Format("Artifact_{0}", Cutscene.GetContent("[Artifact]"))));
                        ShowText(message);
                        break;
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Shared advance step for cutscene completion and for unknown actions.
        /// </summary>
        public void OnCutsceneFinished()
        {
            _currentScriptSequence++;
            LoadScriptSequence(_currentScriptSequence);
        }

        /// <summary>
        /// Action names come from the script; any other name simply moves on to the next slide.
        /// </summary>
        private void PerformCutsceneAction(string action)
        {
            switch (action)
            {
                case "LoadGuards":
                    LoadGuards();
                    break;
                case "CheckGuards":
                    CheckGuards();
                    break;
                case "LoadArtifact":
                    LoadArtifact();
                    break;
                default:
                    OnCutsceneFinished();
                    break;
            }
        }

        /// <summary>
        /// Fills the bubble text with [NEW_LINE] turned into real line breaks and places the bubble
        /// and portrait on one side. It plays the current slide's animation and pops the bubble
        /// 0.8, 1.1, 1.0 with a 0.1 s hold. BtnScreen is enabled only when the pop completes, so
        /// taps cannot cut it short.
        /// </summary>
        public void ShowDialogue(string message, int characterId, bool isLeftSide = false)
        {
            DialogueBubble.TextBidAmount.text = message.Replace("[NEW_LINE]", Environment.NewLine);
            // A running pop is killed rather than completed, so its OnComplete does not enable the
            // screen button early.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }
            DialogueBubble.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            DialogueBubble.gameObject.SetActive(true);

            if (isLeftSide)
            {
                DialogueBubble.transform.localPosition = new Vector3(85, -152.4f, 0);
                DialogueBubble.SetTail(UITextBubble.Direction.Left);
                CharacterContainer.transform.localPosition = new Vector3(-180, -360, 0);
                // Keeps the magnitude of the x scale and forces it negative on the left and
                // positive on the right, mirroring the portrait toward the bubble.
                float newScale = CharacterContainer.transform.localScale.x;
                if (newScale > 0)
                {
                    newScale = -newScale;
                }

                CharacterContainer.transform.localScale = new Vector3(newScale,
                    CharacterContainer.transform.localScale.y,
                    CharacterContainer.transform.localScale.z);
            }
            else
            {
                DialogueBubble.transform.localPosition = new Vector3(-85, -152.4f, 0);
                DialogueBubble.SetTail(UITextBubble.Direction.Right);
                CharacterContainer.transform.localPosition = new Vector3(180, -360, 0);
                float newScale = CharacterContainer.transform.localScale.x;
                if (newScale < 0)
                {
                    newScale = -newScale;
                }

                CharacterContainer.transform.localScale = new Vector3(newScale,
                    CharacterContainer.transform.localScale.y,
                    CharacterContainer.transform.localScale.z);

            }
            CharacterContainer.LoadCharacter(characterId);
            // Reads _currentScriptSlide, so this expects a slide to be current when it is called.
            CharacterContainer.PlayAnimation(_currentScriptSlide.Animation, true, false);

            _seq = DOTween.Sequence();
            _seq.Append(DialogueBubble.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.1f).SetEase(Ease.Linear));
            _seq.Append(DialogueBubble.transform.DOScale(new Vector3(1f, 1f, 1f), 0.05f).SetEase(Ease.Linear));
            _seq.AppendInterval(0.1f);
            _seq.OnComplete(() =>
            {
                BtnScreen.gameObject.SetActive(true);
            });

            _seq.Play();

            PlayArrowAnimation(BubbleArrowContainer);
        }

        /// <summary>
        /// Same pop and tap gating as ShowDialogue, but for the centered info text box with its own
        /// arrow.
        /// </summary>
        public void ShowText(string message)
        {
            TextInfo.text = message.Replace("[NEW_LINE]", Environment.NewLine);
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }
            ImageInfoTextBg.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            ImageInfoTextBg.gameObject.SetActive(true);
            _seq = DOTween.Sequence();
            _seq.Append(ImageInfoTextBg.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.1f).SetEase(Ease.Linear));
            _seq.Append(ImageInfoTextBg.transform.DOScale(new Vector3(1f, 1f, 1f), 0.05f).SetEase(Ease.Linear));
            _seq.AppendInterval(0.1f);
            _seq.OnComplete(() =>
            {
                BtnScreen.gameObject.SetActive(true);
            });

            _seq.Play();

            PlayArrowAnimation(InfoTextArrowContainer);
        }

        /// <summary>
        /// Kill(true) finishes the previous arrow sequence before a new one starts, so only one bob
        /// loop runs. The new loop moves the arrow up 3 units, holds it 20 frames, moves it back
        /// and repeats with yoyo forever.
        /// </summary>
        public void PlayArrowAnimation(RectTransform rectTransform)
        {
            if (_seqYellowArrow != null && _seqYellowArrow.IsPlaying())
            {
                _seqYellowArrow.Kill(true);
            }

            _seqYellowArrow = DOTween.Sequence();
            _seqYellowArrow.Append(rectTransform.DOLocalMoveY(rectTransform.localPosition.y + 3, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.Linear));
            _seqYellowArrow.AppendInterval(LORVAFENEffect.FrameToSec(20));
            _seqYellowArrow.Append(rectTransform.DOLocalMoveY(rectTransform.localPosition.y, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.Linear));
            _seqYellowArrow.SetLoops(-1, LoopType.Yoyo);
            _seqYellowArrow.Play();
        }

        /// <summary>
        /// Ignores taps while a pop tween runs or a map cutscene is playing; otherwise it advances
        /// one slide.
        /// </summary>
        public void OnScreenClicked()
        {
            if ((_seq != null && _seq.IsPlaying()) || _currentScriptSlide.Type == "Cutscene")
            {
                return;
            }

            //tracking
            if (!TutorialController.IsTutorialFinished(TutorialFlag.EndTutorial))
            {
                // The hard-coded sequence numbers belong to the tutorial scripts. The event is
                // sent for the slide being left, because the sequence has not advanced yet.
                if (!TutorialController.IsTutorialFinished(TutorialFlag.StolenMonaLisa) && _scriptId == ScriptSlide.TutorialThiefScriptId)
                {
                    switch (_currentScriptSequence)
                    {
                        case 2:
                            TrackEventService.TrackEvent("funnel_a_tutorial_028_brokeintomuseum", StatService.SessionCount.ToString());
                            break;
                        case 15:
                            TrackEventService.TrackEvent("funnel_a_tutorial_029_goodstuff", StatService.SessionCount.ToString());
                            break;
                        case 17:
                            TrackEventService.TrackEvent("funnel_a_tutorial_030_takeeverything", StatService.SessionCount.ToString());
                            break;
                        case 18:
                            TrackEventService.TrackEvent("funnel_a_tutorial_031_ohnosilverfox", StatService.SessionCount.ToString());
                            break;
                    }
                }
                else if (!TutorialController.IsTutorialFinished(TutorialFlag.ThiefCardCutscene) && _scriptId == ScriptSlide.TutorialThiefCardScriptId)
                {
                    switch (_currentScriptSequence)
                    {
                        case 2:
                            TrackEventService.TrackEvent("funnel_a_tutorial_042_silvercard", StatService.SessionCount.ToString());
                            break;
                    }
                }
            }

            _currentScriptSequence++;
            LoadScriptSequence(_currentScriptSequence);
            // Hidden after the next slide loads; that slide's pop tween re-enables it only when it
            // completes.
            BtnScreen.gameObject.SetActive(false);
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
        }

        public void HideInfoText()
        {
            ImageInfoTextBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Also unloads the portrait, so hiding the bubble leaves no character on screen.
        /// </summary>
        public void HideDialogueBubble()
        {
            DialogueBubble.gameObject.SetActive(false);
            CharacterContainer.UnloadCharacter();
        }

        /// <summary>
        /// With a catching guard, it plays the shortcut battle result and then OnWinSkipFinished.
        /// Otherwise it places the artifact, plays the shortcut take animation and then
        /// OnLoseSkipFinished.
        /// </summary>
        public void OnSkipClicked()
        {
            BtnSkip.gameObject.SetActive(false);
            HideDialogueBubble();
            HideInfoText();

            if (_guardSuccessCharacterId > 0)
            {
                MapCutsceneViewInstance.PlayShortcutThiefBattleResultAnimation(_thiefCharacterId, _guardSuccessCharacterId, 0, OnWinSkipFinished);
            }
            else
            {
                var artifactObj = ArtifactService.GetUserArtifact(_artifactId);

                MapCutsceneViewInstance.SetArtifact(ArtifactExhibitId, artifactObj.Artifact.Prefab, artifactObj.Type);

                MapCutsceneViewInstance.PlayShortcutThiefTakeArtifactAnimation(_thiefCharacterId, 0, _isWallArtifact, OnLoseSkipFinished, _stealType);
            }
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
        }

        /// <summary>
        /// Forces the thief-win branch and jumps to its skip-target slide; if no slide has that
        /// target, the index is 0 and usually matches nothing, which closes the view.
        /// </summary>
        public void OnLoseSkipFinished()
        {
            _branch = CutsceneType.ThiefWinBranch;
            _currentScriptSequence = _skipThiefWinIndex;
            LoadScriptSequence(_currentScriptSequence);
        }

        /// <summary>
        /// LoadGuards puts the success guard in slot one, sets the thief-lose branch and then
        /// increments. Example: a skip index of 20 loads slide 21, the one after the skip target.
        /// </summary>
        public void OnWinSkipFinished()
        {
            _currentScriptSequence = _skipThiefLoseIndex;
            LoadGuards(_guardSuccessCharacterId, 0);
        }

        /// <summary>
        /// Stops the arrow loop before the hide animation, then returns to the game view once that
        /// animation ends.
        /// </summary>
        public void Close()
        {
            if (_seqYellowArrow != null && _seqYellowArrow.IsPlaying())
            {
                _seqYellowArrow.Kill(true);
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                ViewManager.GoToGameView();
            });
        }
    }
}
