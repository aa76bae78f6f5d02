/*
 * Publishes a pair of values to the delegates registered through Subscribe. Each listener is kept
 * both in a list, which refuses duplicates, and in a private event that Publish invokes.
 * Unsubscribe and Dispose remove from both so the two stay in step. Publishing with no listeners
 * does nothing.
 */
using System;
using System.Collections.Generic;

namespace MIRIVO.Cross.CommonLib
{
    /// <summary>
    /// used to publish data to subscribers: need 2 parameters
    /// </summary>
    /// <typeparam name="T1">the type of data 1</typeparam>
    /// <typeparam name="T2">the type of data 2</typeparam>
    public class AdvObserver<T1, T2> : IDisposable
    {
        private event Subscriber _handlers;
        public delegate void Subscriber(T1 d1, T2 d2);

        private List<Subscriber> _subscriberList = new List<Subscriber>();

        public void Subscribe(Subscriber listener)
        {
            // Delegate equality compares target and method, so the same method on the same object
            // is added only once.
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

        public void Publish(T1 data1, T2 data2)
        {
            _handlers?.Invoke(data1, data2);
        }

        public void Dispose()
        {
            foreach(var item in _subscriberList)
            {
                _handlers -= item;
            }
            _subscriberList.Clear();
        }
    }
}
