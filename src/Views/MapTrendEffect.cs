/*
 * Plays a named Spine trend animation on track 0 in start, loop and end phases. SetTrend picks the
 * config whose Name matches and plays the requested phase. OnAnimationCompleted reads the State
 * property to advance from Start to Loop, or to hand the effect to DespawnCB after End.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public class MapTrendEffect : MonoBehaviour
{
    [Serializable]
    public class MapTrendEffectConfig
    {
        public string Name;
        public string StartAnimation;
        public string LoopAnimation;
        public string EndAnimation;
    }

    public enum TrendState
    {
        None,
        Start,
        Loop,
        End
    }

    public SkeletonAnimation SpineTrendAnimation;
    public MapTrendEffectConfig[] ConfigArray;

    public TrendState State { get; protected set; }

    public Action<MapTrendEffect> DespawnCB { get; set; }

    string _trendAnimation;
    MapTrendEffectConfig _currentConfig;

    /// <summary>
    /// Only Start and End react; a completion in Loop or None does nothing. DespawnCB must be set
    /// before an End phase completes.
    /// </summary>
    private void OnAnimationCompleted(TrackEntry trackEntry)
    {
        switch (State)
        {
            case MapTrendEffect.TrendState.Start:
                State = TrendState.Loop;
                PlayAnimation(State);
                break;
            case MapTrendEffect.TrendState.End:
                DespawnCB(this);
                break;
        }
    }

    /// <summary>
    /// If no config has a matching Name, nothing plays and the previous config stays selected.
    /// </summary>
    public void SetTrend(string trend, TrendState state = TrendState.Start)
    {
        foreach (var c in ConfigArray)
        {
            if (c.Name == trend)
            {
                _currentConfig = c;
                PlayAnimation(state);
                break;
            }
        }
    }

    /// <summary>
    /// Does nothing until a config is selected. Start sets the start clip once and queues the loop
    /// clip on the same track to follow it.
    /// </summary>
    public void PlayAnimation(TrendState state)
    {
        if (_currentConfig != null)
        {
            switch (state)
            {
                case TrendState.None:
                    SpineTrendAnimation.AnimationState.ClearTracks();
                    break;
                case TrendState.Start:
                    SpineTrendAnimation.AnimationState.SetAnimation(0, _currentConfig.StartAnimation, false);
                    SpineTrendAnimation.AnimationState.AddAnimation(0, _currentConfig.LoopAnimation, true, 0f);
                    break;
                case TrendState.Loop:
                    SpineTrendAnimation.AnimationState.SetAnimation(0, _currentConfig.LoopAnimation, true);
                    break;
                case TrendState.End:
                    SpineTrendAnimation.AnimationState.SetAnimation(0, _currentConfig.EndAnimation, false);
                    break;
            }
        }
    }
}
