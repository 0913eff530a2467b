using System;
using Android.Text.Style;
using Android.Views;

namespace brisaro.Common.Droid.dependencyServices
{
    /// <summary>
    /// A clickable span of text that reports a tap through Clicked.
    /// </summary>
    public class TermsClickableText : ClickableSpan
    {
        public event EventHandler Clicked;

        public override void OnClick(View widget)
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
