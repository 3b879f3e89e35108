/*
 * The messenger delivers messages in process. Register stores a recipient with its action, and
 * Send synchronously calls each stored action that is an Action<T> for the message type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyterix.Wpf.Mvvm.MessengerService
{
    public interface IMessenger
    {
        void Register<T>(object recipient, Action<T> action);

        void Send<T>(T message);
    }

    /// <summary>
    /// Hands each message to every action registered for its type, on the sender's thread.
    /// </summary>
    public class Messenger : IMessenger
    {
        private readonly List<KeyValuePair<object, Delegate>> registrations = new List<KeyValuePair<object, Delegate>>();

        public void Register<T>(object recipient, Action<T> action)
        {
            lock (registrations)
                registrations.Add(new KeyValuePair<object, Delegate>(recipient, action));
        }

        public void Send<T>(T message)
        {
            List<Action<T>> actions;
            // Actions are copied under the lock and called outside it. An action may therefore
            // register new ones without deadlocking, and those take part only from the next Send.
            lock (registrations)
                actions = registrations.Select(x => x.Value).OfType<Action<T>>().ToList();

            foreach (var action in actions)
                action(message);
        }
    }
}
