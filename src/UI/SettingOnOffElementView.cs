/*
 * Settings row with an on/off toggle. SetOffOn switches the background sprite and outline colour,
 * sets the label, and slides the toggle image to its on or off position, either animated or at
 * once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using LORVAFEN.Controllers;

public class SettingOnOffElementView : SettingElementView {
  public Image ImageToggleBg;
  public Text TextToggle;
  public BetterTextOutline TextOutlineToggle;
  
  [Header("Config")]
  public Sprite SpriteToggleYes;
  public Sprite SpriteToggleNo;
  
  public Color ColorOutlineYes;
  public Color ColorOutlineNo;
  
  private Sequence _seq;
  
  public void SetOffOn(bool isOn, string toggleText, bool isAnimate = false) {
    ImageToggleBg.sprite = isOn ? SpriteToggleYes : SpriteToggleNo;
    TextOutlineToggle.effectColor = isOn ? ColorOutlineYes : ColorOutlineNo;
    
    TextToggle.text = toggleText;
    
    // The toggle image sits at local x 30 when on and at -30 when off. Its y and z are kept.
    float deltaX = isOn ? 30.0f : -30.0f;

    // A running slide is stopped first, so a quick second toggle does not end up fighting the
    // first one.
    if(_seq != null && _seq.IsPlaying()) {
      _seq.Kill();
    }

    if(isAnimate) {
      _seq = DOTween.Sequence();
      // Slides over 0.33 seconds, with pixel snapping turned on.
      _seq.Append(ImageToggleBg.rectTransform.DOLocalMoveX(deltaX, 0.33f, true));
      _seq.Play();
    } else {
      ImageToggleBg.rectTransform.localPosition = new Vector3(deltaX,
                                  ImageToggleBg.rectTransform.localPosition.y,
                                  ImageToggleBg.rectTransform.localPosition.z);
    }
    
    // The sound plays on every call, even when nothing is animated.
    GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
  }
}
