/*
 * Lets the player pick a language. Buttons call SetLanguage with a 1-based order, which maps to a
 * language code, switches the translation service and refreshes all views. The button for the
 * current language is shown disabled in blue and the rest enabled in green. A cheat button,
 * visible only when cheats are enabled, switches to a test language.
 */
using Melsatra;
using System.Collections.Generic;
using LORVAFEN.Core;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;

public class LanguagePopup : Popup
{
	public UIButton[] BtnLanguageArray;

	public UIButton BtnCheatTestLanguage;

	public LORVAFENScrollRect ScrollRect;

	public UIAnimationClip UIAnimation;

	/// <summary>
	/// Button i pairs with entry i-1; only the first min(button count, code count) entries take
	/// part.
	/// </summary>
	private readonly string[] LanguageStrArray = new string[]
	{
		"ENG",
		"CH",
		"ZH",
		"KO",
		"JP",
		"DE",
		"FR",
	};

	public override void Init()
	{
		base.Init();
	}

	public override void ShowPopup(Dictionary<string, object> param)
	{
		UpdateLanguageButtonColor();
		
		ScrollRect.SetScrollToTop();
		
		UIAnimation.PlayShowAnimation(null);

		BtnCheatTestLanguage.gameObject.SetActive(ApplicationDetails.CurrentDetails.EnableCheat);
	}

	public void OnBtnCloseClicked()
	{
		Close(CallBackIndex.None);
	}

	private void Close(CallBackIndex index)
	{
		if (UIAnimation.IsPlaying)
		{
			return;
		}

		UIAnimation.PlayHideAnimation(() =>
		{
			ClosePopup(index);
		});
	}

	public void SetLanguage(int order)
	{
		var language = "ENG";
		// Orders outside that range fall back to ENG; e.g. order 3 gives ZH, while 0 or 9 gives
		// ENG.
		for (var i = 1; i <= BtnLanguageArray.Length && i <= LanguageStrArray.Length; i++)
		{
			if (order == i)
			{
				language = LanguageStrArray[i - 1];
			}
		}

		// Views are refreshed only on an actual change, so picking the current language costs
		// nothing.
		if (TranslationService.Language != language)
		{
			TranslationService.SetLanguage(language);
			ViewManager.UpdateAllViewTranslation();
		}

		UpdateLanguageButtonColor();
	}

	private void UpdateLanguageButtonColor()
	{
		var currentLanguageStr = TranslationService.Language;
		for (var i = 1; i <= BtnLanguageArray.Length && i <= LanguageStrArray.Length; i++)
		{
			if (currentLanguageStr == LanguageStrArray[i - 1])
			{
				BtnLanguageArray[i - 1].SetButtonState(false, UIConfig.UIButtonColor.Blue);
			}
			else
			{
				BtnLanguageArray[i - 1].SetButtonState(true, UIConfig.UIButtonColor.Green);
			}
		}
	}

	public void SetCheatLanguage()
	{
		if (TranslationService.Language != "CheatTestLanguage")
		{
			TranslationService.SetLanguage("CheatTestLanguage");
			TranslationService.SetLanguage("CheatTestLanguage");
			ViewManager.UpdateAllViewTranslation();
		}
		
		UpdateLanguageButtonColor();
	}
}
