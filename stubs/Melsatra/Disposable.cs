// Stand-in for Melsatra.Disposable (the maker's framework): the base of the game's controllers, holding
// the subscriptions they make until ClearDisposables() or Dispose().
using System;
using System.Collections.Generic;

namespace Melsatra
{
    public class Disposable : IDisposable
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
            DisposeAll(this.disposables);
        }

        public virtual void Dispose()
        {
            this.ClearDisposables();
        }

        internal static void DisposeAll(List<IDisposable> list)
        {
            IDisposable[] items = list.ToArray();
            list.Clear();
            foreach (IDisposable item in items)
            {
                item.Dispose();
            }
        }
    }
}
