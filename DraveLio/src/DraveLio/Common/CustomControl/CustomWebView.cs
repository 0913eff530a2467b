using Brisaro.Common.IdentityHelpers;
using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    /// <summary>
    /// A web view on the sign-in page; its renderer hands back the data of the app's redirect.
    /// </summary>
    public class CustomWebView : WebView
    {
        public CustomWebView(string url)
        {
            Source = url;
        }

        public void DataReturned(string data)
        {
            AuthenticationModel.Model.HandleAuthCallback(data);
        }
    }
}
