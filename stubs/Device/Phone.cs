// Stand-in for an Android phone running the app: boots it on the stand-in Android (Os), shows its screen as text with a number on each thing a person can touch, and takes a person's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Locations;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Widget;
using Firebase.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using WebView = Android.Webkit.WebView;

namespace StandIn
{
    public class Phone
    {
        readonly Os os;
        readonly Dictionary<int, Action> taps = new Dictionary<int, Action>();
        readonly Dictionary<int, Action<string>> edits = new Dictionary<int, Action<string>>();
        readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        StringBuilder screen;
        bool touchable;

        Phone(Os os) { this.os = os; }

        /// <summary>
        /// Starts the app as Android does; dataDir is the device's storage (the app's files go to dataDir/files).
        /// </summary>
        public static Phone Boot(Assembly app, string dataDir)
        {
            var phone = new Phone(Os.Start(app, dataDir));
            phone.os.Boot();
            phone.os.Settle();
            return phone;
        }

        public string Screen => Look(30000);

        string Look(int settleMs)
        {
            os.Call(Render);
            os.Settle(settleMs);
            return os.Call(Render);
        }

        /// <summary>
        /// Runs one command on the main thread (tap N, type N TEXT, back, open URI, gps LAT LON ACCURACY, push [TEXT]),
        /// lets what it started settle and returns the screen.
        /// </summary>
        public string Do(string command)
        {
            var note = os.Call(() => Run(command.Trim()));
            os.Settle();
            return (note == null ? "" : "! " + note + "\n") + Screen;
        }

        public bool WaitFor(string text, int timeoutMs = 10000)
        {
            for (var until = Environment.TickCount64 + timeoutMs; !Look((int)Math.Max(0, until - Environment.TickCount64)).Contains(text); Thread.Sleep(100))
                if (Environment.TickCount64 > until) return false;
            return true;
        }

        public void Quit() => os.Quit();

        string Run(string command)
        {
            var words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var n = words.Length > 1 && int.TryParse(words[1], out var i) ? i : -1;
            switch (words.FirstOrDefault())
            {
                case "tap" when taps.ContainsKey(n): taps[n](); return null;
                case "type" when edits.ContainsKey(n) && words.Length == 3: edits[n](words[2]); return null;
                case "back": os.Back(); return null;
                case "open" when words.Length > 1: os.View(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(words[1]))); return null;
                case "gps" when command.Split(' ').Length == 4:
                    var fix = command.Split(' ').Skip(1).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    ((LocationManager)os.SystemService(Android.Content.Context.LocationService)).Fix(fix[0], fix[1], (float)fix[2]);
                    return null;
                case "push": FirebaseMessagingService.Deliver(words.Length > 1 ? command.Substring(5) : null); return null;
                default: return "no such command or number: " + command;
            }
        }

        // ---- the screen

        string Render()
        {
            taps.Clear();
            edits.Clear();
            screen = new StringBuilder();
            var alert = os.Top is FormsAppCompatActivity ? os.Alerts.FirstOrDefault() : null;
            touchable = alert == null && os.Prompt == null;
            var label = os.Top?.GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? os.Top?.GetType().Name;
            if (os.Top is WebView tab) { screen.AppendLine("== Browser: " + tab.Url + " =="); Web(tab); }
            else if (os.Top is FormsAppCompatActivity && Application.Current?.MainPage is Page root)
            {
                var page = root.Navigation.ModalStack.LastOrDefault() ?? root;
                while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
                screen.AppendLine($"== {label}: {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : " - " + page.Title)} ==");
                Show(page);
            }
            else screen.AppendLine(os.Top == null ? "== (home screen) ==" : $"== {label} ==");
            touchable = true;
            if (alert != null)
            {
                screen.AppendLine($"-- alert: {alert.Title} --").AppendLine(alert.Message);
                if (alert.Accept != null) Touch(alert.Accept, () => os.Answer(alert, true)).Append(' ');
                Touch(alert.Cancel, () => os.Answer(alert, false));
                screen.AppendLine();
            }
            if (os.Prompt is var (activity, permissions, code))
            {
                screen.AppendLine($"-- Allow {label} {string.Join(", ", permissions.Select(p => p.Split('.').Last()))}? --");
                Touch("Allow", () => os.Answer(true)).Append(' ');
                Touch("Deny", () => os.Answer(false));
                screen.AppendLine();
            }
            lock (os.Log) if (os.Log.Count > 0) screen.AppendLine("-- log --").AppendJoin("\n", os.Log.Skip(os.Log.Count - 5)).AppendLine();
            return screen.ToString();
        }

        StringBuilder Touch(string text, Action tap)
        {
            if (!touchable || tap == null) return screen.Append($"[{text}]");
            taps[taps.Count + edits.Count + 1] = tap;
            return screen.Append($"[{taps.Count + edits.Count} {text}]");
        }

