/*
 * Fans values read from one publishing channel out to subscriber channels: the subscribers of the
 * value's topic, and those registered for every topic. Subscriptions live in a reference atom
 * holding an immutable map from topic to an inner map of subscriber channel to its close flag; add
 * and remove replace that map, while a background loop started by the constructor takes a snapshot
 * of it per published value. When the publisher closes, the loop closes the subscribers whose flag
 * is true and ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Immutable2;

namespace Channels
{
    public static class ChannelSubscriptionProvider
    {
        public static IChannelSubscriptionProvider<TTopic, TSubscribedValue> Create<TTopic, TPublishedValue, TSubscribedValue>(
            IChannel<TPublishedValue> channelToBePublished, 
            Func<TPublishedValue, TTopic> getTopicFromPublishedValue, 
            Func<TPublishedValue, TTopic, TSubscribedValue> getSubscribedValueFromPublishedValueForTopic, 
            Func<TPublishedValue, TTopic, TSubscribedValue> getSubscribedValueFromPublishedValueForAllTopicsSubscribers)
        {
            return new ChannelSubscriptionProvider<TTopic, TPublishedValue, TSubscribedValue>(
                channelToBePublished, 
                getTopicFromPublishedValue, 
                getSubscribedValueFromPublishedValueForTopic, 
                getSubscribedValueFromPublishedValueForAllTopicsSubscribers);
        }
    }
    
    public sealed class ChannelSubscriptionProvider<TTopic, TPublishedValue, TSubscribedValue>
        : IChannelSubscriptionProvider<TTopic, TSubscribedValue>
    {
        /// <summary>
        /// Creates a new subscription provider. 
        /// </summary>
        /// <param name="getTopicFromPublishedValue">The func to use to determine the topic from a published value</param>
        /// <param name="getSubscribedValueFromPublishedValueForTopic">The func to use to determine from the published value and associated topic the value for the topic specific subscribers to receive. The first parameter is the topic</param>
        /// <param name="getSubscribedValueFromPublishedValueForAllTopicsSubscribers">The func to use to determine from the published value and associated topic the value for the all-topic subscribers to receive</param>
        public ChannelSubscriptionProvider(IChannel<TPublishedValue> publisher, Func<TPublishedValue, TTopic> getTopicFromPublishedValue, Func<TPublishedValue, TTopic, TSubscribedValue> getSubscribedValueFromPublishedValueForTopic, Func<TPublishedValue, TTopic, TSubscribedValue> getSubscribedValueFromPublishedValueForAllTopicsSubscribers)
        {
            // The same atom instance is given to the publishing loop, so subscriptions added after
            // construction are seen from the next published value on.
            m_closeBySubscriberByTopic = new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);
            StartPublishingValues(publisher, getTopicFromPublishedValue, getSubscribedValueFromPublishedValueForTopic, getSubscribedValueFromPublishedValueForAllTopicsSubscribers, m_closeBySubscriberByTopic);
        }

        public void AddAllTopicsSubscription(IChannel<TSubscribedValue> subscriber, bool closeWhenPublishedChannelIsClosed)
        {
            AddSubscription(m_closeBySubscriberByTopic, s_allTopicsTopic, subscriber, closeWhenPublishedChannelIsClosed);
        }

        public void RemoveAllTopicsSubscription(IChannel<TSubscribedValue> subscriber)
        {
            RemoveSubscription(m_closeBySubscriberByTopic, s_allTopicsTopic, subscriber);
        }

        public void AddSubscription(TTopic topic, IChannel<TSubscribedValue> subscriber, bool closeWhenPublishedChannelIsClosed)
        {
            AddSubscription(m_closeBySubscriberByTopic, topic, subscriber, closeWhenPublishedChannelIsClosed);
        }
        
        public void RemoveSubscription(TTopic topic, IChannel<TSubscribedValue> subscriber)
        {
            RemoveSubscription(m_closeBySubscriberByTopic, topic, subscriber);
        }
        
        /// <summary>
        /// The lambda builds a new outer map in which the topic maps to its previous inner map, or
        /// an empty one, with the subscriber associated to its close flag.
        /// </summary>
        private static void AddSubscription(ReferenceAtom<IImmutableDictionary> closeBySubscriberByTopic, object topic, IChannel<TSubscribedValue> subscriber, bool closeWhenPublishedChannelIsClosed)
        {
            closeBySubscriberByTopic.Swap(
                (d, t, s, close) => d.Associate(t, d.Get<IImmutableDictionary>(t, ImmutableDictionary.Empty).Associate(s, close)), 
                topic, subscriber, closeWhenPublishedChannelIsClosed);
        }

        private static void RemoveSubscription(ReferenceAtom<IImmutableDictionary> closeBySubscriberByTopic, object topic, IChannel<TSubscribedValue> subscriber)
        {
            closeBySubscriberByTopic.Swap(
                (d, t, s) => d.Associate(t, d.Get<IImmutableDictionary>(t, ImmutableDictionary.Empty).Disassociate(subscriber)),
                topic, subscriber);
        }

        /// <summary>
        /// Null is the key under which all-topics subscribers are stored, typed object so it can
        /// share the outer map with TTopic keys.
        /// </summary>
        private static readonly object s_allTopicsTopic = null;
        
        /// <summary>
        /// Started without awaiting from the constructor and runs until the publisher reports
        /// ChannelClosed; reads use no cancellation token, so nothing else stops it.
        /// </summary>
        private async void StartPublishingValues(
            IChannel<TPublishedValue> publisher, 
            Func<TPublishedValue, TTopic> getTopicFromPublishedValue, 
            Func<TPublishedValue, TTopic, TSubscribedValue> getSubscribedValueFromPublishedValueForTopic,            
            Func<TPublishedValue, TTopic, TSubscribedValue> getSubscribedValueFromPublishedValueForAllTopicSubscribers,
            ReferenceAtom<IImmutableDictionary> closeOnCloseBySubscribingChannel)
        {
            while (true)
            {
                var (operationResult, value) = await publisher.ReadAsync(CancellationToken.None).ConfigureAwait(false);
                if (operationResult == ChannelOperationResult.ChannelClosed)
                {
                    // Flattens every topic's inner map, so a subscriber registered under several
                    // topics with the flag set is reached once per registration.
                    foreach (var closeFlagBySubscriber in closeOnCloseBySubscribingChannel.Get().SelectMany(kvp => (IImmutableDictionary)kvp.Value))
                    {
                        // The flag is stored boxed in the untyped map, so it is unboxed through
                        // object before testing.
                        if ((bool)(object)closeFlagBySubscriber.Value)
                            ((IChannel<TSubscribedValue>)closeFlagBySubscriber.Key).Close();
                    }

                    break;
                }

                // One snapshot per value: changes made while this value is being delivered apply
                // from the next value.
                var subscriptions = closeOnCloseBySubscribingChannel.Get();
                // With an empty outer map the value is read and dropped without computing its
                // topic.
                if (subscriptions.Count > 0)
                {
                    var topic = getTopicFromPublishedValue(value);

                    var subscriberAndCloseFlagByTopic = subscriptions.Get(s_allTopicsTopic, ImmutableDictionary.Empty);
                    // All-topics subscribers get their value first, and the topic-specific
                    // delivery starts only after this ReduceAsync completes, so a subscriber whose
                    // WriteAsync waits delays everyone behind it and the next read from the
                    // publisher.
                    if (subscriberAndCloseFlagByTopic.Count > 0)
                        await subscriberAndCloseFlagByTopic.ReduceAsync<TSubscribedValue>(getSubscribedValueFromPublishedValueForAllTopicSubscribers(value, topic), s_writeValueToSubscriber, CancellationToken.None).ConfigureAwait(false);
                    
                    var topicSpecificSubscriberAndCloseFlagByTopic = subscriptions.Get(topic, ImmutableDictionary.Empty);
                    if (topicSpecificSubscriberAndCloseFlagByTopic.Count > 0)
                    {
                        getSubscribedValueFromPublishedValueForTopic(value, topic);
                        await topicSpecificSubscriberAndCloseFlagByTopic.ReduceAsync<TSubscribedValue>(getSubscribedValueFromPublishedValueForTopic(value, topic), s_writeValueToSubscriber, CancellationToken.None).ConfigureAwait(false);
                    }
                }                
            }           
        }

        /// <summary>
        /// Awaits the subscriber's WriteAsync, then returns false together with the value
        /// unchanged.
        /// </summary>
        private static async ValueTask<(bool, TSubscribedValue)> WriteValueToSubscriberAsync(TSubscribedValue value, AssociativeEntry subscriberAndCloseFlag, CancellationToken cancellationToken)
        {
            await ((IChannel<TSubscribedValue>)subscriberAndCloseFlag.Key).WriteAsync(value, cancellationToken).ConfigureAwait(false);
            return (false, value);
        }

        /// <summary>
        /// Held in a static field so each ReduceAsync call reuses one delegate instead of
        /// converting the method group again.
        /// </summary>
        private static Func<TSubscribedValue, AssociativeEntry, CancellationToken, ValueTask<(bool, TSubscribedValue)>> s_writeValueToSubscriber = WriteValueToSubscriberAsync;

        private readonly ReferenceAtom<IImmutableDictionary> m_closeBySubscriberByTopic;
    }
}
