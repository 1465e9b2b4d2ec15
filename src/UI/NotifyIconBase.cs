/*
 * Abstract base that gives notification icons empty show, hide and bulge hooks, so a subclass
 * overrides only the animations it needs.
 */
using UnityEngine;

namespace LORVAFEN.UI
{
    public abstract class NotifyIconBase : MonoBehaviour
    {
        public virtual void PlayShowAnimation()
        {
        }

        public virtual void PlayHideAnimation()
        {
        }

        public virtual void PlayBulgeAnimation()
        {
        }
    }
}
