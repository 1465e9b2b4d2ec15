/*
 * Drives a bar whose tab groups in BarArray are switched in turn by a home button, and whose tabs
 * in TabArray can be selected, hidden and locked. Init must run first: it stores the callback,
 * shows group 0 and its matching home image, and hides the rest by scaling them to zero.
 * OnHomeButtonClicked moves to the next group and plays one DOTween sequence. The sequence drops
 * and fades the old group's tabs, spins the swap background and raises the new group's tabs.
 * _sequence blocks overlapping switches, and SetLocked can finish the sequence early.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LORVAFEN.UI
{
    public class HomeBar : MonoBehaviour
    {
        public enum TabType
        {
            None,
            Upgrade,
            Caretaker,
            Artifact,
            Decoration,
            Auction,
            Gacha,
            Secret,
            Store,
        }

        public Button BtnHome;
        public HomeBarTabGroup[] BarArray;
        public Image[] ImageTabHomeArray;

        public HomeBarTab[] TabArray;
        public Image ImageTabSwapBg;
        public Image ImageLocked;

        private System.Action<TabType> _onTabClickedCB;
        private int _currentIndex;
        private Sequence _sequence;
        /// <summary>
        /// The lock only blocks the home button. OnTabButtonClicked does not check it.
        /// </summary>
        private bool _isLocked;

        public void Init(System.Action<TabType> onTabClickedCB)
        {
            _onTabClickedCB = onTabClickedCB;
            _currentIndex = 0;
            // ImageTabHomeArray needs at least as many entries as BarArray, since both are indexed
            // by the same value here and in OnHomeButtonClicked.
            for (int i = 0; i < BarArray.Length; i++)
            {
                bool isActive = (_currentIndex == i);
                BarArray[i].transform.localScale = isActive ? Vector3.one : Vector3.zero;
                ImageTabHomeArray[i].transform.localScale = isActive ? Vector3.one : Vector3.zero;
            }

            for (int i = 0; i < TabArray.Length; i++)
            {
                TabArray[i].SetHidden(false);
            }

            // The loop above unhides every tab, and then the Secret tab is hidden again as the
            // starting state.
            SetTabHidden(TabType.Secret, true);
        }

        public void OnHomeButtonClicked()
        {
            if (_isLocked)
            {
                return;
            }

            // Clicks during a running switch are ignored, so the old and new indices captured by
            // the callbacks stay consistent.
            if (_sequence != null && _sequence.IsPlaying())
            {
                return;
            }

            int last_index = _currentIndex;
            // The index wraps around. With three groups it goes 0, 1, 2, 0.
            _currentIndex = (_currentIndex + 1) % BarArray.Length;

            float offsetDelay = 0.05f;
            float fadeTime = LORVAFENEffect.FrameToSec(5);
            float tabFadeTime = fadeTime * 0.85f;
            int tabIndex = _currentIndex;
            int i = 1;

            _sequence = DOTween.Sequence();
            // Moving the incoming home image to the last sibling draws it on top of the outgoing
            // one.
            ImageTabHomeArray[tabIndex].transform.SetAsLastSibling();
            // Zero-duration tweens at time 0 set the start state. The incoming image is enlarged
            // to 3x and set to ZeroAlpha, and from 0.02 + fadeTime it shrinks to 1 and turns white
            // while the previous image fades.
            _sequence.Insert(0f, ImageTabHomeArray[tabIndex].transform.DOScale(new Vector3(3f, 3f, 1f), 0f));
            _sequence.Insert(0f, ImageTabHomeArray[tabIndex].DOColor(LORVAFENEffect.ZeroAlpha, 0f));
            // The background spins -180 degrees, added to its current rotation, so each switch
            // keeps turning it. Its scale dips to 0.6, then goes to 1.2, then to 1 in
            // half-fadeTime steps starting at 0.02 + 0.5, 1 and 1.5 fadeTime.
            _sequence.Insert(0.02f + fadeTime, ImageTabSwapBg.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -180f), fadeTime).SetEase(Ease.Linear));
            _sequence.Insert(0.02f + fadeTime * 0.5f, ImageTabSwapBg.transform.DOScale(new Vector3(0.6f, 0.6f, 1f), fadeTime * 0.5f));
            _sequence.Insert(0.02f + fadeTime, ImageTabSwapBg.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), fadeTime * 0.5f));
            _sequence.Insert(0.02f + fadeTime * 1.5f, ImageTabSwapBg.transform.DOScale(new Vector3(1f, 1f, 1.2f), fadeTime * 0.5f));
            _sequence.Insert(0.02f + fadeTime, ImageTabHomeArray[tabIndex].DOColor(Color.white, fadeTime));
            _sequence.Insert(0.02f + fadeTime, ImageTabHomeArray[tabIndex].transform.DOScale(Vector3.one, fadeTime));
            _sequence.Insert(0.02f + fadeTime, ImageTabHomeArray[last_index].DOColor(LORVAFENEffect.ZeroAlpha, fadeTime));
            // The callbacks inside this loop are inserted once per tab, so at each time they run
            // as many times as the group has tabs, each run setting the same values.
            foreach (HomeBarTab tab in BarArray[last_index].TabArray)
            {
                _sequence.InsertCallback(0f, () =>
                {
                    // The layout group is turned off so it does not override the tab positions
                    // being tweened.
                    BarArray[last_index].LayoutGroup.enabled = false;
                });
                // Tabs drop to y = -95 over fadeTime but fade over tabFadeTime (0.85 of it), so
                // they are invisible before the drop ends.
                _sequence.Insert(0.02f, tab.transform.DOLocalMoveY(-95f, fadeTime));
                _sequence.Insert(0.02f, tab.ImageNormalBg.DOFade(0f, tabFadeTime).SetEase(Ease.Linear));
                _sequence.Insert(0.02f, tab.ImageSelectedBg.DOFade(0f, tabFadeTime).SetEase(Ease.Linear));
                _sequence.Insert(0.02f, tab.ImageIcon.DOFade(0f, tabFadeTime).SetEase(Ease.Linear));
                _sequence.Insert(0.02f, tab.ImageHiddenIcon.DOFade(0f, tabFadeTime).SetEase(Ease.Linear));
                // When the drop ends, the old group is hidden by scale zero and the new one is
                // shown with its layout still off, so its tabs can be animated.
                _sequence.InsertCallback(0.02f + fadeTime, () =>
                {
                    BarArray[last_index].LayoutGroup.enabled = true;
                    BarArray[last_index].transform.localScale = Vector3.zero;
                    BarArray[tabIndex].transform.localScale = Vector3.one;
                    BarArray[tabIndex].LayoutGroup.enabled = false;
                });
                i++;
            }

            i = 1;
            foreach (HomeBarTab tab in BarArray[tabIndex].TabArray)
            {
                // New tabs are placed at y = -95 at time 0 while their group is still at scale
                // zero, and become opaque at fadeTime.
                _sequence.Insert(0f, tab.transform.DOLocalMoveY(-95f, 0f));
                _sequence.Insert(fadeTime, tab.ImageNormalBg.DOFade(1f, 0f));
                _sequence.Insert(fadeTime, tab.ImageSelectedBg.DOFade(1f, 0f));
                _sequence.Insert(fadeTime, tab.ImageIcon.DOFade(1f, 0f));
                _sequence.Insert(fadeTime, tab.ImageHiddenIcon.DOFade(1f, 0f));
                // The rise is staggered by 0.05 s per tab. With i starting at 1, the third tab
                // rises to 15 from fadeTime + 0.15, then settles to 5 one fadeTime later.
                _sequence.Insert(fadeTime + offsetDelay * i, tab.transform.DOLocalMoveY(15f, fadeTime));
                _sequence.Insert(fadeTime + offsetDelay * i + fadeTime, tab.transform.DOLocalMoveY(5f, fadeTime));
                i++;
            }

            // Re-enabling both layouts at the end lets them take over the tab positions again.
            _sequence.OnComplete(() =>
            {
                BarArray[tabIndex].LayoutGroup.enabled = true;
                BarArray[last_index].LayoutGroup.enabled = true;
                BarArray[last_index].transform.localScale = Vector3.zero;
            });
            _sequence.Play();
        }

        public void OnTabButtonClicked(HomeBarTab tab)
        {
            // Hidden or already selected tabs are ignored, so the callback fires only on a real
            // change of tab.
            if (tab.IsHidden || tab.IsSelected)
            {
                return;
            }

            SelectTab(tab.TabType);

            if (_onTabClickedCB != null)
            {
                _onTabClickedCB(tab.TabType);
            }
        }

        public void SetTabHidden(TabType tabType, bool isHidden)
        {
            // Only the first tab with a matching type is changed.
            for (int i = 0; i < TabArray.Length; i++)
            {
                if (TabArray[i].TabType == tabType)
                {
                    TabArray[i].SetHidden(isHidden);
                    break;
                }
            }
        }

        public void SelectTab(TabType tabType)
        {
            for (int i = 0; i < TabArray.Length; i++)
            {
                // Every tab is updated. Tabs of the given type become selected and all others are
                // deselected, so a type that no tab has deselects them all.
                TabArray[i].SetSelected(TabArray[i].TabType == tabType);
            }
        }

        public void SetLocked(bool isLocked)
        {
            _isLocked = isLocked;

            // Complete(true) jumps a running switch to its end and fires OnComplete, so the locked
            // bar is left settled.
            if (isLocked && _sequence != null && _sequence.IsPlaying())
            {
                _sequence.Complete(true);
            }

            ImageLocked.gameObject.SetActive(isLocked);
        }
    }
}
