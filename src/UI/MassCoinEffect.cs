/*
 * Only holds an inspector-assigned array of coin images and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class MassCoinEffect : MonoBehaviour
    {
        public Image[] ImageCoinArray;

        public MassCoinEffect()
        {
        }
    }
}
