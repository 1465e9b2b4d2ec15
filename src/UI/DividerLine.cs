/*
 * Holds one Image reference, ImageLine, assigned in the Inspector, and has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class DividerLine : MonoBehaviour
    {
        public Image ImageLine;
    }
}
