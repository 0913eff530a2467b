namespace Brisaro.DataContracts.Stripe
{
    /// <summary>
    /// What Stripe Connect returns to the provider app, passed on to the payments API.
    /// </summary>
    public class StripeConnectReturn
    {
        public string AccessToken { get; set; }
    }
}
