/*
 * Displays one invite-count reward slot and reports taps through a callback. Init stores the
 * callback. SetData rebuilds the frame, number, milestone icons and reward icon only when it is
 * given a different reward object, and then always calls UpdateState. UpdateState can also be
 * called on its own to refresh claim availability and the claimed gray-out as the invite count
 * changes. It reads Data and the outline colors that SetData computes, so SetData must run first.
 */
using System;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class FacebookInviteRewardCell : MonoBehaviour
    {
        public Sprite SpriteFrame1;
        public Sprite SpriteFrame2;
        public Color ColorNumberBlack;
        public Sprite SpriteFrameSilver;
        public Color ColorNumberSilver;
        public Sprite SpriteFrameGold;
        public Color ColorNumberGold;

        public Image ImageFrameBg;
        public Text TextRewardNumber;
        public BetterTextOutline TextOutlineRewardNumber;
        public Image ImageRewardTypeIcon;
        public Text TextRewardValue;
        public RectTransform ImageClaimBg;
        public RectTransform ImageClaimedBg;
        public Button Button;
        public Image ImageMilestoneIcon1;
        public Image ImageMilestoneIcon2;

        private Color _defaultOutlineColor;
        private Color _darkenedOutlineColor;
        private Action<FacebookInviteRewardCell> _cb;

        /// <summary>
        /// The reward this cell shows. SetData compares it by reference to decide whether to
        /// rebuild.
        /// </summary>
        public IUserFacebookInviteReward Data { get; protected set; }

        public void Init(ICharacterController characterController, Action<FacebookInviteRewardCell> cb)
        {
            _cb = cb;
        }

        public void SetData(IUserFacebookInviteReward userFacebookInviteReward, int currentInviteAmount)
        {
            // Passing the same reward object again skips the whole visual rebuild and only
            // refreshes the claim state below.
            if (Data != userFacebookInviteReward)
            {
                Data = userFacebookInviteReward;
                // Both milestone icons are hidden first so a reused cell does not keep the icon
                // from its previous reward.
                ImageMilestoneIcon1.gameObject.SetActive(false);
                ImageMilestoneIcon2.gameObject.SetActive(false);
                TextRewardNumber.text = string.Format("{0}", Data.InviteAmount.ToString());
                if (Data.InviteAmount == 10) // 10-th milestone: silver frame
                {
                    ImageFrameBg.sprite = SpriteFrameSilver;
                    ImageMilestoneIcon1.gameObject.SetActive(true);
                    _defaultOutlineColor = ColorNumberSilver;
                }
                else if (Data.InviteAmount == 20) // 20-th milestone: gold frame
                {
                    ImageFrameBg.sprite = SpriteFrameGold;
                    ImageMilestoneIcon2.gameObject.SetActive(true);
                    _defaultOutlineColor = ColorNumberGold;
                }
                else
                {
                    // Non-milestone frames alternate within blocks of five amounts, and the
                    // pattern flips each block: 1-5 give (n-1)/5 = 0, 6-10 give 1, and 11-15 give
                    // 0 again. So 3 (block 0, odd) uses SpriteFrame1, while 7 (block 1, odd) uses
                    // SpriteFrame2. An amount of 0 lands in block 0 as even and gets SpriteFrame2.
                    if ((Data.InviteAmount - 1) / 5 % 2 == 0 )
                    {
                        // find odd, show frame1
                        if (Data.InviteAmount % 2 == 1)
                        {
                            ImageFrameBg.sprite = SpriteFrame1;
                        }
                        // find even, show frame2
                        else
                        {
                            ImageFrameBg.sprite = SpriteFrame2;
                        }
                    }
                    else
                    {
                        // find odd, show frame2
                        if (Data.InviteAmount % 2 == 1)
                        {
                            ImageFrameBg.sprite = SpriteFrame2;
                        }
                        // find even, show frame1
                        else
                        {
                            ImageFrameBg.sprite = SpriteFrame1;
                        }
                    }

                    _defaultOutlineColor = ColorNumberBlack;
                }

                // Each RGB channel drops by 0.2 for the claimed look, so a channel of 0.5 becomes
                // 0.3. Alpha is forced to 1 whatever the source alpha was.
                _darkenedOutlineColor = new Color(_defaultOutlineColor.r - 0.2f, _defaultOutlineColor.g - 0.2f, _defaultOutlineColor.b - 0.2f, 1f);

                // Only the three currency types show an icon and value. Caretaker hides both, and
                // any other string leaves them as the previous reward set them.
                switch (Data.RewardType)
                {
                    case "Coin":
                    case "Gem":
                    case "Cash":
                        ImageRewardTypeIcon.gameObject.SetActive(true);
                        TextRewardValue.gameObject.SetActive(true);
                        ImageRewardTypeIcon.sprite = GameLogicController.Instance.ViewManager.UIConfig.GetCurrencyIcon(Data.RewardType);
                        ImageRewardTypeIcon.SetNativeSize();
                        TextRewardValue.color = GameLogicController.Instance.ViewManager.UIConfig.GetCurrencyColor(Data.RewardType);
                        TextRewardValue.text = Converters.ShortenNumberText(Data.RewardValue);
                        break;
                    case "Caretaker":
                        ImageRewardTypeIcon.gameObject.SetActive(false);
                        TextRewardValue.gameObject.SetActive(false);
                        break;
                }
            }

            // Runs on every call, whether or not the visuals were rebuilt.
            UpdateState(currentInviteAmount);
        }

        public void UpdateState(int currentInviteAmount)
        {
            // A reward is claimable once the current count reaches its amount and it is not yet
            // claimed. A reward at 5 is claimable with 5 or more invites but not with 4.
            var isClaimable = !Data.IsClaimed && !(Data.InviteAmount > currentInviteAmount);
            ImageClaimBg.gameObject.SetActive(isClaimable);
            Button.interactable = isClaimable;
            ImageClaimedBg.gameObject.SetActive(Data.IsClaimed);
            if (Data.IsClaimed)
            {
                // The value text is written again only by SetData's rebuild branch, not here.
                TextRewardValue.text = string.Empty;
            }
            
            // A gray of 85/255 (about 0.33) per channel tints the frame, number and icons once
            // claimed. Unclaimed rewards are set back to white so no earlier tint lingers.
            Color grayColor = new Color(85f / 255f, 85f / 255f, 85f / 255f);
            ImageFrameBg.color = Data.IsClaimed ? grayColor : Color.white;
            TextRewardNumber.color = Data.IsClaimed ? grayColor : Color.white;
            TextOutlineRewardNumber.effectColor = Data.IsClaimed ? _darkenedOutlineColor : _defaultOutlineColor;
            ImageMilestoneIcon1.color = Data.IsClaimed ? grayColor : Color.white;
            ImageMilestoneIcon2.color = Data.IsClaimed ? grayColor : Color.white;
            ImageRewardTypeIcon.color = Data.IsClaimed ? grayColor : Color.white;
        }

        public void OnClicked()
        {
            // Does nothing until Init has supplied a callback.
            if (_cb != null)
            {
                _cb(this);
            }
        }
    }
}
