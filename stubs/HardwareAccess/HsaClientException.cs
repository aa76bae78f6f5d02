// Stand-in for Hp.Bridge.Client.Exceptions.HsaClientException, the hardware-access client's error.
using System;

namespace Hp.Bridge.Client.Exceptions
{
    public class HsaClientException : Exception
    {
        public HsaClientException(string message) : base(message)
        {
        }
    }
}
