/*
 * Shows one reward entry of a pack. Init stores the sprite atlas. UpdateElement activates the
 * cell, writes a shortened amount for the "Gem" and "Coin" types and blank text for any other
 * type, then loads the icon from the stored atlas and sizes it natively. The icon lookup uses
 * IconAtlas, so Init has to run before UpdateElement.
 */
namespace LORVAFEN.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class StarterPackCell : MonoBehaviour
    {
        public Image ImageSpotlight;
        public Text TextAmount;
        public Image ImageIcon;

        public SpriteAtlas IconAtlas { get; protected set; }

        public void Init(SpriteAtlas iconAtlas)
        {
            IconAtlas = iconAtlas;
        }

        public void UpdateElement(string type, Color textColor, string icon, long amount)
        {
            this.gameObject.SetActive(true);
            switch (type)
            {
                case "Gem":
                    this.TextAmount.text = $"{Converters.ShortenNumberText(amount)}";
                    break;
                case "Coin":
                    this.TextAmount.text = $"{Converters.ShortenNumberText(amount)}";
                    break;
                default:
                    this.TextAmount.text = string.Empty;
                    break;
            }

            this.ImageIcon.sprite = IconAtlas.GetSprite(icon);
            this.ImageIcon.SetNativeSize();
        }
    }
}
