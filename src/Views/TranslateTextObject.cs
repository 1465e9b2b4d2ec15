/*
 * Serializable pairing of a text key with the Text it fills.
 */
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    [System.Serializable]
    public class TranslateTextObject
    {
        public string TextKey;
        public Text TranslateText;
    }
}
