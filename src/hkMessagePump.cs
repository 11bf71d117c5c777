/*
 * A single static list of receivers that any component can register with and send string-named
 * messages through. A sender gets back one answer, while every receiver still sees the message.
 */
using System;
using System.Collections.Generic;

namespace LanroRen
{
    /// <summary>
    /// Hands each message to every registered receiver in registration order; the first non-null
    /// answer is returned.
    /// </summary>
    public static class hkMessagePump
    {
        private static List<Func<object, string, object, object, object, object>> m_receivers = new List<Func<object, string, object, object, object, object>>();

        public static void Register(Func<object, string, object, object, object, object> receiver)
        {
            m_receivers.Add(receiver);
        }

        public static void Unregister(Func<object, string, object, object, object, object> receiver)
        {
            m_receivers.Remove(receiver);
        }

        public static object Send(object sender, string message, object p1, object p2, object p3)
        {
            object answer = null;
            // Iterates over a copy, so a receiver may register or unregister during a send. A
            // receiver added during a send is not called until the next send.
            foreach (var receiver in m_receivers.ToArray())
            {
                object retVal = receiver(sender, message, p1, p2, p3);
                // Later receivers are still called after an answer is found, and their answers are
                // dropped.
                if (answer == null)
                    answer = retVal;
            }
            return answer;
        }
    }
}
