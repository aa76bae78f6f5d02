/*
 * Publishes one value to the delegates registered through Subscribe. A list refuses duplicate
 * registrations, and a private event carries the calls that Publish makes. Unsubscribe and Dispose
 * clear entries from both together. With no listeners, Publish does nothing.
 */
using System;
using System.Collections.Generic;

namespace MIRIVO.Cross.CommonLib
{

    /// <summary>
    /// used to publish data to subscribers
    /// </summary>
    /// <typeparam name="T">the type of data</typeparam>
    public class BaseObserver<T> : IDisposable
    {
        private event Subscriber _handlers;
        public delegate void Subscriber(T sender);

        private List<Subscriber> _subscriberList = new List<Subscriber>();

        public void Subscribe(Subscriber listener)
        {
            // A listener already in the list is ignored, so it is called once per Publish however
            // often it subscribes.
            if (!_subscriberList.Contains(listener))
            {
                _subscriberList.Add(listener);
                _handlers += listener;
            }
        }

        public void Unsubscribe(Subscriber listener)
        {
            if (_subscriberList.Contains(listener))
            {
                _subscriberList.Remove(listener);
                _handlers -= listener;
            }
        }

        public void Publish(T message)
        {
            _handlers?.Invoke(message);
        }

        public void Dispose()
        {
            foreach (var item in _subscriberList)
            {
                _handlers -= item;
            }
            _subscriberList.Clear();
        }
    }

}
