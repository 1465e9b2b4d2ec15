/*
 * Plays a mass coin effect from a start amount to an end amount and closes itself when the effect
 * finishes. Before closing, it hands the stored tutorial flag to an optional tutorial callback.
 * The effect runs only when parameters are given.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Core;
using LORVAFEN.Core.UI;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class MassGainCoinPopup : Popup
	{
		public const string TargetBlockKey = "block";
		public const string TutorialFlagKey = "tutorial_flag";
		public const string TutorialCbKey = "tutorial_cb";
		public const string StartAmountKey = "start_amount";
		public const string EndAmountKey = "end_amount";

		private TutorialFlag _tutorialFlag;
		
		private Action<TutorialFlag> _onTutorialFinishCb;
		
		private long _startAmount;

		private long _endAmount;

		private Sequence _seq;
		
		private IEffectManager EffectManager { get; set; }

		public override void Init()
		{
			base.Init();
			
			EffectManager = GameLogicController.Instance.ViewManager.EffectManager;
		}

		public override void ShowPopup(Dictionary<string, object> param)
		{
			if (param != null)
			{
				// The flag and callback are taken only as a pair; otherwise values from an earlier
				// show remain.
				if (param.ContainsKey(TutorialFlagKey) && param.ContainsKey(TutorialCbKey))
				{
					_tutorialFlag = (TutorialFlag)param[TutorialFlagKey];
					_onTutorialFinishCb = (Action<TutorialFlag>) param[TutorialCbKey];
				}

				// A missing amount key keeps the value from the previous show, or 0 on the first.
				if (param.ContainsKey(StartAmountKey))
				{
					_startAmount = (long) param[StartAmountKey];
				}
				
				if (param.ContainsKey(EndAmountKey))
				{
					_endAmount = (long) param[EndAmountKey];
				}
				
				EffectManager.PlayMassCoinEffect(_startAmount, _endAmount, () =>
				{
					ClosePopup(_tutorialFlag);
				});
			}
		}

		public override void OnLeaveView()
		{
			base.OnLeaveView();

			ClearDisposables();
		}

		/// <summary>
		/// This overload runs the tutorial callback with the flag before closing with
		/// CallBackIndex.None.
		/// </summary>
		public void ClosePopup(TutorialFlag flag)
		{
			if (_onTutorialFinishCb != null)
			{
				_onTutorialFinishCb(flag);
			}
			
			ClosePopup(CallBackIndex.None);
		}
	}
}
