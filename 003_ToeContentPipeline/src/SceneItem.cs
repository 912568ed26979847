namespace Toe.ContentPipeline
{
    /// <summary>
    /// Base of the scene's items; Name and Id start null.
    /// </summary>
    public class SceneItem : ISceneItem
    {
        public string Name { get; set; }

        public string Id { get; set; }
    }
}
