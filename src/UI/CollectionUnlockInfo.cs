/*
 * Holds one Text reference, TextUnlockInfo, assigned in the Inspector, and has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class CollectionUnlockInfo : MonoBehaviour
    {
        public Text TextUnlockInfo;
    }
}
