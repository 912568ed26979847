namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Opens the project window of a folder; the start screen and the recent-project entries ask
    /// for windows through it.
    /// </summary>
    public interface IMainWindowFactory
    {
        void CreateMainWindow(string folder);
    }
}
