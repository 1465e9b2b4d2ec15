/*
 * Shows one character inside this transform. The character is either a UI character loaded through
 * the ICharacterController or, when that load returns null, a full-body sprite loaded from
 * Resources into a placeholder Image. Init must set the controller before LoadCharacter or
 * UnloadCharacter runs. LoadCharacter unloads the previous character first. The placeholder object
 * is created once and reused, and unloading only hides and clears it. Color changes reach
 * whichever form is showing; animation calls are ignored when the placeholder is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using LORVAFEN.Controllers;

namespace LORVAFEN.UI
{
    public class CharacterContainer : MonoBehaviour
    {
        public int CurrentCharacterId
        {
            get
            {
                // Only a loaded UI character counts here. With none, or with only the placeholder
                // shown, this returns 0.
                if (UICharacter == null)
                {
                    return 0;
                }
                return UICharacter.Character.CharacterId;
            }
        }

        ICharacterController CharacterController { get; set; }
        UICharacter UICharacter { get; set; }
        Image _imagePlaceholder { get; set; }
        RectTransform _rectPlaceholder { get; set; }

        public void Init(ICharacterController characterController)
        {
            CharacterController = characterController;
        }

        public void LoadCharacter(int characterId)
        {
            if (UICharacter != null)
            {
                // Reloading the same UI character is skipped. The placeholder path has no such
                // check, so it reloads the sprite on every call.
                if (characterId == UICharacter.Character.CharacterId)
                {
                    return;
                }
            }

            UnloadCharacter();

            UICharacter = CharacterController.LoadUICharacter(characterId, transform);
            if (UICharacter != null)
            {
                UICharacter.PlayIdleAnimation();
                if (_imagePlaceholder != null)
                {
                    _imagePlaceholder.gameObject.SetActive(false);
                }
                // A newly loaded character starts at white, with no tint; SetColor can change this
                // later.
                UICharacter.SetColor(Color.white);
            }
            else
            {
                var sprite = Resources.Load<Sprite>(string.Format("Images/CharacterFullBody/caretaker_{0}", characterId));
                if (sprite != null)
                {
                    if (_imagePlaceholder == null)
                    {
                        var obj = new GameObject();
                        _imagePlaceholder = obj.AddComponent<Image>();
                        obj.transform.SetParent(transform);
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;
                        _rectPlaceholder = obj.GetComponent<RectTransform>();
                    }
                    
                    _imagePlaceholder.gameObject.SetActive(true);
                    _imagePlaceholder.sprite = sprite;
                    _imagePlaceholder.SetNativeSize();
                    if (_imagePlaceholder.sprite != null)
                    {
                        // After SetNativeSize, sizeDelta multiplied by the Image's pixelsPerUnit
                        // gives the sprite size in pixels, the same unit as sprite.pivot. For
                        // example, a width of 400 with pivot.x 200 gives a pivot x of 0.5. The
                        // pivot y is fixed at 0.1 of the height.
                        var texSize = _rectPlaceholder.sizeDelta;
                        texSize *= _imagePlaceholder.pixelsPerUnit;
                        var pivot = _imagePlaceholder.sprite.pivot;
                        var newPivot = new Vector2(pivot.x / texSize.x, 0.1f);

                        _rectPlaceholder.pivot = newPivot;
                    }
                }
            }
        }

        public void UnloadCharacter()
        {
            if (UICharacter != null)
            {
                CharacterController.UnloadUICharacter(UICharacter);
                UICharacter = null;
            }
            if (_imagePlaceholder != null)
            {
                _imagePlaceholder.sprite = null;
                _imagePlaceholder.gameObject.SetActive(false);
            }
        }

        bool HasSkin(string skinName)
        {
            if (UICharacter != null)
            {
                return UICharacter.SkeletonGraphic.SkeletonData.FindSkin(skinName) != null;
            }
            return false;
        }

        public void PlayAnimation(string animationName, bool resumeIdle = true, bool isLoop = false)
        {
            if (UICharacter != null)
            {
                UICharacter.PlayAnimation(animationName, resumeIdle, isLoop);
            }
        }

        public void SetColor(Color color)
        {
            if (UICharacter != null)
            {
                UICharacter.SetColor(color);
            }
            else if (_imagePlaceholder != null)
            {
                _imagePlaceholder.color = color;
            }
        }
    }
}
