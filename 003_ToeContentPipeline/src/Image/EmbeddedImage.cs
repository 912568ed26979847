namespace Toe.ContentPipeline.Image
{
    /// <summary>
    /// An image carried inside the scene as file bytes, with the path it is stored under.
    /// </summary>
    public class EmbeddedImage : SceneItem, IImage
    {
        public byte[] Data { get; set; }

        public string RelativePath { get; set; }

        public string GetFilePath() => RelativePath;

        public byte[] GetRawData() => Data;
    }
}
