namespace UrhoSharpEditor.ViewFactory
{
    /// <summary>
    /// What a document context shows. File, the default, leaves the choice to the file's extension.
    /// </summary>
    public enum DocumentType
    {
        File,
        ProjectOverview,
        Assets
    }
}
