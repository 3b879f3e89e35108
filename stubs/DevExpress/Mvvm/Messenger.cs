// Stand-in for DevExpress.Mvvm.Messenger / IMessenger (DevExpress MVVM framework): the program's message bus.
// Recipients are held strongly until they unregister; a message reaches the actions registered for its exact type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);
        void Send<TMessage>(TMessage message);
        void Unregister<TMessage>(object recipient);
    }

    public class Messenger : IMessenger
    {
        static IMessenger defaultMessenger;
        public static IMessenger Default
        {
            get { return defaultMessenger ?? (defaultMessenger = new Messenger()); }
            set { defaultMessenger = value; }
        }

        readonly object sync = new object();
        readonly List<Tuple<Type, object, Delegate>> registrations = new List<Tuple<Type, object, Delegate>>();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (sync)
                registrations.Add(Tuple.Create(typeof(TMessage), recipient, (Delegate)action));
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Action<TMessage>> actions;
            lock (sync)
                actions = registrations.Where(r => r.Item1 == typeof(TMessage)).Select(r => (Action<TMessage>)r.Item3).ToList();
            foreach (var action in actions)
                action(message);
        }

        public void Unregister<TMessage>(object recipient)
        {
            lock (sync)
                registrations.RemoveAll(r => r.Item1 == typeof(TMessage) && ReferenceEquals(r.Item2, recipient));
        }
    }
}
