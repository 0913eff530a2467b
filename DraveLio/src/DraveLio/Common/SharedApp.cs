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
            DependencyService.Get<IWebTab>().LaunchUrl(Program.DocumentUrl(type.ToUpper() == "PRIVACY" ? "Privacy.pdf" : "Terms.pdf"));
        }
    }
}
