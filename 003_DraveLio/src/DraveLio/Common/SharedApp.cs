using System.Net;
using DraveLio.Common.Infrastructure;
using Xamarin.Forms;

namespace DraveLio.Common
{
    /// <summary>
    /// The shared Application: the shared styles are its resources, and its navigation page is
    /// what the screens push onto.
    /// </summary>
    public class SharedApp : Application
    {
        public static SharedApp CurrentSharedApp;

        public NavigationPage NavPage { get; set; }

        public SharedApp()
        {
            CurrentSharedApp = this;
            Resources = new Styles().Resources;
        }

        /// <summary>
        /// Opens the Terms ("TERMS") or the Privacy Policy ("PRIVACY") document in a web tab.
        /// </summary>
        public void Terms_Privacy_Clicked(string type)
        {
            var document = type.ToUpper() == "PRIVACY" ? "/content/Privacy.pdf" : "/content/Terms.pdf";
            DependencyService.Get<IWebTab>().LaunchUrl(string.Format(Program.DOCS_VIEWER, WebUtility.UrlEncode(Program.AUTH_URL + document)));
        }
    }
}
