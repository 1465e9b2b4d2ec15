// Stand-in for Melsatra.DisposableMono (the maker's framework): the MonoBehaviour base of the game's
// views, holding the subscriptions they make until ClearDisposables() or until the object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Melsatra
{
    public class DisposableMono : MonoBehaviour
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        public void AddDisposable(IDisposable disposable)
        {
            if (disposable != null)
            {
                this.disposables.Add(disposable);
            }
        }

        public void ClearDisposables()
        {
            Disposable.DisposeAll(this.disposables);
        }

        protected virtual void OnDestroy()
        {
            this.ClearDisposables();
        }
    }
}
