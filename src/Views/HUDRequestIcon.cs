/*
 * Shows one user request as a HUD icon and animates its badges. SetData binds a request, loads its
 * character and picks the frame sprite. UpdateStateIcon then turns the request's state into one of
 * four badges, shows that badge and hides the others. It records the result in IconState, so
 * repeated calls only animate when the state changes. Init must run before UpdateStateIcon is
 * called with a request bound, because that method invokes the stored predicate. Spawn and despawn
 * share one sequence field, so starting either one first forces the running sequence to finish.
 */
using System;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class HUDRequestIcon : DisposableMono
    {
        /// <summary>
        /// Badge state last applied by UpdateStateIcon; the spelling Compelete is the member name
        /// other code must use.
        /// </summary>
        public enum IconStateEnum
        {
            None,
            New,
            InProgress,
            Timer,
            Compelete
        }

        public RectTransform IconRoot;
        public NotifyIcon ImageNotifyIcon;
        public NotifyIcon ImageNotifyCompleteIcon;
        public NotifyIcon ImageTimeIcon;
        public NotifyIcon ImageProgressIcon;
        public Image ImageFrameBg;

        public Sprite SpriteGoldFrame;
        public Sprite SpriteWhiteFrame;

        public CharacterContainer CharacterContainer;
        public CanvasGroup CanvasGroup;

        /// <summary>
        /// SetData(null) leaves this unchanged, so after a despawn it still holds the previous
        /// request.
        /// </summary>
        public IUserRequest UserRequest { get; protected set; }
        public IconStateEnum IconState { get; protected set; }

        /// <summary>
        /// Supplied by Init; decides whether the Compelete badge applies.
        /// </summary>
        private Func<IUserRequest, bool> _canCompleteRequestFunc;
        private Action<int> _onClickCB;

        public Button BtnArea;

        /// <summary>
        /// Shared by spawn and despawn; the shake uses its own field so it never cancels them.
        /// </summary>
        private DG.Tweening.Sequence _seq;
        private DG.Tweening.Sequence _seqShakeLoop;

        public void Init(ICharacterController characterController, Func<IUserRequest, bool> canCompleteRequestFunc)
        {
            CharacterContainer.Init(characterController);
            _canCompleteRequestFunc = canCompleteRequestFunc;
        }

        public void SetData(IUserRequest userRequest, Action<int> onClickCB = null)
        {
            // Resetting to None matters because every branch of UpdateStateIcon only acts when the
            // state differs, so the next update re-shows the right badge.
            IconState = IconStateEnum.None;
            ImageNotifyIcon.PlayHideAnimation();
            ImageNotifyCompleteIcon.PlayHideAnimation();
            ImageTimeIcon.PlayHideAnimation();
            ImageProgressIcon.PlayHideAnimation();
            if (userRequest != null)
            {
                UserRequest = userRequest;
                CharacterContainer.LoadCharacter(userRequest.RequestCharacterId);
                // Requests on the main quest line get the gold frame, all others the white one.
                ImageFrameBg.sprite = userRequest.QuestLineId == Request.MainQuestLineId ? SpriteGoldFrame : SpriteWhiteFrame;
            }
            else
            {
                gameObject.SetActive(false);
                CharacterContainer.UnloadCharacter();
            }
            // Assigned even when null, so SetData without a callback removes any earlier one.
            _onClickCB = onClickCB;
        }

        public void OnClick()
        {
            // IconState stays New here, so while IsNew is still true UpdateStateIcon will not show
            // this badge again.
            ImageNotifyIcon.PlayHideAnimation();
            if (_onClickCB != null && UserRequest != null)
            {
                _onClickCB(UserRequest.RequestId);
            }
        }

        public void UpdateStateIcon()
        {
            if (UserRequest != null)
            {
                // Branch order sets priority: a request that is both new and completable shows the
                // New badge.
                bool canCompleteRequest = _canCompleteRequestFunc(UserRequest);

                if (UserRequest.IsNew)
                {
                    if (IconState != IconStateEnum.New)
                    {
                        ImageNotifyIcon.PlayShowAnimation();
                        ImageNotifyCompleteIcon.PlayHideAnimation();
                        ImageTimeIcon.PlayHideAnimation();
                        ImageProgressIcon.PlayHideAnimation();
                        PlayShakeAnimation();
                        IconState = IconStateEnum.New;
                    }
                }
                else if (canCompleteRequest)
                {
                    if (IconState != IconStateEnum.Compelete)
                    {
                        ImageNotifyIcon.PlayHideAnimation();
                        ImageNotifyCompleteIcon.PlayShowAnimation();
                        ImageTimeIcon.PlayHideAnimation();
                        ImageProgressIcon.PlayHideAnimation();
                        PlayShakeAnimation();
                        IconState = IconStateEnum.Compelete;
                    }
                }
                else if (!canCompleteRequest && UserRequest.State == "Accepted" && UserRequest.RemainTime > 0)
                {
                    if (IconState != IconStateEnum.Timer)
                    {
                        ImageNotifyIcon.PlayHideAnimation();
                        ImageNotifyCompleteIcon.PlayHideAnimation();
                        ImageTimeIcon.PlayShowAnimation();
                        ImageProgressIcon.PlayHideAnimation();
                        IconState = IconStateEnum.Timer;
                    }
                }
                else if (!canCompleteRequest && UserRequest.State == "Accepted" && UserRequest.RemainTime == 0)
                {
                    if (IconState != IconStateEnum.InProgress)
                    {
                        ImageNotifyIcon.PlayHideAnimation();
                        ImageNotifyCompleteIcon.PlayHideAnimation();
                        ImageTimeIcon.PlayHideAnimation();
                        ImageProgressIcon.PlayShowAnimation();
                        IconState = IconStateEnum.InProgress;
                    }
                }
                else
                {
                    // Only the state is reset; badges already shown stay visible until a later
                    // branch hides them.
                    IconState = IconStateEnum.None;
                }
            }
        }

        public void PlaySpawnAnimation()
        {
            if (IsPlayingAnimation())
            {
                // Kill(true) completes the sequence first, so an interrupted despawn still runs
                // its SetData(null) and callback before the icon is reactivated below.
                _seq.Kill(true);
            }
            gameObject.SetActive(true);
            CharacterContainer.gameObject.SetActive(true);

            _seq = DG.Tweening.DOTween.Sequence();

            // Zero-duration inserts at time 0 snap the start values; the real tweens start at
            // 0.001 so they run after the snap.
            _seq.Insert(0, CanvasGroup.DOFade(0, 0));
            _seq.Insert(0, transform.DOScale(Vector3.one, 0));
            _seq.Insert(0.001f, CanvasGroup.DOFade(1, LORVAFENEffect.FrameToSec(12)));

            // The icon starts 15 units below its rest position and rises to 0 while fading in.
            _seq.Insert(0, IconRoot.DOLocalMoveY(-15, 0));
            _seq.Insert(0.001f, IconRoot.DOLocalMoveY(0, LORVAFENEffect.FrameToSec(12)));

            _seq.OnComplete(() =>
            {
                // Refreshes the badge only once the icon is fully visible.
                UpdateStateIcon();
            });

            _seq.Play();
        }

        public void PlayDespawnAnimation(Action cb)
        {
            if (IsPlayingAnimation())
            {
                _seq.Kill(true);
            }
            CharacterContainer.gameObject.SetActive(false);
            ImageNotifyIcon.PlayHideAnimation();
            ImageNotifyCompleteIcon.PlayHideAnimation();
            ImageTimeIcon.PlayHideAnimation();
            ImageProgressIcon.PlayHideAnimation();

            _seq = DG.Tweening.DOTween.Sequence();

            // Slides down 15 units and fades out over the same duration.
            _seq.Insert(0, IconRoot.DOLocalMoveY(-15, LORVAFENEffect.FrameToSec(8)));
            _seq.Insert(0, CanvasGroup.DOFade(0, LORVAFENEffect.FrameToSec(8)));
            // Snaps the root back to 0 at the end, so the next spawn starts from the rest
            // position.
            _seq.Insert(LORVAFENEffect.FrameToSec(8), IconRoot.DOLocalMoveY(0, 0));

            _seq.OnComplete(() =>
            {
                // Deactivates the object and unloads the character before the caller's callback
                // runs.
                SetData(null);
                if (cb != null)
                    cb();
            });

            _seq.Play();
        }

        public bool IsPlayingAnimation()
        {
            return _seq != null && _seq.IsPlaying();
        }

        public void PlayShakeAnimation()
        {
            // A running shake is completed, not stacked, so rotations never add up.
            if (_seqShakeLoop != null && _seqShakeLoop.IsPlaying())
            {
                _seqShakeLoop.Kill(true);
            }

            _seqShakeLoop = DG.Tweening.DOTween.Sequence();

            // Two punches of -10 degrees on the z axis run back to back, with vibrato 10 and
            // elasticity 1.
            _seqShakeLoop.Append(IconRoot.DOPunchRotation(new Vector3(0, 0, -10), LORVAFENEffect.FrameToSec(8), 10, 1));
            _seqShakeLoop.Append(IconRoot.DOPunchRotation(new Vector3(0, 0, -10), LORVAFENEffect.FrameToSec(8), 10, 1));

            _seqShakeLoop.Play();
        }

        public bool IsNewOrComplete()
        {
            // True only when the icon itself is active and the new or complete badge object is
            // active.
            return gameObject.activeSelf && (ImageNotifyIcon.gameObject.activeSelf || ImageNotifyCompleteIcon.gameObject.activeSelf);
        }

        public void PlayBulgeAnimation()
        {
            // Bulges only the badges whose objects are currently active.
            if (ImageNotifyIcon.gameObject.activeSelf)
            {
                ImageNotifyIcon.PlayBulgeAnimation();
            }
            if (ImageNotifyCompleteIcon.gameObject.activeSelf)
            {
                ImageNotifyCompleteIcon.PlayBulgeAnimation();
            }
        }
    }
}
