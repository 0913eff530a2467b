/*
 * Watches a WebView for URLs containing "brisaro" and raises CustomUrlLoaded with the part after
 * '#'. It checks both page starts and intercepted resource requests, and both overrides still call
 * the base implementation, so loading continues unchanged.
 */
using Android.Graphics;
using Android.Webkit;
using System;

namespace Brisaro.Common.Droid
{
    class CustomWebClient : WebViewClient
    {
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
                if (url.Contains("brisaro")){
                // For "a#b#c", Split gives three parts and only "b" is passed on; a URL with no
                // '#' passes null.
                var parts = url.Split('#');
                OnCustomUrlLoad(parts.Length > 1 ? parts[1] : null);
            }

            base.OnPageStarted(view, url, favicon);
        }



        public event EventHandler<CustomWebClientEventArgs> CustomUrlLoaded;

        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
        {
            // Only the path is tested here, while OnPageStarted tests the whole URL.
            if (request.Url.Path.Contains("brisaro"))
            {
                var fragment = request.Url.Fragment;
                OnCustomUrlLoad(fragment);
            }
            // Android may call this off the UI thread, so CustomUrlLoaded handlers can run on a
            // background thread.
            return base.ShouldInterceptRequest(view, request);
        }



        private void OnCustomUrlLoad(string data)
        {
            CustomUrlLoaded?.Invoke(this, new CustomWebClientEventArgs(data));
        }
    }

    public class CustomWebClientEventArgs : EventArgs
    {
        public string Data;

        public CustomWebClientEventArgs(string data)
        {
            Data = data;
        }
    }
}
