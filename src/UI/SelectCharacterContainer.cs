/*
 * Wraps a CharacterContainer in a character picker slot. Init, LoadCharacter and UnloadCharacter
 * forward to it. SetSelected shows the tick and slides the frame background to local Y 15 when
 * selected, or back to 0, over 0.33 s.
 */
using DG.Tweening;
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class SelectCharacterContainer : MonoBehaviour
    {
        public Image ImageFrameBg;
        public Image ImageTickBg;
        public CharacterContainer CharacterContainer;

        Sequence _seq;

        public void Init(ICharacterController characterController)
        {
            CharacterContainer.Init(characterController);
        }

        public void SetSelected(bool isSelected)
        {
            ImageTickBg.gameObject.SetActive(isSelected);
            // A previous slide is completed first, so rapid toggles start from that slide's end
            // position.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(true);
            }

            _seq = DOTween.Sequence();
            // Snapping is on, so the frame moves in whole units.
            _seq.Append(ImageFrameBg.transform.DOLocalMoveY(isSelected ? 15 : 0, 0.33f, true));
            _seq.Play();
        }

        public void LoadCharacter(int characterId)
        {
            CharacterContainer.LoadCharacter(characterId);
        }

        public void UnloadCharacter()
        {
            CharacterContainer.UnloadCharacter();
        }
    }
}
