/*
 * Styles a bid bubble. SetTail mirrors the tail to the left or right side, and SetColor applies
 * the sprites and text color of the FrameConfig whose Type matches. The two calls are independent
 * and can run in either order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class UITextBubble : MonoBehaviour
    {
        public enum Direction
        {
            Left,
            Right
        }

        [System.Serializable]
        public class FrameConfig
        {
            public enum TypeEnum
            {
                White,
                Silver,
                Gold,
                GoldWithGem
            }

            public TypeEnum Type;
            public Sprite SpriteFrame;
            public Sprite SpriteTail;
            public Color TextColor;
        }

        public Image ImageFrame;
        public Image ImageTail;
        public Image ImageArrow;
        public Text TextBidAmount;
        public FrameConfig[] FrameConfigArray;

        public void SetTail(Direction direction)
        {
            var tail = ImageTail.transform;
            float side = direction == Direction.Left ? -1f : 1f;
            // Abs keeps the prefab's magnitudes, so repeating a direction changes nothing: Left
            // puts x at -|x| and scale x at +|scale|, and Right does the opposite.
            tail.localPosition = new Vector3(side * Mathf.Abs(tail.localPosition.x), tail.localPosition.y, tail.localPosition.z);
            tail.localScale = new Vector3(-side * Mathf.Abs(tail.localScale.x), tail.localScale.y, tail.localScale.z);
        }

        public void SetColor(FrameConfig.TypeEnum type)
        {
            foreach (var config in FrameConfigArray)
            {
                // The first matching entry wins; if none matches, the frame, tail and text keep
                // their current look.
                if (config.Type == type)
                {
                    ImageFrame.sprite = config.SpriteFrame;
                    ImageTail.sprite = config.SpriteTail;
                    TextBidAmount.color = config.TextColor;
                    break;
                }
            }
        }
    }
}
