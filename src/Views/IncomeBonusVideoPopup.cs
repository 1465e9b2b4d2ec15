/*
 * Offers a rewarded video that extends an income bonus buff. After the show animation, the watch
 * button and the character animation are set from ad availability. A finished ad adds buff time
 * and animates the buff bar. Update refreshes the remaining-time text about once a second and sets
 * the bar width directly, except while the upgrade tween is running.
 */
using DG.Tweening;
using Melsatra;
using Melsatra.AdsService;
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Core;
using LORVAFEN.Core.UI;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.UI;

public class IncomeBonusVideoPopup : Popup
{
    /// <summary>
    /// Bar width is linear in remaining/max time from 4 to 458; e.g. half the time left gives 4 +
    /// 454 × 0.5 = 231. The grey box shows while the width is below 414.
    /// </summary>
    private const int MinBuffBarWidth = 4;
    private const int MaxBuffBarShowBoxWidth = 414;
    private const int MaxBuffBarWidth = 458;
	
    public UICharacter VideoRewardWilfredPrefab;
	public TitleContainer TitleContainer;
	public UIAnimationClip UIAnimation;
	public SkillPointContainer BuffBarContainer;
	public Image ImageBuffBarGreyBox;
	public Text TextBuffRemainTime;
	public UIButton BtnWatchVideo; 
	public RectTransform SpineAnimationRoot;
	
	private IIncomeBonusVideoController IncomeBonusVideoController { get; set; }

	private IStatService StatService { get; set; }
	
	/// <summary>
	/// Resolved lazily through SC.TryResolve on first use, and tried again on each access while it
	/// is still null.
	/// </summary>
	private IAdsService AdsService
	{
		get
		{
			if(_AdsService == null)
			{
				SC.TryResolve(out _AdsService);
			}

			return _AdsService;
		}
	}

	private IAdsService _AdsService;
	
	private float _lastUpdateTime;

	private RectTransform _buffBarRectTransform;

	private UICharacter _videoRewardWilfredInstance;

	private Sequence _seq;

	public override void Init()
	{
		base.Init();
		
		_buffBarRectTransform = BuffBarContainer.GetComponent<RectTransform>();
		
		StatService = GameLogicController.Instance.StatService;
		IncomeBonusVideoController = GameLogicController.Instance.IncomeBonusVideoController;
	}

	public override void ShowPopup(Dictionary<string, object> param)
	{
		// The character is created once, on the first show even if param is null, and later shows
		// reuse that instance.
		if (param != null || _videoRewardWilfredInstance == null)
		{
			if(_videoRewardWilfredInstance == null)
			{
				_videoRewardWilfredInstance = Instantiate(VideoRewardWilfredPrefab, SpineAnimationRoot);
				_videoRewardWilfredInstance.LoadSkin("default");
			}
		}
		
		UpdateTranslateText();
		
		// Ad availability is checked only once the show animation has finished.
		UIAnimation.PlayShowAnimation(() =>
		{
			CheckVideoStatus();
		});
	}

	private void CheckVideoStatus()
	{
		if (AdsService.HasAds(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey))
		{
			BtnWatchVideo.SetButtonState(true, UIConfig.UIButtonColor.Green);
			_videoRewardWilfredInstance.PlayAnimation("WithVideo", false);
		}
		else
		{
			BtnWatchVideo.SetButtonState(false, UIConfig.UIButtonColor.Grey);
			_videoRewardWilfredInstance.PlayAnimation("NoVideo", false);
		}
	}

	public void OnPlayVideoClicked()
	{
		// Availability is checked again at click time. Buff time is added only when the ad reports
		// it played, while the button state is refreshed either way.
		if (AdsService.HasAds(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey))
		{
			AdsService.PlayAd(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey, (played) =>
			{
				SoundManager.PauseGame(false);
				if (played)
				{
					IncomeBonusVideoController.IncreaseBuffTime(IncomeBonusVideoController.WatchVideoBuffGainTime);
					PlayUpgradeAnimation();
				}
				CheckVideoStatus();
			});
		}
	}
	
	public void OnBtnClosePopup()
	{
		if (UIAnimation.IsPlaying)
		{
			return;
		}

		UIAnimation.PlayHideAnimation(() =>
		{
			// The character's animation is stopped only after the hide finishes, so it stays
			// animated during the hide.
			_videoRewardWilfredInstance.StopAnimation();
			ClosePopup(CallBackIndex.None);
		});
	}
	
	public override void Back()
	{
		base.Back();

		OnBtnClosePopup();
	}
	
	public override void UpdateTranslateText()
	{
		base.UpdateTranslateText();

		TitleContainer.SetText(TranslationService.GetTranslatedText("UI_IncomeBonusVideo_Title"));
	}
	
	// Update is called once per frame
	public void Update()
	{
		// The timer advances by exactly 1 instead of jumping to Time.time, so after a stall it
		// catches up one tick per frame; from 0 with Time.time at 10.5, ten frames in a row each
		// refresh.
		if (Time.time - _lastUpdateTime >= 1)
		{
			_lastUpdateTime += 1;

			UpdateRemainTimeDisplay();
		}
	}

	private void PlayUpgradeAnimation()
	{
        BuffBarContainer.ImageSkillPointLightBg.gameObject.SetActive(true);
        
		// The text is updated at once, while the width waits for the tween below.
		TextBuffRemainTime.text = TranslationService.GetTranslatedText("UI_IncomeBonusVideo_LeftMessage").Replace("[Amount]", Converters.ShortTimeText((int)IncomeBonusVideoController.BuffRemainTime, 2));

		var targetPercentage = IncomeBonusVideoController.BuffRemainTime / IncomeBonusVideoController.BuffMaxTime;
		var targetWidth = MinBuffBarWidth + (MaxBuffBarWidth - MinBuffBarWidth) * targetPercentage;
		
		// A running tween is killed so a second reward restarts the bar from its current width.
		if (_seq != null && _seq.IsPlaying())
		{
			_seq.Kill();
		}

		_seq = DOTween.Sequence();

		// After 0.5 s the width tweens over 1 s, while the light background fades in over 0.5 s
		// and back out from 1 s.
		_seq.Insert(0.5f, _buffBarRectTransform.DOSizeDelta(new Vector2(targetWidth, _buffBarRectTransform.GetHeight()), 1f));
		
		_seq.Insert(0.5f, BuffBarContainer.ImageSkillPointLightBg.DOFade(1, 0.5f));
        _seq.Insert(1f, BuffBarContainer.ImageSkillPointLightBg.DOFade(0, 0.5f));
		
		_seq.Play();

		ImageBuffBarGreyBox.gameObject.SetActive(false);
	}

	private void UpdateRemainTimeDisplay()
	{
		TextBuffRemainTime.text = TranslationService.GetTranslatedText("UI_IncomeBonusVideo_LeftMessage").Replace("[Amount]", Converters.ShortTimeText((int)IncomeBonusVideoController.BuffRemainTime, 2));

		// While the upgrade tween runs, the width is left alone so the tween isn't overwritten;
		// only the text updates.
		if (_seq != null && _seq.IsPlaying())
		{
			return;
		}

		var targetPercentage = IncomeBonusVideoController.BuffRemainTime / IncomeBonusVideoController.BuffMaxTime;
		var targetWidth = MinBuffBarWidth + (MaxBuffBarWidth - MinBuffBarWidth) * targetPercentage;

		_buffBarRectTransform.SetWidth(targetWidth);
        ImageBuffBarGreyBox.gameObject.SetActive(targetWidth < MaxBuffBarShowBoxWidth);
	}
}
