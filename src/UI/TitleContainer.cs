/*
 * Component that writes a given string into its assigned title Text element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class TitleContainer : MonoBehaviour
    {
        public Text TextTitle;

        public void SetText(string text)
        {
            TextTitle.text = text;
        }
    }
}
