/*
 * Lists other games. Each play button passes an index that is cast to MoreGamesEnum and opens that
 * game's promotion address via Application.OpenURL. Close plays the hide animation before closing.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using UnityEngine;

public class MoreGamesPopup : LORVAFEN.Views.Popup
{

	public enum MoreGamesEnum
	{
		/// <summary>
		/// Values start at 1 so button indices 1 to 5 map directly; any other index matches no case
		/// and does nothing.
		/// </summary>
		MTD = 1,
		EVL,
		LORVAFEN,
		MCG,
		RED,	
	}

	public UIAnimationClip UIAnimation;

	public override void Init()
	{
		base.Init();
	}

	public override void ShowPopup(Dictionary<string, object> param)
	{
		// The text and show animation run only when param isn't null.
		if (param != null)
		{
			UpdateTranslateText();
			UIAnimation.PlayShowAnimation(null);
		}
	}

	public void OnPlayNowClicked(int index)
	{
		MoreGamesEnum game = (MoreGamesEnum)index;
		switch(game)
		{
			case MoreGamesEnum.MTD:
				Application.OpenURL("https://promo.example/mtd?pid=LORVAFENXpromo");
				break;
			case MoreGamesEnum.EVL:
				Application.OpenURL("https://promo.example/evl?pid=LORVAFENXpromo");
				break;
			case MoreGamesEnum.LORVAFEN:
				Application.OpenURL("https://promo.example/lorvafen?pid=LORVAFENXpromo");
				break;
			case MoreGamesEnum.MCG:
				Application.OpenURL("https://promo.example/mcg?pid=LORVAFENXpromo");
				break;
			case MoreGamesEnum.RED:
				Application.OpenURL("https://promo.example/red?pid=LORVAFENXpromo");
				break;
		}

	}

	public void OnBtnCloseClicked()
	{
		// Taps during a show or hide animation are ignored so the hide can't be queued twice.
		if (UIAnimation.IsPlaying)
		{
			return;
		}

		UIAnimation.PlayHideAnimation(() =>
		{
		  ClosePopup(CallBackIndex.None);
		});
	}

	public override void Back()
	{
		base.Back();
		
		OnBtnCloseClicked();
	}

}
