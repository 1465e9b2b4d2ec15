/*
 * Swaps between a normal and a pressed background by activating exactly one of the two images.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class GachaSkillToggle : MonoBehaviour
    {
        public Image ImageBg;
        public Image ImagePressedBg;
        
        public void SetPressed(bool isPressed)
        {
            ImageBg.gameObject.SetActive(!isPressed);
            ImagePressedBg.gameObject.SetActive(isPressed);
        }
    }
}
