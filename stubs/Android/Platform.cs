// Stand-in for Xamarin.Forms.Platform.Android: the Forms activity (LoadApplication, the app's lifecycle, pages' Appearing and Disappearing, back) and the renderer bases the app's renderers extend.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool started, resumed;
        List<Page> shown = new List<Page>();

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Xamarin.Forms.Application.Current = application;
            Os.Current.Idle += ShowPages;
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (!started) application?.SendStart();
            started = true;
        }

        protected internal override void OnRestart()
        {
            base.OnRestart();
            application?.SendResume();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            resumed = true;
            ShowPages();
        }

        protected internal override void OnPause()
        {
            base.OnPause();
            resumed = false;
            ShowPages();
        }

        protected internal override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            var navigation = application?.MainPage?.Navigation;
            // When back is not handled, this stub does nothing more, unlike Forms' activity, which
            // passes it on to Android's own back handling so the activity closes.
            if (navigation?.ModalStack.Count > 0) { if (!navigation.ModalStack.Last().SendBackButtonPressed()) navigation.PopModalAsync(); }
            else application?.MainPage?.SendBackButtonPressed();
        }

        /// <summary>
        /// The shown pages (top modal or main page, down through each container's current page) appear; the ones
        /// no longer shown, or all while the activity is paused, disappear (Forms' SendAppearingEventOnResume and
        /// SendDisappearingEventOnPause are on by default).
        /// </summary>
        void ShowPages()
        {
            var now = new List<Page>();
            var root = application?.MainPage;
            for (var page = resumed ? root?.Navigation.ModalStack.LastOrDefault() ?? root : null; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                now.Add(page);
            foreach (var page in Enumerable.Reverse(shown).Except(now).ToList()) page.SendDisappearing();
            foreach (var page in now.Except(shown).ToList())
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            shown = now;
        }
    }

    public class ElementChangedEventArgs<TElement> : System.EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) => Control = control;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new global::Android.Widget.TextView(Context));
            // Text is copied only when an element is set, so later changes to the Label's Text
            // never reach Control here; Forms' LabelRenderer follows the Label's property changes.
            if (e.NewElement != null) Control.Text = e.NewElement.Text;
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null) SetNativeControl(new global::Android.Webkit.WebView(Context));
            // Only a UrlWebViewSource is loaded, and only when the element is set, unlike Forms'
            // renderer, which also loads HTML sources and reloads when Source changes.
            if (e.NewElement?.Source is UrlWebViewSource source) Control.LoadUrl(source.Url);
        }
    }
}
