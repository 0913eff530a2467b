/*
 * Android renderer for CustomWebView that installs a CustomWebClient on the native WebView and
 * passes the fragment data it reports to the Forms element. The client is created and subscribed
 * once, when no previous element exists. Later element changes only update MainView, so data
 * always goes to the current element.
 */
using Android.Graphics;
using Android.Webkit;

using DraveLio.Common.CustomControl;
using Brisaro.Common.Droid;

using Xamarin.Forms.Platform.Android;

using WebView = Android.Webkit.WebView;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace Brisaro.Common.Droid
{
    /// <summary>
    /// Native Implementation of the <see cref="CustomWebView"/>
    /// </summary>
    public class CustomWebViewRenderer : Xamarin.Forms.Platform.Android.WebViewRenderer
    {
        #region Fields
        /// <summary>
        /// Forms View
        /// </summary>
        CustomWebView MainView;

        /// <summary>
        /// Custom Web Client
        /// </summary>
        private CustomWebClient webViewClient;
        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // With no old element, this is the first attach, so the client and its handler are set
            // up once rather than added again on each element swap.
            if (e.OldElement == null)
            {
                webViewClient = new CustomWebClient();
                webViewClient.CustomUrlLoaded += WebViewClient_CustomUrlLoaded;

                this.Control.SetWebViewClient(webViewClient);
            }

            if (e.NewElement != null)
            {
                // The 'as' cast yields null when the new element is a plain Xamarin.Forms.WebView.
                this.MainView = (e.NewElement as CustomWebView);
            }
        }

        private void WebViewClient_CustomUrlLoaded(object sender, CustomWebClientEventArgs e)
        {
            // Null data comes from a matching URL that had no '#' fragment, so it is dropped here
            // and DataReturned is not called.
            if (e.Data != null)
            {
                MainView.DataReturned(e.Data);
            }
        }
        #endregion
    }
}
