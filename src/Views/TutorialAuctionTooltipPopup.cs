/*
 * Drives the bidding step of the auction tutorial. When bidding starts, the auction pauses once
 * for an intro dialogue for a fake or a real item, and only a real item turns on forced bidding.
 * Taps on the target are forwarded only in that mode; otherwise a do-not-bid dialogue plays. The
 * popup closes once the auction reaches ShowResult.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.Controllers;
using Melsatra;
using LORVAFEN.Models;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
	public class TutorialAuctionTooltipPopup : TutorialTooltipPopup
	{
		private const int IntroFakeDialogueId = 23;
		private const int IntroRealDialogueId = 25;
		private const int DoNotBidDialogueId = 24;
		private const int BidDialogueId = 26;

		private IUserMapAuction _currentAuction;
		private bool _isAuctionBidTooltipActive;
		/// <summary>
		/// Not reset in ShowPopup, so each intro dialogue plays at most once per popup instance.
		/// </summary>
		private bool _isShowedFakeDialogue;
		private bool _isShowedRealDialogue;
		private bool _isForceUserBid;
		private bool _firstBid;

		protected IAuctionController AuctionController { get; set; }

		public override void Init()
		{
			base.Init();
			AuctionController = GameLogicController.Instance.AuctionController;
		}

		public override void ShowPopup(System.Collections.Generic.Dictionary<string, object> param)
		{
			base.ShowPopup(param);
			_currentAuction = AuctionController.GetCurrentAuction();
			_firstBid = true;
			// Added after base.ShowPopup, which clears disposables first.
			AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IAuctionController, AuctionState>(AuctionController, () => AuctionController.TriggerAuctionStateChanged, OnAuctionStateChanged));
		}

		/// <summary>
		/// Taps are dropped while bidding is not allowed. Outside forced bidding the target is not
		/// invoked: the auction pauses for dialogue 24 and resumes when it closes.
		/// </summary>
		public override void OnTargetButtonClicked()
		{
			if (!AuctionController.CanPlaceBid)
			{
				return;
			}
			if (_onClickCb != null)
			{
				if (_isForceUserBid)
				{
					_onClickCb.Invoke();
					if (_tutorialFlag == TutorialFlag.Auction && _firstBid)
					{
						_firstBid = false;
						TrackEventService.TrackEvent("funnel_a_tutorial_017_tapbid", StatService.SessionCount.ToString());
					}
					TooltipContainer.gameObject.SetActive(false);
					_isAuctionBidTooltipActive = false;
					AuctionController.SetPause(false);
				}
				else
				{
					AuctionController.SetPause(true);
					ViewManager.ShowDialoguePopup(DoNotBidDialogueId, (index) =>
					{
						AuctionController.SetPause(false);
					});
				}
			}
		}

		public void Update()
		{
			// When the player is not the highest bidder with at most 0.33 left, the auction pauses
			// and the tooltip shows only after dialogue 26 closes; the flag stops a repeat every
			// frame.
			if (_isForceUserBid && !_isAuctionBidTooltipActive && !_currentAuction.IsPlayerHighestBid && _currentAuction.RemainTime <= 0.33f)
			{
				_isAuctionBidTooltipActive = true;
				AuctionController.SetPause(true);
				ViewManager.ShowDialoguePopup(BidDialogueId, (index) =>
				{
					TooltipContainer.gameObject.SetActive(true);
				});
			}
		}

		public void OnAuctionStateChanged()
		{
			if (AuctionController.TriggerAuctionStateChanged == AuctionState.Bidding)
			{
				if (_currentAuction.CurrentItem.IsFake)
				{
					if (!_isShowedFakeDialogue)
					{
						_isShowedFakeDialogue = true;
						AuctionController.SetPause(true);
						ViewManager.ShowDialoguePopup(IntroFakeDialogueId, (index) =>
						{
							AuctionController.SetPause(false);
						});
					}
				}
				else
				{
					if (!_isShowedRealDialogue)
					{
						_isShowedRealDialogue = true;
						AuctionController.SetPause(true);
						ViewManager.ShowDialoguePopup(IntroRealDialogueId, (index) =>
						{
							AuctionController.SetPause(false);
						});
					}
					_isForceUserBid = true;
				}
			}
			else if (_currentAuction.State == AuctionState.ShowResult)
			{
				ClosePopup(CallBackIndex.None);
			}
		}

		protected override void OnTutorialTipRegistered()
		{
			base.OnTutorialTipRegistered();
			TooltipContainer.gameObject.SetActive(false);
		}

		public override void OnLeaveView()
		{
			base.OnLeaveView();
			ClearDisposables();
		}
	}
}
