/*
 * Xamarin.Forms dependency service that saves, reads and deletes text files by name in the app's
 * Personal folder. SaveFile overwrites any existing file. ReadFile returns null for a missing
 * file.
 */
using System.IO;

using Android.Webkit;

using Xamarin.Forms;

[assembly: Dependency(typeof(DraveLio.Common.DependencyServices.WorkWithFiles))]
namespace DraveLio.Common.DependencyServices
{
    public class WorkWithFiles : IWorkWithFiles
    {
        private readonly string DefaultPath;

        public WorkWithFiles()
        {
            // Resolved once per instance, so every call combines fileName with the same base
            // folder.
            DefaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }

        public void SaveFile(string infoToSave, string fileName)
        {
            File.WriteAllText(Path.Combine(DefaultPath, fileName), infoToSave);
        }

        public string ReadFile(string fileName)
        {
            var path = Path.Combine(DefaultPath, fileName);
            if (!File.Exists(path))
            {
                return null;
            }

            return File.ReadAllText(path);
        }

        public void DeleteFile(string fileName)
        {
            var path = Path.Combine(DefaultPath, fileName);
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            // This runs whether or not the file existed, so every DeleteFile call clears all
            // WebView cookies.
            CookieManager.Instance.RemoveAllCookie();
        }
    }
}
