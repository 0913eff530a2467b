using System;

namespace DraveLio_Customer
{
    /// <summary>
    /// Carries the card token the checkout page returned.
    /// </summary>
    public class StripeEventArgs : EventArgs
    {
        public StripeEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }
}
