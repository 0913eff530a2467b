/*
 * Each get and set goes straight to the platform file service and nothing is cached, so a read
 * always reflects the file's current content.
 */
using DraveLio.Common.DependencyServices;
using Xamarin.Forms;

namespace DraveLio.Common.Helpers
{
    /// <summary>
    /// The sign-in tokens, each kept in its own file so they outlive a restart.
    /// </summary>
    public static class Settings
    {
        public static string AccessToken
        {
            get { return Read(nameof(AccessToken)); }
            set { Write(nameof(AccessToken), value); }
        }

        public static string IdToken
        {
            get { return Read(nameof(IdToken)); }
            set { Write(nameof(IdToken), value); }
        }

        static string Read(string name)
        {
            var value = DependencyService.Get<IWorkWithFiles>().ReadFile(name);
            // A missing file (null) and an empty file both read as null, which is how a null
            // written by Write comes back.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static void Write(string name, string value)
        {
            // Null is stored as an empty file, not as a deletion. For example, setting AccessToken
            // = null writes "", and the next read returns null.
            DependencyService.Get<IWorkWithFiles>().SaveFile(value ?? string.Empty, name);
        }
    }
}
