/*
 * Base row for the settings menu: it holds which setting it stands for and its title text, and
 * passes its button click to the callback given to Init.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using LORVAFEN.Controllers;

public class SettingElementView : MonoBehaviour {
  public enum SettingIndex {
    Music,
    Sound,
    Language,
    
    Achievement,
    RestoreIap,
    
    MoreGames,
    RateUs,
    EmailUs,
    MelsatraWebsite,
    FAQ,
    CloudSave,
    Help,
    FollowUs,
    Notification,
    GooglePlay,
    MailBox,
    Facebook,
    FacebookLink,
    InstagramLink,
    TwitterLink,
  }
  
  public SettingIndex Index;
  
  public Text TextTitle;
  
  private System.Action<SettingElementView> _cb;
  
  public void Init(System.Action<SettingElementView> cb) {
    _cb = cb;
  }
  
  public void SetTitle(string title) {
    TextTitle.text = title;
  }
  
  /// <summary>
  /// Does nothing until Init has stored a callback. Subclasses may override this to add their own
  /// click handling.
  /// </summary>
  public virtual void OnBtnClick() {
    if(_cb != null) {
      _cb(this);
    }
  }
}
