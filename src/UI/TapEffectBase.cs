/*
 * Base component for tap effects. Init stores the sprite atlas, and SetData binds a TapContainer
 * with the click and despawn callbacks and clears IsClicked, so one object can be bound again to
 * new data. Subclasses override the empty animation, update and refresh hooks.
 * PlayClickedAnimation only sets IsClicked, so an override that skips the base leaves it false.
 * InsertStarAnimation writes one star's timeline into a Sequence the caller owns.
 */
namespace LORVAFEN.UI
{
    using System;
    using DG.Tweening;
    using Melsatra;
    using UnityEngine;
    using UnityEngine.UI;

    public class TapEffectBase : DisposableMono
    {
        private const int StarFadeFrames = 4;
        private const int StarPathStepFrames = 6;

        public TapContainer TapContainer { get; protected set; }

        public bool IsClicked { get; protected set; }

        protected SpriteAtlas SpriteAtlas { get; private set; }

        protected Action<TapEffectBase> ClickCb { get; private set; }

        protected Action<TapEffectBase> DespawnCb { get; private set; }

        public void Init(SpriteAtlas spriteAtlas)
        {
            this.SpriteAtlas = spriteAtlas;
        }

        public virtual void SetData(TapContainer tapContainer, Action<TapEffectBase> clickCb, Action<TapEffectBase> despawnCb)
        {
            this.TapContainer = tapContainer;
            this.ClickCb = clickCb;
            this.DespawnCb = despawnCb;
            this.IsClicked = false;
        }

        public virtual void PlayAnimation()
        {
        }

        public virtual void PlayLoopAnimation()
        {
        }

        public virtual void PlayClickedAnimation()
        {
            this.IsClicked = true;
        }

        public virtual void OnUpdateElement(float deltaTime)
        {
        }

        public virtual void Refresh()
        {
        }

        protected void InsertStarAnimation(Sequence seq, Image image, float startTime, Vector2 startPosition, Vector2[] path, int startAngle, int endAngle)
        {
            // A star lasts 6 frames per path point, so a 3-point path ends 18 frames after
            // startTime, converted to seconds by FrameToSec.
            float endTime = startTime + LORVAFENEffect.FrameToSec(StarPathStepFrames * path.Length);

            seq.Insert(startTime, image.transform.DOLocalMove(startPosition, 0f));
            seq.Insert(startTime, image.transform.DOLocalRotate(new Vector3(0f, 0f, startAngle), 0f));
            seq.Insert(startTime, image.DOColor(Color.white, LORVAFENEffect.FrameToSec(StarFadeFrames)));
            // The rotation spans the whole endTime - startTime while the moves step from point to
            // point, so the turn and the path finish together.
            seq.Insert(startTime, image.transform.DOLocalRotate(new Vector3(0f, 0f, endAngle), endTime - startTime));

            float time = startTime;
            foreach (var point in path)
            {
                seq.Insert(time, image.transform.DOLocalMove(point, LORVAFENEffect.FrameToSec(StarPathStepFrames)));
                time += LORVAFENEffect.FrameToSec(StarPathStepFrames);
            }

            // The fade-out starts 4 frames before endTime, so it ends exactly when the last move
            // does.
            seq.Insert(endTime - LORVAFENEffect.FrameToSec(StarFadeFrames), image.DOColor(LORVAFENEffect.ZeroAlpha, LORVAFENEffect.FrameToSec(StarFadeFrames)));
        }
    }
}