        void Edit(string text, VisualElement element, Action<string> type)
        {
            if (!touchable || !element.IsEnabled) { screen.Append($"[{text}]"); return; }
            // Focus is set, the value typed and focus cleared in one step, unlike a device, where
            // the field keeps focus until it moves elsewhere.
            edits[taps.Count + edits.Count + 1] = value =>
            {
                element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                type(value);
                element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            };
            screen.Append($"[{taps.Count + edits.Count} {text}]");
        }

        static Action Tapped(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
            ? () => { foreach (var g in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(view); } : (Action)null;

        void Show(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            if (element is View view && Registrar.Registered.GetHandlerType(view.GetType()) is Type handler)
            {
                if (!renderers.TryGetValue(view, out var renderer))
                {
                    renderers.Add(view, renderer = (IVisualElementRenderer)Activator.CreateInstance(handler, true));
                    renderer.SetElement(view);
                }
                var control = renderer.GetType().GetProperty("Control").GetValue(renderer);
                if (control is TextView text) { Text(text); return; }
                if (control is WebView web) { Web(web); return; }
            }
            switch (element)
            {
                case Button button:
                    Touch(button.Text + (button.BorderWidth > 0 ? " (bordered)" : ""), button.IsEnabled ? button.SendClicked : (Action)null);
                    screen.AppendLine();
                    break;
                case Entry entry:
                    Edit(string.IsNullOrEmpty(entry.Text) ? $"{entry.Placeholder}: ___" : $"{entry.Placeholder}: {(entry.IsPassword ? "****" : entry.Text)}", entry,
                        value => entry.SetValueFromRenderer(Entry.TextProperty, value));
                    screen.AppendLine();
                    break;
                case DatePicker date:
                    Edit("Date: " + date.Date.ToString(date.Format), date, value => date.SetValueFromRenderer(DatePicker.DateProperty, DateTime.Parse(value, CultureInfo.InvariantCulture).Date));
                    screen.AppendLine();
                    break;
                case TimePicker time:
                    Edit("Time: " + DateTime.Today.Add(time.Time).ToString(time.Format), time, value => time.SetValueFromRenderer(TimePicker.TimeProperty,
                        TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out var t) ? t : DateTime.Parse(value, CultureInfo.InvariantCulture).TimeOfDay));
                    screen.AppendLine();
                    break;
                case Label label when !string.IsNullOrEmpty(label.FormattedText?.ToString() ?? label.Text):
                    if (Tapped(label) is Action tap) Touch(label.FormattedText?.ToString() ?? label.Text, tap);
                    else screen.Append(label.FormattedText?.ToString() ?? label.Text);
                    screen.AppendLine();
                    break;
                case Image image when Tapped(image) is Action tapImage:
                    Touch("image " + (image.Source as FileImageSource)?.File, tapImage);
                    screen.AppendLine();
                    break;
                case ActivityIndicator busy when busy.IsRunning:
                    screen.AppendLine("(busy...)");
                    break;
                case ListView list:
                    var rows = list.TemplatedItems;
                    if (rows.Count == 0) screen.AppendLine("(empty list)");
                    for (var i = 0; i < rows.Count; i++)
                    {
                        var row = i;
                        var cell = rows[row];
                        var before = screen.Length;
                        if (cell is ViewCell viewCell) Show(viewCell.View);
                        else if (cell is TextCell textCell) screen.AppendLine(textCell.Text + " " + textCell.Detail);
                        var content = screen.ToString(before, screen.Length - before).Replace("\n", " | ").Trim(' ', '|');
                        screen.Length = before;
                        Touch("row: " + content, () => list.NotifyRowTapped(row, cell));
                        screen.AppendLine();
                    }
                    break;
                case Xamarin.Forms.WebView web:
                    screen.AppendLine("(web view: " + (web.Source as UrlWebViewSource)?.Url + ")");
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren.ToList()) Show(child);
                    break;
            }
        }

        void Text(TextView text)
        {
            var content = text.Text ?? "";
            var spans = (text.Spannable as SpannableString)?.Spans
                .Where(s => s.What is ClickableSpan && s.End > s.Start && text.MovementMethod is LinkMovementMethod).OrderBy(s => s.Start).ToList();
            var at = 0;
            foreach (var span in spans ?? new List<(Java.Lang.Object What, int Start, int End)>())
            {
                screen.Append(content.Substring(at, span.Start - at));
                Touch(content.Substring(span.Start, span.End - span.Start), () => ((ClickableSpan)span.What).OnClick(text));
                at = span.End;
            }
            screen.AppendLine(content.Substring(at));
        }

        void Web(WebView web)
        {
            foreach (var part in Regex.Split(web.Page, "(\u0001\\d+\u0002)"))
            {
                var link = part.StartsWith('\u0001') ? int.Parse(part.Trim('\u0001', '\u0002')) : -1;
                if (link < 0) screen.Append(part);
                else Touch(web.Links[link].Text, () => web.Follow(link));
            }
            screen.AppendLine();
        }
    }
}
