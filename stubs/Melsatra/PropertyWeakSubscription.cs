// Stand-in for Melsatra.PropertyWeakSubscription (the maker's framework): the game's event plumbing.
// Subscribe/SubscribeWeakly call the callback each time the source raises PropertyChanged for the
// property the expression names, until the returned IDisposable is disposed. The callback is not called
// at subscription time: the game's views call their handlers themselves right after subscribing.
// The source holds the callback weakly: the subscription does not keep the subscriber alive, and it
// keeps working while the subscriber (the callback's target) lives.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Melsatra
{
    public static class PropertyWeakSubscription
    {
        // Keeps each callback alive exactly as long as its target object lives.
        private static readonly ConditionalWeakTable<object, CallbackList> KeepAlive = new ConditionalWeakTable<object, CallbackList>();

        public static IDisposable Subscribe<TSource, TProperty>(this TSource source, Expression<Func<TProperty>> property, Action callback)
            where TSource : INotifyPropertyChanged
        {
            return new Subscription(source, PropertyName(property.Body), callback);
        }

        public static IDisposable Subscribe<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> property, Action callback)
            where TSource : INotifyPropertyChanged
        {
            return new Subscription(source, PropertyName(property.Body), callback);
        }

        public static IDisposable SubscribeWeakly<TSource, TProperty>(this TSource source, Expression<Func<TProperty>> property, Action callback)
            where TSource : INotifyPropertyChanged
        {
            return new Subscription(source, PropertyName(property.Body), callback);
        }

        private static string PropertyName(Expression body)
        {
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
            {
                body = ((UnaryExpression)body).Operand;
            }

            MemberExpression member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property: " + body);
            }

            return member.Member.Name;
        }

        private sealed class CallbackList
        {
            public readonly List<Action> Items = new List<Action>();
        }

        private sealed class Subscription : IDisposable
        {
            // Held strongly here, so that a lambda's closure lives as long as the subscription is kept.
            private Action strongCallback;
            private Listener listener;

            public Subscription(INotifyPropertyChanged source, string propertyName, Action callback)
            {
                if (source == null)
                {
                    throw new ArgumentNullException("source");
                }

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                this.strongCallback = callback;
                this.listener = new Listener(source, propertyName, callback);

                if (callback.Target != null)
                {
                    CallbackList list = KeepAlive.GetValue(callback.Target, key => new CallbackList());
                    list.Items.Add(callback);
                }

                source.PropertyChanged += this.listener.OnPropertyChanged;
            }

            public void Dispose()
            {
                if (this.listener == null)
                {
                    return;
                }

                this.listener.Detach();
                this.listener = null;

                CallbackList list;
                if (this.strongCallback.Target != null && KeepAlive.TryGetValue(this.strongCallback.Target, out list))
                {
                    list.Items.Remove(this.strongCallback);
                }

                this.strongCallback = null;
            }
        }

        private sealed class Listener
        {
            private readonly INotifyPropertyChanged source;
            private readonly string propertyName;
            private readonly WeakReference<Action> callback;
            private readonly Action staticCallback; // a static method has no subscriber to outlive
            private bool detached;

            public Listener(INotifyPropertyChanged source, string propertyName, Action callback)
            {
                this.source = source;
                this.propertyName = propertyName;
                this.callback = new WeakReference<Action>(callback);
                if (callback.Target == null)
                {
                    this.staticCallback = callback;
                }
            }

            public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (this.detached)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != this.propertyName)
                {
                    return;
                }

                Action action = this.staticCallback;
                if (action == null && !this.callback.TryGetTarget(out action))
                {
                    // The subscriber is gone: stop listening.
                    this.Detach();
                    return;
                }

                action();
            }

            public void Detach()
            {
                if (!this.detached)
                {
                    this.detached = true;
                    this.source.PropertyChanged -= this.OnPropertyChanged;
                }
            }
        }
    }
}
