// Stand-in for Prism 7.0's event aggregator (Prism.Events): one PubSubEvent per type, subscribers
// called on the publisher's thread, the UI thread or a background thread.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Events
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    public class SubscriptionToken { }

    public abstract class EventBase { }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e)) _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        // Unless kept alive, a subscriber is held weakly: its action lives as long as its target.
        class Subscription
        {
            public SubscriptionToken Token;
            public ThreadOption Option;
            public Action<TPayload> Strong;
            public WeakReference Target;
            public MethodInfo Method;

            public Action<TPayload> Action => Strong ?? (Target.Target is object target
                ? (Action<TPayload>)Method.CreateDelegate(typeof(Action<TPayload>), target) : null);
        }

        readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            // A null action throws NullReferenceException here, where Prism's DelegateReference
            // throws ArgumentNullException.
            var weak = !keepSubscriberReferenceAlive && action.Target != null;
            var subscription = new Subscription
            {
                Token = new SubscriptionToken(), Option = threadOption, Method = action.Method,
                Strong = weak ? null : action, Target = weak ? new WeakReference(action.Target) : null,
            };
            lock (_subscriptions) _subscriptions.Add(subscription);
            return subscription.Token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions) _subscriptions.RemoveAll(s => s.Token == token);
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            // Removes every match, where Prism removes only the first.
            lock (_subscriptions) _subscriptions.RemoveAll(s => Equals(s.Action, subscriber));
        }

        public void Publish(TPayload payload)
        {
            var actions = new List<(Action<TPayload>, ThreadOption)>();
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Action == null);
                foreach (var s in _subscriptions) actions.Add((s.Action, s.Option));
            }
            foreach (var (action, option) in actions)
            {
                // UIThread actions go to the Xamarin.Forms main thread, with no check at
                // Subscribe; Prism posts to the SynchronizationContext the EventAggregator
                // captured and refuses such subscriptions without one.
                if (option == ThreadOption.UIThread) Device.BeginInvokeOnMainThread(() => action(payload));
                else if (option == ThreadOption.BackgroundThread) Task.Run(() => action(payload));
                else action(payload);
            }
        }
    }
}
