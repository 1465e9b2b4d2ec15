/*
 * Lets the player pick one of two starting characters and type a name. Init caches the male and
 * female start ids. OnEnterView shows both previews unselected, greys the okay button and fills in
 * the default name. Clicking a character selects it, enables okay and records its id; okay then
 * saves the trimmed name and the character and closes. Closing unloads both previews, plays the
 * hide animation, then goes to the game view and runs any callback passed under OnCloseCbKey.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using LORVAFEN.UI;
using LORVAFEN.Service;
using LORVAFEN.Controllers;

namespace LORVAFEN.Views {
  public class SelectCharacterView : DefaultView {
    /// <summary>
    /// Param key for an optional System.Action run after the view closes. The value must be of that
    /// type or the cast throws.
    /// </summary>
    public const string OnCloseCbKey   = "on_close_cb";
    
    //Components
    public SelectCharacterContainer SelectContainerMale;
    public SelectCharacterContainer SelectContainerFemale;
    public UIButton BtnOkay;
    public InputField InputFieldName;
    public UIAnimationClip UIAnimation;
    
    private IUserDataService UserDataService { get; set; }

    private int _startCharacterMaleId;
    private int _startCharacterFemaleId;
    /// <summary>
    /// Set only by the two character click handlers; okay stays greyed until one of them runs.
    /// </summary>
    private int _chosenCharacterId;
    
    private System.Action _onCloseCb;
    
    public override void Init() {
      UserDataService = GameLogicController.Instance.UserDataService;
      ICharacterController characterController = GameLogicController.Instance.CharacterController;
      
      SelectContainerMale.Init(characterController);
      SelectContainerFemale.Init(characterController);
      
      _startCharacterMaleId = characterController.StartCharacterMaleId;
      _startCharacterFemaleId = characterController.StartCharacterFemaleId;
    }

    public override void OnEnterView(Dictionary<string, object> param = null) {
      base.OnEnterView(param);
      
      if(param != null && param.ContainsKey(OnCloseCbKey)) {
        _onCloseCb = (System.Action)param[OnCloseCbKey];
      }
      
      SelectContainerMale.SetSelected(false);
      SelectContainerMale.LoadCharacter(_startCharacterMaleId);
      SelectContainerFemale.SetSelected(false);
      SelectContainerFemale.LoadCharacter(_startCharacterFemaleId);
      
      BtnOkay.SetButtonState(false, UIConfig.UIButtonColor.Grey);
      
      InputFieldName.text = TranslationService.GetTranslatedText("UI_DefaultName");
      
      UpdateTranslateText();
      
      UIAnimation.PlayShowAnimation();
    }

    public override void Back() {
      base.Back();
      
      OnClose();
    }

    public void OnClose() {
      if(UIAnimation.IsPlaying) {
        return;
      }
      
      // The previews are unloaded before the hide animation starts. The callback runs only after
      // the switch to the game view.
      SelectContainerMale.UnloadCharacter();
      SelectContainerFemale.UnloadCharacter();
      
      UIAnimation.PlayHideAnimation(() => {
        ViewManager.GoToGameView();
        
        if(_onCloseCb != null) {
          _onCloseCb();
        }
      });
    }

    public override void UpdateTranslateText() {
      base.UpdateTranslateText();
    }

    public void OnMaleCharacterClicked() {
      if(UIAnimation.IsPlaying) {
        return;
      }

      // Selecting one side always deselects the other, so only one preview shows as chosen.
      SelectContainerMale.SetSelected(true);
      SelectContainerFemale.SetSelected(false);
      
      BtnOkay.SetButtonState(true, UIConfig.UIButtonColor.Green);
      
      _chosenCharacterId = _startCharacterMaleId;
      
      SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
      
      SelectContainerMale.CharacterContainer.PlayAnimation("KnowledgeAppreciateFront", true, false);
    }

    public void OnFemaleCharacterClicked() {
      if(UIAnimation.IsPlaying) {
        return;
      }
      
      SelectContainerMale.SetSelected(false);
      SelectContainerFemale.SetSelected(true);

      BtnOkay.SetButtonState(true, UIConfig.UIButtonColor.Green);
      
      _chosenCharacterId = _startCharacterFemaleId;
      
      SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
      
      SelectContainerFemale.CharacterContainer.PlayAnimation("KnowledgeAppreciateFront", true, false);
    }
    
    public void OnOkayClicked() {
      if(UIAnimation.IsPlaying) {
        return;
      }

      // The name is stored trimmed of surrounding whitespace. The sound below plays after OnClose
      // has already started the hide animation.
      UserDataService.SetUserName(InputFieldName.text.Trim());
      UserDataService.SetUserCharacter(_chosenCharacterId);
      
      OnClose();
      
      SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
    }
  }
}
