/*
 * Renders NoteLabel text on Android by turning span tags of type terms and privacy into tappable
 * text. The label's markup is matched with a regular expression, and the visible text is rebuilt
 * without the tags in a SpannableStringBuilder while the start and end of each tappable run are
 * recorded. Two clickable spans are then set over those ranges. A tap on either span calls the
 * shared app's Terms_Privacy_Clicked with the tag type, TERMS or PRIVACY.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Android.Text;
using Android.Content;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Java.Lang;
using Android.Widget;
using System.Text.RegularExpressions;
using DraveLio.Common.Resources;
using System;
using brisaro.Common.Droid.dependencyServices;

[assembly: ExportRenderer(typeof(DraveLio.Common.Views.NoteLabel), typeof(brisaro.Common.Droid.CustomRenderers.CustomLabelRenderer))]
namespace brisaro.Common.Droid.CustomRenderers
{
    internal class CustomLabelRenderer : LabelRenderer
    {
        /// <summary>
        /// Matches &lt;span type=word&gt;text&lt;/span&gt;. Through \1 the closing tag must repeat
        /// the opening name. The unquoted type is captured as type, and text holds the inner words,
        /// which may contain no '&lt;'.
        /// </summary>
        private const string regexPattern = @"(?<g><(span)\stype=(?<type>[\w]*?)>(?<text>\b[^<]*?)</\1>)";

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;

            var termsSpan = new TermsClickableText();
            termsSpan.Clicked += TermsClickableSpan_Clicked;

            var privacySpan = new TermsClickableText();
            privacySpan.Clicked += PrivacyClickableSpan_Clicked;

            int termTextStartIndex = 0;
            int termTextEndIndex = 0;

            int privacyTextStartIndex = 0;
            int privacyTextEndIndex = 0;

            int spanindex = 0;


            SpannableStringBuilder ssb = new SpannableStringBuilder();
            // For example, "Read <span type=terms>Terms</span> and <span
            // type=privacy>Privacy</span>." becomes "Read Terms and Privacy.", with terms over
            // 5–10 and privacy over 15–22. With no match the builder stays empty and the label
            // shows no text.
            MatchCollection matches = Regex.Matches(e.NewElement.Text, regexPattern);
            for (var i = 0; i < matches.Count; i++)
            {
                var match = matches[i];
                var type = match.Groups["type"].Value;
                // Type names compare case-insensitively, and a match of any other type adds
                // nothing.
                if (type.ToUpperInvariant() == "TERMS")
                {
                    // The lead-in is all the label text before its first '<', not the text before
                    // this match.
                    var firstString = e.NewElement.Text.Substring(0, e.NewElement.Text.IndexOf('<'));
                    var clickableTextToDisplay = match.Groups["text"].Value;
                    var matchIndex = e.NewElement.Text.IndexOf(match.Value);
                    Log.Debug("CLICKABLE_TEXT_INDEX", $"FirstStringLenght={firstString.Length}\r\nMatchIndex={matchIndex}");
                    var startIndex = matchIndex + match.Value.Length;

                    // If no further span follows, the text between runs to the end.
                    spanindex = e.NewElement.Text.IndexOf("<span ", startIndex);
                    if (spanindex < 0) spanindex = e.NewElement.Text.Length;
                    var stringlength = spanindex - startIndex;
                    Log.Debug("CLICKABLE_TEXT_INDEX", $"sIndex={startIndex}\r\nspanindex={spanindex}\r\nstringlength={stringlength}\r\ntextLength={e.NewElement.Text.Length}");
                    var secondString = e.NewElement.Text.Substring(startIndex, stringlength);

                    ssb.Append(firstString);
                    termTextStartIndex = ssb.Length();
                    termTextEndIndex = termTextStartIndex + clickableTextToDisplay.Length;
                    ssb.Append(clickableTextToDisplay);
                    ssb.Append(secondString);
                }
                else if (type.ToUpperInvariant() == "PRIVACY")
                {
                    var privacyTextToDisplay = match.Groups["text"].Value;
                    privacyTextStartIndex = ssb.Length();
                    privacyTextEndIndex = privacyTextStartIndex + privacyTextToDisplay.Length;
                    ssb.Append(privacyTextToDisplay);
                    // The tail is everything after the last '>' in the label, appended after the
                    // privacy text.
                    var lastString = e.NewElement.Text.Substring(e.NewElement.Text.LastIndexOf('>'));
                    ssb.Append(lastString.Trim('>'));
                }
            }

            var factory = SpannableFactory.Instance;
            var span = factory.NewSpannable(ssb.ToString());
            // Both spans are always set, so a type that is absent leaves its span on the empty
            // range 0–0.
            span.SetSpan(termsSpan, termTextStartIndex, termTextEndIndex, SpanTypes.InclusiveExclusive);
            span.SetSpan(privacySpan, privacyTextStartIndex, privacyTextEndIndex, SpanTypes.InclusiveExclusive);

            Control.SetSpannableFactory(factory);
            Control.SetText(span, TextView.BufferType.Spannable);
            // LinkMovementMethod is what lets the TextView deliver taps to the clickable spans.
            Control.MovementMethod = LinkMovementMethod.Instance;
            Control.SetTextSize(Android.Util.ComplexUnitType.Dip, 24f);
        }

        private void PrivacyClickableSpan_Clicked(object sender, System.EventArgs e)
        {
            DraveLio.Common.SharedApp.CurrentSharedApp.Terms_Privacy_Clicked("PRIVACY");
        }

        void TermsClickableSpan_Clicked(object sender, System.EventArgs e)
        {
            DraveLio.Common.SharedApp.CurrentSharedApp.Terms_Privacy_Clicked("TERMS");
        }

        private void Control_Click(object sender, System.EventArgs e)
        {


        }
    }
}
