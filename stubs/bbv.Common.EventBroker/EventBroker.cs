// Stand-in for bbv.Common.EventBroker: Register attaches a handler to every [EventPublication]
// event of the object and remembers its [EventSubscription] methods; firing a published event
// calls, on the publisher's thread, every registered subscription method of the same topic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace bbv.Common.EventBroker
{
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public class EventPublicationAttribute : Attribute
    {
        public EventPublicationAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic, Type handlerType)
        {
            Topic = topic;
            HandlerType = handlerType;
        }

        public string Topic { get; private set; }

        public Type HandlerType { get; private set; }
    }

    public interface IEventBrokerExtension
    {
        void FiredEvent(string topic, object publisher, EventArgs e);
    }

    public class EventBroker
    {
        private readonly List<Publication> publications = new List<Publication>();
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly List<IEventBrokerExtension> extensions = new List<IEventBrokerExtension>();

        public void AddExtension(IEventBrokerExtension extension)
        {
            extensions.Add(extension);
        }

        public void Register(object item)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type type = item.GetType();
            foreach (EventInfo ev in type.GetEvents(flags))
            {
                foreach (EventPublicationAttribute attribute in ev.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                {
                    var publication = new Publication(this, attribute.Topic, item);
                    publication.Handler = Delegate.CreateDelegate(ev.EventHandlerType, publication,
                        typeof(Publication).GetMethod(nameof(Publication.Fire)));
                    publication.Event = ev;
                    ev.GetAddMethod(true).Invoke(item, new object[] { publication.Handler });
                    publications.Add(publication);
                }
            }
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                {
                    // HandlerType is dropped, so this stub runs every subscriber synchronously on
                    // the publisher's thread; bbv.Common.EventBroker dispatches by handler type
                    // instead, for example to a background thread.
                    subscriptions.Add(new Subscription { Topic = attribute.Topic, Target = item, Method = method });
                }
            }
        }

        public void Unregister(object item)
        {
            foreach (Publication publication in publications.Where(p => ReferenceEquals(p.Publisher, item)).ToList())
            {
                publication.Event.GetRemoveMethod(true).Invoke(item, new object[] { publication.Handler });
                publications.Remove(publication);
            }
            subscriptions.RemoveAll(s => ReferenceEquals(s.Target, item));
        }

        private void Fire(string topic, object sender, object e)
        {
            foreach (IEventBrokerExtension extension in extensions)
            {
                extension.FiredEvent(topic, sender, e as EventArgs);
            }
            foreach (Subscription subscription in subscriptions.Where(s => s.Topic == topic).ToList())
            {
                ParameterInfo[] parameters = subscription.Method.GetParameters();
                if (parameters.Length == 2 && (e == null || parameters[1].ParameterType.IsInstanceOfType(e)))
                {
                    try
                    {
                        subscription.Method.Invoke(subscription.Target, new[] { sender, e });
                    }
                    catch (TargetInvocationException ex)
                    {
                        throw ex.InnerException;
                    }
                }
            }
        }

        private class Publication
        {
            private readonly EventBroker broker;

            public Publication(EventBroker broker, string topic, object publisher)
            {
                this.broker = broker;
                Topic = topic;
                Publisher = publisher;
            }

            public string Topic { get; private set; }

            public object Publisher { get; private set; }

            public EventInfo Event { get; set; }

            public Delegate Handler { get; set; }

            public void Fire(object sender, object e)
            {
                broker.Fire(Topic, sender, e);
            }
        }

        private class Subscription
        {
            public string Topic;
            public object Target;
            public MethodInfo Method;
        }
    }
}

namespace bbv.Common.EventBroker
{
    /// <summary>
    /// Only Publisher is defined here; the library also offers background and user-interface
    /// handler types.
    /// </summary>
    public static class Handlers
    {
        /// <summary>Subscription handler that runs the subscriber on the publisher's thread.</summary>
        public class Publisher
        {
        }
    }
}

namespace bbv.Common.EventBroker.Extensions
{
    /// <summary>Writes every fired topic to the trace output.</summary>
    public class LogExtension : IEventBrokerExtension
    {
        public void FiredEvent(string topic, object publisher, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Event fired: " + topic + " by " + publisher);
        }
    }
}
