// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Text and Android.Webkit: the native views the app's renderers fill, and the device's web engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using StandIn;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View() : this(Xamarin.Forms.Forms.Context) { }
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public enum BufferType { Normal, Spannable }

        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public ISpannable Spannable { get; private set; }
        public IMovementMethod MovementMethod { get; set; }
        public float TextSize { get; private set; }

        /// <summary>
        /// The factory is ignored in this stub, unlike Android, where SetText builds the text
        /// through the factory set here.
        /// </summary>
        public void SetSpannableFactory(SpannableFactory factory) { }

        public void SetText(ISpannable text, BufferType type)
        {
            Spannable = text;
            Text = text.ToString();
        }

        /// <summary>
        /// The unit is ignored and TextSize keeps the number as given, unlike Android, where
        /// TextSize reports pixels converted by the unit.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
    }
}

namespace Android.Text
{
    public enum SpanTypes { InclusiveExclusive = 17 }

    public interface ISpannable
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        readonly string text;
        internal readonly List<(Java.Lang.Object What, int Start, int End)> Spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string source) { text = source; }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            Spans.RemoveAll(s => s.What == what);
            Spans.Add((what, start, end));
        }

        public override string ToString() => text;
    }

    public class SpannableFactory : Java.Lang.Object
    {
        public static SpannableFactory Instance { get; } = new SpannableFactory();
        public ISpannable NewSpannable(string source) => new SpannableString(source);
    }

    public class SpannableStringBuilder : Java.Lang.Object
    {
        readonly StringBuilder text = new StringBuilder();

        public SpannableStringBuilder Append(string s) { text.Append(s); return this; }
        public int Length() => text.Length;
        public override string ToString() => text.ToString();
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Text.Style
{
    public abstract class ClickableSpan : Java.Lang.Object
    {
        public abstract void OnClick(Android.Views.View widget);
    }
}

namespace Android.Webkit
{
    public class CookieManager : Java.Lang.Object
    {
        internal CookieContainer Jar = new CookieContainer();

        public static CookieManager Instance => Os.Current.Cookies;

        public void RemoveAllCookie() => Jar = new CookieContainer();

        internal void RemoveCookies(string url)
        {
            foreach (Cookie cookie in Jar.GetCookies(new Uri(url))) cookie.Expired = true;
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool AllowContentAccess { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebResourceResponse : Java.Lang.Object { }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
    }

    /// <summary>
    /// Loads pages over the device's network, following redirects; a browser tab (Tab) hands other schemes to
    /// Android as ACTION_VIEW intents. Page holds the text, with each link as \u0001index\u0002.
    /// </summary>
    public class WebView : Android.Views.View
    {
        WebViewClient client = new WebViewClient();
        internal bool Tab;
        internal string Page = "";
        internal readonly List<(string Text, string Href)> Links = new List<(string, string)>();

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;
        public void LoadUrl(string url) => Os.Current.Post(() => Go(url, 10));
        public void LoadData(string data, string mimeType, string encoding) => Show(mimeType, encoding == "base64" ? Convert.FromBase64String(data ?? "") : Encoding.UTF8.GetBytes(data ?? ""));

        internal void Follow(int link) => LoadUrl(new Uri(new Uri(Url), Links[link].Href).AbsoluteUri);

        void Go(string url, int redirects)
        {
            Url = url;
            client.OnPageStarted(this, url, null);
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                if (Tab) Os.Current.View(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                else Show("text/plain", Encoding.UTF8.GetBytes("net::ERR_UNKNOWN_URL_SCHEME " + url));
                return;
            }
            // The response from ShouldInterceptRequest is ignored and the page is fetched anyway,
            // unlike Android, which shows a non-null response instead of loading the URL.
            client.ShouldInterceptRequest(this, new Request(url));
            Page = "Loading...";
            Os.Current.Fetch(url, (location, type, body) =>
            {
                if (location != null && redirects > 0) Go(location.Contains("://") ? location : new Uri(new Uri(url), location).AbsoluteUri, redirects - 1);
                else Show(type, body);
            });
        }

        void Show(string type, byte[] body)
        {
            Links.Clear();
            if (type != "text/html") { Page = type == "text/plain" ? Encoding.UTF8.GetString(body) : $"({type}, {body.Length} bytes)"; return; }
            string Text(string html) => WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", "")).Trim();
            // Scripts and styles are cut out and never run, whatever Settings.JavaScriptEnabled
            // says, unlike Android's WebView, which runs scripts when that setting is on.
            var page = Regex.Replace(Encoding.UTF8.GetString(body), @"<(script|style)[\s\S]*?</\1>", "");
            page = Regex.Replace(page, @"<a\s[^>]*href=""([^""]*)""[^>]*>([\s\S]*?)</a>", m =>
            {
                Links.Add((Text(m.Groups[2].Value), WebUtility.HtmlDecode(m.Groups[1].Value)));
                return "\u0001" + (Links.Count - 1) + "\u0002";
            });
            page = Regex.Replace(page, @"<(br|/p|/div|/h\d|/li|/tr|/title)[^>]*>", "\n");
            Page = string.Join("\n", Text(page).Split('\n').Select(l => l.Trim()).Where(l => l != ""));
        }

        class Request : IWebResourceRequest
        {
            public Request(string url) { Url = Android.Net.Uri.Parse(url); }
            public Android.Net.Uri Url { get; }
        }
    }
}
