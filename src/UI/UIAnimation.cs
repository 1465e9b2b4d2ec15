/*
 * Builds and plays DOTween sequences that animate a UI window in and out. PlayShowAnimation
 * restores the content objects to the active states recorded in Awake and rebuilds layouts. It
 * then puts the move, scale and fade keyframes for each active target on one timeline counted in
 * 40-per-second frames, and hides the collected content until ShowContentFrame. PlayHideAnimation
 * fades the window and slides its background down. Each play call first kills any running sequence
 * with completion, and the stored callback runs when the new sequence completes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour {
    [Serializable]
    public class UIMoveAnimationConfig {
        /// <summary>
        /// Frame offset, after the start delay, at which the first keyframe begins.
        /// </summary>
        public Int32 StartFrame;
        public RectTransform Target;
        /// <summary>
        /// Offset from the play-time local position, applied instantly at time zero.
        /// </summary>
        public Vector3 StartDelta;
        /// <summary>
        /// Keyframes play back to back, and each Value is an offset from the position captured at
        /// play time, not an absolute position.
        /// </summary>
        public UIVector3Frame[] Frames;
    }

    [Serializable]
    public class UIScaleAnimationConfig {
        public Int32 StartFrame;
        public float StartValue;
        public RectTransform Target;
        public UIFloatFrame[] Frames;
        public ScaleType ScaleType;
    }

    [Serializable]
    public class UIFadeAnimationConfig {
        public Int32 StartFrame;
        public float StartValue;
        public MaskableGraphic Target;
        public UIFloatFrame[] Frames;
    }

    [Serializable]
    public class UIShowAnimationConfig {
        public Int32 StartFrame;
        public MaskableGraphic Target;
    }

    [Serializable]
    public class UIFloatFrame {
        public float Value;
        /// <summary>
        /// Duration in frames, so 4 frames last 0.1 s.
        /// </summary>
        public Int32 Length;
    }
    [Serializable]
    public class UIVector3Frame {
        public Vector3 Value;
        public Int32 Length;
    }

    /// <summary>
    /// One frame is 0.025 s, and every frame count in the configs is multiplied by it.
    /// </summary>
    private const float FRAME_SEC = 1/40f;
    /// <summary>
    /// Frame, after the start delay, at which the content hidden at time zero is switched back on.
    /// </summary>
    public Int32 ShowContentFrame;
    public GameObject[] ContentArray;

    public UIMoveAnimationConfig[] MoveContentArray;
    public UIScaleAnimationConfig[] ScaleContentArray;
    public UIFadeAnimationConfig[] FadeContentArray;

    List<GameObject> _contentList;
    public LayoutGroup[] LayoutArray; 

    public CanvasGroup WindowCanvasGroup;
    public RectTransform WindowBg;
    public Image ImageBlockBg;
    private Sequence _sequence;
    private const float DURATION_2 = 0.4f;
    private Action _callback;
    private float _startDelay;
    /// <summary>
    /// Holds the activeSelf of each ContentArray entry as it was in Awake, so every replay starts
    /// from that same state.
    /// </summary>
    Dictionary<GameObject, bool> _initContentActiveDictionary;
    Dictionary<GameObject, bool> InitContentActiveDictionary
    {
        get
        {
            if (this._initContentActiveDictionary == null)
            {
                this._initContentActiveDictionary = new Dictionary<GameObject, Boolean>();
            }
            return this._initContentActiveDictionary;
        }
    }
    void Awake()
    {
        foreach (var content in this.ContentArray)
        {
            InitContentActiveDictionary[content] = content.activeSelf;
        }
    }
    void ResetInit()
    {
        foreach (var kv in this.InitContentActiveDictionary)
        {
            kv.Key.SetActive(kv.Value);
        }
    }
    public void PlayShowAnimation(Action callback, float startDelay = 0) {
        if (_sequence != null) {
            // Killing with completion pushes the old tweens to their end values instead of leaving
            // targets stuck midway.
            _sequence.Kill(true);
        }
        // Restores alpha that a previous hide animation may have left at 0.
        WindowCanvasGroup.alpha = 1;
        this.ResetInit();
        _startDelay = startDelay;
        _callback = callback;

        if (_contentList == null) {
            _contentList = new List<GameObject>();
        }
        _contentList.Clear();
        _sequence = DOTween.Sequence();
        // Block background is set instantly to 1/255, then fades to 50/255 over 0.175 s starting
        // one frame later.
        _sequence.Insert(0, ImageBlockBg.DOFade(1 / 255f, 0));
        _sequence.Insert(FRAME_SEC, ImageBlockBg.DOFade(50 / 255f, 0.175f));

        // Layouts are rebuilt before any localPosition is read, so move offsets are relative to
        // the final laid-out positions.
        foreach (var layout in LayoutArray) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout.GetComponent<RectTransform>());
        }

        foreach (var config in MoveContentArray) {
            // Targets that are inactive in the hierarchy get no tweens at all, including no start
            // value.
            if (config.Target.gameObject.activeInHierarchy) {
                // With startDelay 0.2 and StartFrame 4, the first keyframe starts at 0.2 + 0.1 +
                // 0.01 = 0.31 s. With Lengths 2 and 6, the second starts at 0.36 s and ends at
                // 0.51 s.
                var f = _startDelay + (config.StartFrame * FRAME_SEC) + 0.01f;
                var pos = config.Target.localPosition;
                _sequence.Insert(0, config.Target.DOLocalMove(pos + config.StartDelta, 0));
                foreach (var frame in config.Frames) {
                    _sequence.Insert(f, config.Target.DOLocalMove(pos + frame.Value, frame.Length * FRAME_SEC).SetEase(Ease.Linear));
                    f += frame.Length * FRAME_SEC;
                }
            }
        }
        foreach (var config in ScaleContentArray) {
            if (config.Target.gameObject.activeInHierarchy) {
                switch (config.ScaleType) {
                    case ScaleType.X: 
                        _sequence.Insert(0, config.Target.DOScaleX(config.StartValue, 0));
                        break;
                    case ScaleType.Y:
                        _sequence.Insert(0, config.Target.DOScaleY(config.StartValue, 0));
                        break;
                    case ScaleType.Z:
                        _sequence.Insert(0, config.Target.DOScaleZ(config.StartValue, 0));
                        break;
                    case ScaleType.All:
                        _sequence.Insert(0, config.Target.DOScale(config.StartValue, 0));
                        break;
                }
                float f = _startDelay + config.StartFrame * FRAME_SEC + 0.01f;
                foreach (var frame in config.Frames) {
                    switch (config.ScaleType) {
                        case ScaleType.X:
                            _sequence.Insert(f, config.Target.DOScaleX(frame.Value, frame.Length * FRAME_SEC).SetEase(Ease.Linear));
                            break;
                        case ScaleType.Y:
                            _sequence.Insert(f, config.Target.DOScaleY(frame.Value, frame.Length * FRAME_SEC).SetEase(Ease.Linear));
                            break;
                        case ScaleType.Z:
                            _sequence.Insert(f, config.Target.DOScaleZ(frame.Value, frame.Length * FRAME_SEC).SetEase(Ease.Linear));
                            break;
                        // Values outside the enum scale uniformly here, though the start-value
                        // switch above sets nothing for them.
                        default:
                        case ScaleType.All:
                            _sequence.Insert(f, config.Target.DOScale(frame.Value, frame.Length * FRAME_SEC).SetEase(Ease.Linear));
                            break;
                    }
                    f += frame.Length * FRAME_SEC;
                }
            }
        }
        foreach (var config in FadeContentArray) {
            if (config.Target.gameObject.activeInHierarchy) {
                _sequence.Insert(0, config.Target.DOFade(config.StartValue, 0));
                float f = _startDelay + config.StartFrame * FRAME_SEC + 0.01f ;
                foreach (var frame in config.Frames) {
                    _sequence.Insert(f, config.Target.DOFade(frame.Value, frame.Length * FRAME_SEC).SetEase(Ease.Linear));
                    f += frame.Length * FRAME_SEC;
                }
            }
        }

        // Only entries that are active after ResetInit are collected, so content that starts
        // inactive stays inactive throughout.
        foreach (var content in ContentArray) {
            if (content.activeSelf) {
                _contentList.Add(content);
            }
        }

        _sequence.InsertCallback(0, () => {
            foreach (var content in _contentList) {
                content.gameObject.SetActive(false);
            }
        });
        // Uses the same 0.01 s offset as the keyframes, so content reappears in step with a
        // keyframe that has the same frame number.
        _sequence.InsertCallback(0.01f + _startDelay + ShowContentFrame * FRAME_SEC, () => {
            foreach (var content in _contentList) {
                content.gameObject.SetActive(true);
            }
        });
        // Reads the field when the sequence completes, so a later play call's callback replaces
        // this one.
        _sequence.OnComplete(() => {
            if (_callback != null) {
                _callback();
            }
        });
        _sequence.Play();
    }

    public void PlayHideAnimation(Action callback) {
        if (_sequence != null) {
            _sequence.Kill(true);
        }
        _callback = callback;
        _sequence = DOTween.Sequence();
        _sequence.Insert(0, WindowCanvasGroup.DOFade(0, 0.175f).SetEase(Ease.Linear));
        // The background slides down 38 units while the window fades out over 0.175 s.
        _sequence.Insert(0, WindowBg.DOLocalMoveY(WindowBg.transform.localPosition.y - 38, 0.175f).SetEase(Ease.Linear));
        // The original y, captured while the sequence is built, is snapped back at the end so the
        // next show starts from the laid-out position.
        _sequence.Insert(0.175f, WindowBg.DOLocalMoveY(WindowBg.transform.localPosition.y, 0f).SetEase(Ease.Linear));
        _sequence.OnComplete(() => {
            if (_callback != null) {
                _callback();
            }
        });
        _sequence.Play();
    }

    public bool IsPlaying {
        get {
            // False before any animation has been built.
            return _sequence != null && _sequence.IsPlaying();
        }
    }

    /// <summary>
    /// All is 0, so a config left at its default scales uniformly.
    /// </summary>
    public enum ScaleType {
        All = 0,
        X,
        Y,
        Z
    }
}
