/*
 * Holds a job icon and three text fields for a skill panel; other code fills them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class CaretakerSkillInfoContainer : MonoBehaviour
    {
        public JobIcon JobIcon;
        public Text TextDescription;
        public Text TextDescriptionShort;
        public Text TextCurrentValue;

    }
}
