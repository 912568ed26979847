namespace UrhoSharpEditor.ViewModel
{
    /// <summary>
    /// Marks the file leaves of the asset tree, on disk or inside a pak archive. Nothing calls
    /// through it, so it declares no members.
    /// </summary>
    public interface IFileViewModel
    {
    }
}
