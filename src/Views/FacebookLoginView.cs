/*
 * Full-screen prompt asking the player to connect to Facebook; its text depends on whether the
 * login gem reward has already been granted. OnEnterView takes an optional Action<bool> callback
 * from its parameters. After a successful login the callback receives true; when the player closes
 * the view it receives false. In both cases the callback runs after the game view has been
 * reopened.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using LORVAFEN.Service;

namespace LORVAFEN.Views
{
	public class FacebookLoginView : DefaultView
	{
		public UIAnimationClip UIAnimation;
		public GlowEffect GlowEffect;
		public Text TextDescription;

		Action<bool> _onCloseCb;
		public const string OnCloseCbKey = "on_close_cb";

		IFacebookManager _facebookManager;
		/// <summary>
		/// Resolved from the service container on first use rather than in Init.
		/// </summary>
		IFacebookManager FacebookManager {
			get {
				if(_facebookManager == null) {
					_facebookManager = Melsatra.SC.Resolve<IFacebookManager> ();
				}
				return _facebookManager;
			}
		}

		IUserDataService UserDataService { get; set; }
		IStatService StatService { get; set; }

		public override void Init () {
			base.Init ();
			UserDataService = GameLogicController.Instance.UserDataService;
			StatService = GameLogicController.Instance.StatService;
		}

		public override void OnEnterView (Dictionary<string, object> param = null) {
			base.OnEnterView (param);

			// The field is not reset on entry, so an entry without this key keeps whatever
			// callback was stored before.
			if (param != null && param.ContainsKey (OnCloseCbKey)) {
				_onCloseCb = (Action<bool>)param [OnCloseCbKey];
			}

			GlowEffect.PlayAnimation();
			UIAnimation.PlayShowAnimation ();
			UpdateTranslateText ();
		}

		public override void UpdateTranslateText () {
			base.UpdateTranslateText ();
			if(!StatService.HasGainFBLoginGem()) {
				TextDescription.text = TranslationService.GetTranslatedText ("UI_ConnectToFBWithReward");
			} else {
				TextDescription.text = TranslationService.GetTranslatedText ("UI_ConnectToFB");
			}
		}

		public override void OnLeaveView () {
			base.OnLeaveView ();

			GlowEffect.StopAnimation();
		}

		public void OnConnectClicked() {
			if (UIAnimation.IsPlaying) {
				return;
			}

			FacebookManager.Login ((bool success) => {
				if (success) {
					OnBtnClose (true);
				}
			});
		}

		public override void Back () {
			base.Back ();
			OnBtnClose ();
		}

		/// <summary>
		/// After a successful login the view switches to the game view at once, with no hide
		/// animation. A manual close plays the hide animation first and switches in its completion
		/// callback.
		/// </summary>
		public void OnBtnClose (bool logined = false) {
			if (UIAnimation.IsPlaying) {
				return;
			}

			if (logined) {
				ViewManager.GoToGameView();
				if (_onCloseCb != null) {
					_onCloseCb (logined);
				}
			} else {
				UIAnimation.PlayHideAnimation (() => {
					ViewManager.GoToGameView();
					if (_onCloseCb != null) {
						_onCloseCb (logined);
					}
				}, true);
			}
		}

		public override bool IsBusy() {
			return UIAnimation.IsPlaying;
		}
	}
}
