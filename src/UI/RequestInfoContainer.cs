/*
 * Holds a name plus label, red value, value text and icon references for one info row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class RequestInfoContainer : MonoBehaviour
    {
        public string Name;
        public Text TextLabel;
        public Text TextRedValue;
        public Text TextValue;
        public Image ImageIcon;
    }
}
