/*
 * Adds one star's entrance to a sequence the caller owns: the star rises from below with its glow,
 * pops in, dips, and settles at the origin.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class GachaStar : MonoBehaviour
    {
        public RectTransform Root;
        public Image ImageStar;
        public Image ImageStarGlow;

        public void InsertAnimation(Sequence seq, float startTime)
        {
            // Alpha is zeroed at once, when the sequence is built. The start pose is inserted at
            // time 0 regardless of startTime, so the star stays hidden at (-17, -65) and 0.6 scale
            // until its turn.
            ImageStar.color = LORVAFENEffect.ZeroAlpha;
            ImageStarGlow.color = LORVAFENEffect.ZeroAlpha;
            
            seq.Insert(0f, Root.DOLocalMove(new Vector3(-17f, -65f, 0f), 0f));
            seq.Insert(0f, Root.DOScale(0.6f, 0f));
            
            seq.Insert(startTime, ImageStarGlow.DOFade(1f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.Linear));
            seq.Insert(startTime, Root.DOLocalMove(new Vector3(-6.5f, 21f, 0f), LORVAFENEffect.FrameToSec(8)).SetEase(Ease.Linear));
            seq.Insert(startTime, Root.DOScale(1f, LORVAFENEffect.FrameToSec(8)).SetEase(Ease.Linear));
            
            startTime += LORVAFENEffect.FrameToSec(8);

            
            // The star snaps opaque when the 8-frame rise ends. Two frames later it drops to y -8
            // over 5 frames while the glow fades, then settles at the origin over 3 frames.
            seq.Insert(startTime, ImageStar.DOFade(1f, LORVAFENEffect.FrameToSec(0)).SetEase(Ease.Linear));
            startTime += LORVAFENEffect.FrameToSec(2);
            
            seq.Insert(startTime, Root.DOLocalMove(new Vector3(0f, -8f, 0f), LORVAFENEffect.FrameToSec(5)).SetEase(Ease.Linear));
            seq.Insert(startTime, ImageStarGlow.DOFade(0f, LORVAFENEffect.FrameToSec(5)).SetEase(Ease.Linear));
            startTime += LORVAFENEffect.FrameToSec(5);
            
            seq.Insert(startTime, Root.DOLocalMove(new Vector3(0f, 0f, 0f), LORVAFENEffect.FrameToSec(3)).SetEase(Ease.Linear));
            seq.Insert(startTime, ImageStarGlow.DOFade(0f, LORVAFENEffect.FrameToSec(5)).SetEase(Ease.Linear));
        }
    }
}
