/*
 * A keyboard-driven debug console. Its Update method adds or spends currencies, forces auction
 * bids, advances the trend and auction-house timers, spawns requests, unlocks caretakers, grants
 * artifacts, switches the translation language, and speeds up the game clock while F12 is held.
 * Z+P toggles an overlay of auction participant stats: ShowAuctionNpcStats builds and places one
 * DebugAuctionNpc widget per participant, and LateUpdate refreshes the visible widgets every frame
 * until no auction is current. Home toggles an immediate-mode form, drawn from OnGUI, that parses
 * thief cutscene parameters and starts the cutscene through ViewManager. The controller and
 * service properties must be assigned before Update runs, because they are used without null
 * checks.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.Views;
using UnityEngine;

public class DebugView : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned once for each participant slot. The clones are kept in _debugAuctionNpcList
    /// and reused on later shows.
    /// </summary>
    public DebugAuctionNpc DebugAuctionNpcPrefab;
    /// <summary>
    /// True while the auction overlay is on. Z+P flips it, and LateUpdate clears it when no auction
    /// is current.
    /// </summary>
    private bool _showAuctionData = false;
    /// <summary>
    /// Found on the first successful ShowAuctionNpcStats call. A non-null value means the widget
    /// list and the front layer were already set up.
    /// </summary>
    private MapAuctionView _auctionView;
    private List<DebugAuctionNpc> _debugAuctionNpcList;
    private Transform _frontLayer;
    public IPath MapPath { get; set; }
    public IMapActionController MapActionController { get; set; }
    public Vector3 Delta { get; set; }

    public AuctionPreviewArtController AuctionController { get; set; }
    public TrendController TrendController { get; set; }
    public AuctionHouseNoFakeController AuctionHouseNoFakeController { get; set; }
    public RequestController RequestController { get; set; }
    public CaretakerController CaretakerController { get; set; }
    public UserService UserService { get; set; }
    public ViewManager ViewManager { get; set; }
    public ArtifactController ArtifactController { get; set; }
    public ThiefController ThiefController { get; set; }

    /// <summary>
    /// Toggled by Home. OnGUI draws the steal form only while this is true.
    /// </summary>
    private bool _isShowThiefDebug = false;

    /// <summary>
    /// These strings back the steal form's text fields. When a field fails to parse on Play Scene,
    /// it is reset to its initial value here.
    /// </summary>
    private string _stealArtifactId = "1037";
    private string _stealThiefId = "107";
    private string _stealDefendGuardId = "0";
    /// <summary>
    /// Guard ids separated by newlines, one id per line of the text area.
    /// </summary>
    private string _stealAllGuardIdList = "505\n102\n108";
    private string _attackType = "1";
    private string _breakInType = "1";
    private string _stealType = "1";

    /// <summary>
    /// Each block checks GetKeyUp, so it fires once, on the frame the key is released. Chords with
    /// Z need Z held at that moment. The blocks are independent, so several can fire in the same
    /// frame.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            // If Shift is held when the key is released, the amount is spent instead of gained.
            // Spend is called with true as its third argument.
            if (Input.GetKey(KeyCode.LeftShift))
            {
                UserService.Spend("Coin", 1000000, true);
            }
            else
            {
                UserService.GainCurrency(Currency.Coin, 1000000);
            }
            // Only the coin block refreshes the auction wallet display.
            AuctionController.UpdatePlayerWallet();
        }

        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
                UserService.Spend("Gem", 100, true);
            }
            else
            {
                UserService.GainCurrency(Currency.Gem, 100);
            }
        }

        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
                UserService.Spend("Ticket", 1, true);
            }
            else
            {
                UserService.GainCurrency(Currency.Ticket, 1);
            }
        }

        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            if (AuctionController.CurrentAuction != null)
            {
                // Places a cheat bid at the current auction's MaxAIBuyPrice. Nothing happens when
                // no auction is current.
                AuctionController.PlaceBid(AuctionController.PlayerEntity, AuctionController.CurrentAuction.MaxAIBuyPrice, BidType.Cheat);
            }
        }

        if (Input.GetKeyUp(KeyCode.T) && Input.GetKey(KeyCode.Z))
        {
            // Advances the trend clock by the whole of TrendRemainTime in a single call.
            TrendController.ProgressTime(TrendController.TrendRemainTime);
        }

        if (Input.GetKeyUp(KeyCode.Alpha8))
        {
            // Each press of 8 advances the auction-house clock by 600.
            AuctionHouseNoFakeController.ProgressTime(600);
        }

        if (Input.GetKeyUp(KeyCode.P) && Input.GetKey(KeyCode.Z))
        {
            _showAuctionData = !_showAuctionData;
            if (_showAuctionData)
            {
                ShowAuctionNpcStats();
            }
            else
            {
                HideAuctionNpcStats();
            }
        }

        if (Input.GetKeyUp(KeyCode.R) && Input.GetKey(KeyCode.Z))
        {
            RequestController.AttemptSpawnRequest();
        }

        if (Input.GetKeyUp(KeyCode.C) && Input.GetKey(KeyCode.Z))
        {
            // Calls UnlockCaretaker for every caretaker in the user's caretaker list.
            var ucList = CaretakerController.GetUserCaretakerList();
            foreach (var uc in ucList)
            {
                CaretakerController.UnlockCaretaker(uc.CaretakerId);
            }
        }

        if (Input.GetKeyUp(KeyCode.A) && Input.GetKey(KeyCode.Z))
        {
            var uaList = ArtifactController.GetUserArtifactList();
            foreach (var ua in uaList)
            {
                // Calls GainArtifact for every artifact in the user's list, passing "None" and 0
                // as the last two arguments.
                ArtifactController.GainArtifact(ua.Id, "None", 0);
            }
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad0))
        {
            // Every language chord sets the language first and then refreshes the text of all
            // views, so the switch shows immediately.
            GameLogicController.Instance.TranslationService.SetLanguage("CheatTestLanguage");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad1))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("ENG");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad2))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("CH");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad3))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("ZH");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad4))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("KO");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad5))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("JP");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad6))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("DE");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        if (Input.GetKey(KeyCode.Z) && Input.GetKeyUp(KeyCode.Keypad7))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("FR");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        // Test Lang
        if (Input.GetKeyUp(KeyCode.PageDown))
        {
            GameLogicController.Instance.TranslationService.SetLanguage("CheatTestLanguage");
            GameLogicController.Instance.ViewManager.UpdateAllViewTranslation();
        }

        //reset Free Gacha
        if (Input.GetKeyUp(KeyCode.F8))
        {
            GameLogicController.Instance.CheatController.CheatResetFreeGacha();
        }

        if (Input.GetKeyUp(KeyCode.Home))
        {
            _isShowThiefDebug = !_isShowThiefDebug;
        }

        // The time scale is 100 while F12 is held and 1 on any other frame. Any Time.timeScale set
        // elsewhere is therefore overwritten every frame.
        if (Input.GetKey(KeyCode.F12))
        {
            Time.timeScale = 100;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Only deactivates the widgets. They stay in the list so the next show can reuse them.
    /// </summary>
    public void HideAuctionNpcStats()
    {
        if (_auctionView != null && _debugAuctionNpcList != null)
        {
            foreach (var dan in _debugAuctionNpcList)
            {
                dan.gameObject.SetActive(false);
            }
        }
    }

    public void ShowAuctionNpcStats()
    {
        // Lazy setup. If no MapAuctionView exists yet, it returns before creating the list, so a
        // later call tries again.
        if (_auctionView == null)
        {
            var avObj = GameObject.FindObjectOfType<MapAuctionView>();
            if (avObj == null)
            {
                return;
            }

            _auctionView = avObj.GetComponent<MapAuctionView>();
            if (_auctionView == null)
            {
                return;
            }

            _debugAuctionNpcList = new List<DebugAuctionNpc>();
            // Needs a scene object named "Canvas" with a child named "FrontLayerContainer". The
            // widgets are parented there.
            _frontLayer = GameObject.Find("Canvas").transform.Find("FrontLayerContainer");
        }

        if (AuctionController.CurrentAuction != null)
        {
            var pList = AuctionController.CurrentAuction.ParticipantList;
            // Widget i shows participant i. A missing widget is instantiated and appended, so the
            // list only grows.
            for (int i = 0; i < pList.Count; i++)
            {
                DebugAuctionNpc dan = null;
                if (i >= _debugAuctionNpcList.Count)
                {
                    dan = GameObject.Instantiate<DebugAuctionNpc>(DebugAuctionNpcPrefab, _frontLayer).GetComponent<DebugAuctionNpc>();
                    _debugAuctionNpcList.Add(dan);
                }
                else
                {
                    dan = _debugAuctionNpcList[i];
                }

                dan.SetData(pList[i]);
                var npc = pList[i];

                // The widget is placed at the participant's slot and then raised 200 local units
                // so it sits above that slot.
                _auctionView.SetParticipantPosition(i, dan.gameObject);
                var pos = dan.transform.localPosition;
                pos.y += 200;
                dan.transform.localPosition = pos;
                dan.gameObject.SetActive(true);
            }

            // Hides the widgets past the participant count. For example, with 5 widgets and 3
            // participants, indices 3 and 4 are hidden.
            for (int i = pList.Count; i < _debugAuctionNpcList.Count; i++)
            {
                _debugAuctionNpcList[i].gameObject.SetActive(false);
            }
        }
    }

    

    /// <summary>
    /// Must be called from OnGUI, because GUI calls only work there. Rows are Screen.height/30 tall
    /// and Screen.width/5 wide, start at half the screen height, and count is the row index. At a
    /// height of 1080, rows are 36 px and start at y 540. The guard list fills rows 3 to 8, Break
    /// In Type is at row 9 (y 864), and the button is at row 12 (y 972).
    /// </summary>
    public void ShowStealDebugStats()
    {
        int count = 0;
        int width = Screen.width / 5;
        int height = Screen.height / 30;
        int guardListRange = 6;

        int posOffset = Screen.height / 2;

        // This style object belongs to the skin, so the font size and white text also apply to
        // other text fields drawn with this skin.
        GUIStyle style = GUI.skin.FindStyle("textfield");
        style.fontSize = height / 2;
        style.normal.textColor = Color.white;

        _stealArtifactId = GUI.TextField(new Rect(0, posOffset + count * height, width, height), _stealArtifactId, style);
        // Each label starts halfway across the row and overlaps the right half of its field.
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Artifact", style);
        count++;

        _stealThiefId = GUI.TextField(new Rect(0, posOffset + count * height, width, height), _stealThiefId, style);
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Thief", style);
        count++;

        _stealDefendGuardId = GUI.TextField(new Rect(0, posOffset + count * height, width, height), _stealDefendGuardId, style);
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Defend Guard", style);
        count++;

        _stealAllGuardIdList = GUI.TextArea(new Rect(0, posOffset + count * height, width, height * guardListRange), _stealAllGuardIdList, style);
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Guard List", style);
        // The text area spans guardListRange rows, so the next row index jumps by that amount.
        count+=guardListRange;

        _breakInType = GUI.TextField(new Rect(0, posOffset + count * height, width, height), _breakInType, style);
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Break In Type", style);
        count++;

        _attackType = GUI.TextField(new Rect(0, posOffset + count * height, width, height), _attackType, style);
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Attack Type", style);
        count++;

        _stealType = GUI.TextField(new Rect(0, posOffset + count * height, width, height), _stealType, style);
        GUI.Label(new Rect((width / 2f), posOffset + count * height, width, height), "Steal Type", style);
        count++;

        if (GUI.Button(new Rect(0, posOffset + count * height, width, height), "Play Scene", style))
        {
            int artifactId = 0;
            int thiefId = 0;
            int defendGuardId = 0;
            int attackType = 0;
            int breakInType = 0;
            int stealType = 0;

            List<int> allGuardIdList = new List<int>();

            // Fields are checked in order. The first one that fails is reset to its default and a
            // warning is logged, and the click is abandoned, so the user must press again.
            if (!int.TryParse(_stealArtifactId, out artifactId))
            {
                _stealArtifactId = "1037";
                Debug.LogWarning("incorrect artifact value");
                return;
            }

            if (!int.TryParse(_stealThiefId, out thiefId))
            {
                _stealThiefId = "107";
                Debug.LogWarning("incorrect thief value");
                return;
            }

            if (!int.TryParse(_stealDefendGuardId, out defendGuardId))
            {
                _stealDefendGuardId = "0";
                Debug.LogWarning("incorrect defend guard value");
                return;
            }

            if (!int.TryParse(_attackType, out attackType))
            {
                _attackType = "1";
                Debug.LogWarning("incorrect attack type value");
                return;
            }

            if (!int.TryParse(_breakInType, out breakInType))
            {
                _breakInType = "1";
                Debug.LogWarning("incorrect break-in type value");
                return;
            }

            if (!int.TryParse(_stealType, out stealType))
            {
                _stealType = "1";
                Debug.LogWarning("incorrect steal type value");
                return;
            }

            // Empty lines, such as the one after a trailing newline, fail to parse and are skipped
            // by the IsNullOrEmpty check.
            var guardIdStringList = _stealAllGuardIdList.Split('\n');

            foreach (var idString in guardIdStringList)
            {
                int guardId = 0;
                if (int.TryParse(idString, out guardId))
                {
                    // A numeric id is accepted only if GetUserCaretaker returns a caretaker for
                    // it. Otherwise the id text is removed from the list string and the click
                    // aborts.
                    var caretaker = CaretakerController.GetUserCaretaker(guardId);
                    if (caretaker != null)
                    {
                        allGuardIdList.Add(guardId);
                    }
                    else
                    {
                        _stealAllGuardIdList = _stealAllGuardIdList.Replace(idString, string.Empty);
                        Debug.LogWarning("incorrect defend list id value");
                        return;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(idString))
                    {
                        // A non-numeric, non-empty line is removed together with the newline after
                        // it.
                        _stealAllGuardIdList = _stealAllGuardIdList.Replace(idString + "\n", string.Empty);
                        Debug.LogWarning("incorrect defend list id value");
                        return;
                    }
                }
            }

            // Guards are passed in the order they appear in the list, and true is passed after the
            // defend guard id.
            ViewManager.GoToThiefCutsceneView(ScriptSlide.ThiefScriptId, artifactId, thiefId, allGuardIdList, defendGuardId, true, attackType, breakInType, stealType);
        }
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, and the form is drawn on each call while
    /// toggled on.
    /// </summary>
    public void OnGUI()
    {
        if (_isShowThiefDebug)
        {
            ShowStealDebugStats();
        }
    }

    public void LateUpdate()
    {
        // Runs after Update, so a toggle made this frame is honoured. When the auction ends, the
        // overlay switches itself off.
        if(_showAuctionData)
        {
            if (AuctionController.CurrentAuction == null)
            {
                _showAuctionData = false;
                HideAuctionNpcStats();
                return;
            }

            // Only active widgets are updated, so hidden extra widgets are skipped.
            foreach (var dan in _debugAuctionNpcList)
            {
                if(dan.gameObject.activeSelf)
                {
                    dan.UpdateElement();
                }
            }

        }
    }
}
