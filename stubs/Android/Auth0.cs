// Stand-in for Auth0's Xamarin SDK (Auth0.SDK): signing out clears the browser's cookies of the Auth0 domain.
namespace Auth0.SDK
{
    public class Auth0Client
    {
        readonly string domain;

        public Auth0Client(string domain, string clientId) { this.domain = domain; }

        public void Logout() => Android.Webkit.CookieManager.Instance.RemoveCookies("https://" + domain);
    }
}
