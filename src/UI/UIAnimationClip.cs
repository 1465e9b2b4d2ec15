/*
 * Drives an Animator through an integer parameter named "state" to play open, close or other
 * numbered states, and runs a callback once the Animator is back in "idle". Each Play method does
 * nothing while another animation is in progress. If the Animator lacks the requested state, it
 * calls the callback at once. ShowCB, FinishAnimation, CloseCB and ShowOtherCB are private and
 * have no caller here, so they run only through a name-based call such as an animation event. Each
 * of them sets the state back to Idle and starts a coroutine that waits for the idle state, clears
 * the playing flag and fires the stored callback. Show and close can also block UI input for their
 * duration.
 */
using UnityEngine;
using System.Collections;
using System;
using LORVAFEN.Controllers;

public class UIAnimationClip : MonoBehaviour {
    public Animator Animator;

    public bool BlockInShowAndClose;

    private Action _showCB;
    private Action _closeCB;
    private bool _isPlaying;
    private IViewManager _viewManager;
    private static int OpenStateId = Animator.StringToHash("open");
    private static int CloseStateId = Animator.StringToHash("close");
    private static string IdleState = "idle";
    private static string State = "state";
    private Action<int> _showOtherCB;
    private Action _normalCB;
    private bool _waitToFinish;
    /// <summary>
    /// The integer values 0, 1 and 2 are what the Animator's "state" parameter is set to.
    /// </summary>
    private enum AnimationState {
        Idle = 0,
        Open,
        Close,
    }

    IViewManager ViewManager {
        get {
            if (_viewManager == null) {
                _viewManager = GameLogicController.Instance.ViewManager;
            }
            return _viewManager;
        }
    }

    void Start() {
        _isPlaying = false;
        _waitToFinish = false;
    }

    public void PlayShowAnimation(Action cb = null, Action<int> showOtherCB = null) {
        // A call made while playing is dropped, and its callback never runs.
        if (_isPlaying) {
            return;
        }
        _waitToFinish = false;
        _showCB = null;
        _showOtherCB = null;
        // Callbacks are stored and the flag is raised only when the open state exists. Otherwise,
        // nothing is left waiting for a finish call.
        if (Animator != null && Animator.HasState(0, OpenStateId)) {
            _showCB = cb;
            _showOtherCB = showOtherCB;
            _isPlaying = true;
            if (BlockInShowAndClose) {
                ViewManager.EnableUIBlock(true);
            }
            Animator.SetInteger(State, (Int32)AnimationState.Open);
        }
        else if (cb != null) {
            cb();
        }
    }

    void ShowCB() {
        Animator.SetInteger(State, (Int32)AnimationState.Idle);

        StartCoroutine(FinishShowAnimation());
    }

    IEnumerator FinishShowAnimation() {
        while (true) {
            // Polls at the end of each frame until layer 0 reports the "idle" state. It then waits
            // one more frame before finishing.
            yield return new WaitForEndOfFrame();
            if (Animator.GetCurrentAnimatorStateInfo(0).IsName(IdleState)) {
                break;
            }
        }
        yield return new WaitForEndOfFrame();
        if (BlockInShowAndClose) {
            ViewManager.EnableUIBlock(false);
        }
        _isPlaying = false;
        if (_showCB != null) {
            // Clears the field before invoking, so the callback can start another animation that
            // stores a new callback.
            var cb = _showCB;
            _showCB = null;
            cb();
        }
    }

    /// <summary>
    /// stateIndex is written to "state", and stateName is only used to check that the state exists.
    /// Unlike show and close, this method never blocks UI input.
    /// </summary>
    public void PlayAnimation(Int32 stateIndex, string stateName,  Action cb =null, Action<Int32> showOtherCB = null) {
        if (_isPlaying) {
            return;
        }
        _normalCB = null;
        _showOtherCB = null;
        if (Animator != null && Animator.HasState(0, Animator.StringToHash(stateName))) {
            _normalCB = cb;
            _showOtherCB = showOtherCB;
            _isPlaying = true;
            Animator.SetInteger(State, stateIndex);
        }
        else if (cb != null) {
            cb();
        }
    }

    void FinishAnimation() {
        Animator.SetInteger(State, (Int32)AnimationState.Idle);

        StartCoroutine(FinishNormalAnimation());
    }

    IEnumerator FinishNormalAnimation() {
        while (true) {
            yield return new WaitForEndOfFrame();
            if (Animator.GetCurrentAnimatorStateInfo(0).IsName(IdleState)) {
                break;
            }
        }
        yield return new WaitForEndOfFrame();
        _isPlaying = false;
        if (_normalCB != null) {
            var cb = _normalCB;
            _normalCB = null;
            cb();
        }
    }

    void ShowOtherCB(Int32 index) {
        if (_showOtherCB != null) {
            _showOtherCB(index);
        }
    }

    public bool IsPlaying {
        get {
            return _isPlaying;
        }
    }

    public void PlayHideAnimation(Action cb = null, bool waitToFinish = true) {
        if (_isPlaying) {
            return;
        }
        _closeCB = null;
        _showOtherCB = null;
        this._waitToFinish = waitToFinish;
        // waitToFinish is recorded even when there is no close state, but it is reset only in
        // CloseCB and in PlayShowAnimation.
        if (Animator != null && Animator.HasState(0, CloseStateId)) {
            _closeCB = cb;
            _isPlaying = true;
            if (BlockInShowAndClose) {
                ViewManager.EnableUIBlock(true);
            }
            Animator.SetInteger(State, (Int32)AnimationState.Close);
        }
        else if (cb != null) {
            cb();
        }
    }

    void CloseCB() {
        if (_waitToFinish) {
            // Moves this object under the view manager's WaitFinishContainer, with
            // worldPositionStays set to false, before the Animator returns to idle.
            this.transform.SetParent(GameLogicController.Instance.ViewManager.WaitFinishContainer.transform, false);
        }
        _waitToFinish = false;
        Animator.SetInteger(State, (Int32)AnimationState.Idle);

        StartCoroutine(FinishCloseAnimation());
    }

    IEnumerator FinishCloseAnimation() {
        while (true) {
            yield return new WaitForEndOfFrame();
            if (Animator.GetCurrentAnimatorStateInfo(0).IsName(IdleState)) {
                break;
            }
        }
        yield return new WaitForEndOfFrame();
        _isPlaying = false;

        if (BlockInShowAndClose) {
            ViewManager.EnableUIBlock(false);
        }

        if (_closeCB != null) {
            var cb = _closeCB;
            _closeCB = null;
            cb();
            
        }
    }
}
