/*
 * Holds a job icon, a label and previous and new value texts for an upgrade result.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class CaretakerUpgradeResultContainer : MonoBehaviour
    {
        public JobIcon JobIcon;
        public Text TextLabel;
        public Text TextPrevValue;
        public Text TextNewvalue;
    }
}
