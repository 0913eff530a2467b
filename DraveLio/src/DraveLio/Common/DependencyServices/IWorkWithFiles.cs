namespace DraveLio.Common.DependencyServices
{
    /// <summary>
    /// Text files kept by the platform; ReadFile returns null for a file that does not exist.
    /// </summary>
    public interface IWorkWithFiles
    {
        void SaveFile(string infoToSave, string fileName);

        string ReadFile(string fileName);

        void DeleteFile(string fileName);
    }
}
