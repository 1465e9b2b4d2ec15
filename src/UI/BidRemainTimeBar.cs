/*
 * Shows or hides the remaining-time bar by toggling its game object.
 */
using UnityEngine;

namespace LORVAFEN.UI
{
    public class BidRemainTimeBar : MonoBehaviour
    {
        public void SetVisibility(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
