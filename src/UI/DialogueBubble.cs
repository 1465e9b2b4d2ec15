/*
 * Shows a dialogue bubble next to a character that a CharacterContainer handles. The bubble's
 * background, part and scratch sprites are chosen by BubbleColor from ConfigArray. Init passes the
 * character controller to the container and must come before LoadCharacter. The load and unload
 * calls are passed straight through to the container.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using LORVAFEN.UI;
namespace LORVAFEN.UI
{
    public class DialogueBubble : MonoBehaviour
    {
        public enum BubbleColor
        {
            White,
            Yellow,
            Blue,
            Orange,
        }

        /// <summary>
        /// Serializable so that ConfigArray entries, one per bubble color, can be set in the
        /// Inspector.
        /// </summary>
        [System.Serializable]
        public struct Config
        {
            public BubbleColor Name;
            public Sprite ImageBubbleBg;
            public Sprite ImageBubblePart;
            public Sprite ImageBubbleScratch;
        }

        public Transform BubbleContainer;
        public Image ImageBubbleBg;
        public Image ImageBubblePart;
        public Image ImageBubbleScratch;
        public Text TextMessage;
        public CharacterContainer CharacterContainer;
        public Config[] ConfigArray;

        public void Init(Controllers.ICharacterController characterController)
        {
            CharacterContainer.Init(characterController);
        }

        public void SetDialogue(string text, DialogueBubble.BubbleColor color = DialogueBubble.BubbleColor.White)
        {
            // The sprites are applied before the text, and the color defaults to White.
            SetType(color);
            TextMessage.text = text;
        }

        void SetType(DialogueBubble.BubbleColor color)
        {
            foreach (var config in ConfigArray)
            {
                // The first entry with the matching color wins, and with no match the sprites stay
                // as they were. Each image is null-checked, so a bubble may leave any of them
                // unassigned.
                if (config.Name == color)
                {
                    if (ImageBubbleBg != null)
                    {
                        ImageBubbleBg.sprite = config.ImageBubbleBg;
                    }
                    if (ImageBubblePart != null)
                    {
                        ImageBubblePart.sprite = config.ImageBubblePart;
                    }
                    if (ImageBubbleScratch != null)
                    {
                        ImageBubbleScratch.sprite = config.ImageBubbleScratch;
                    }
                    break;
                }
            }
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
