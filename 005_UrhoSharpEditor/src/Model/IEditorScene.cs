namespace UrhoSharpEditor.Model
{
    /// <summary>
    /// The scene operations the editor forwards to the engine preview: camera movement flags, a
    /// fresh scene, loading a scene file and the name of the loaded one.
    /// </summary>
    public interface IEditorScene
    {
        bool MoveForward { get; set; }
        bool MoveBackwards { get; set; }
        bool MoveLeft { get; set; }
        bool MoveRight { get; set; }

        void ResetScene();
        void LoadScene(string sceneName);
        string GetSceneName();
        void Exit();
    }
}
