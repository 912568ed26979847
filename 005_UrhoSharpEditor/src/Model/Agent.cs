/*
 * Hosts the editor's engine application behind a MarshalByRefObject, so code in another AppDomain
 * drives it through a proxy. A caller sets AssetFolder and ExternalWindow, then calls
 * LaunchApplication, which builds the EditorApplication from them. The movement flags and scene
 * methods only forward to that application afterward.
 */
namespace UrhoSharpEditor.Model
{
    using System;
    using Urho;

    public class Agent : MarshalByRefObject, IEditorScene
    {
        /// <summary>
        /// Null until LaunchApplication. The Move properties use it without a null check, while the
        /// scene methods and Exit use null-conditional calls and do nothing, or return null, before
        /// launch.
        /// </summary>
        private EditorApplication _application;
        public string AssetFolder;
        public IntPtr ExternalWindow;

        public bool MoveForward
        {
            get { return _application.MoveForward; }
            set
            {
                _application.MoveForward = value;
            }
        }
        public bool MoveBackwards
        {
            get { return _application.MoveBackwards; }
            set
            {
                _application.MoveBackwards = value;
            }
        }
        public bool MoveLeft
        {
            get { return _application.MoveLeft; }
            set
            {
                _application.MoveLeft = value;
            }
        }
        public bool MoveRight
        {
            get { return _application.MoveRight; }
            set
            {
                _application.MoveRight = value;
            }
        }



        public void ResetScene()
        {
            ((IEditorScene)_application)?.ResetScene();
        }

        public void LoadScene(string sceneName)
        {
            _application?.LoadScene(sceneName);
        }

        public string GetSceneName() => ((IEditorScene)_application)?.GetSceneName();

        public void Exit()
        {
            _application?.Exit();
        }

        public void LaunchApplication()
        {
            var options = new ApplicationOptions(AssetFolder)
            {
                ExternalWindow = ExternalWindow,
                LimitFps = true
            };
            _application = new EditorApplication(options);
            // Together with LimitFps, this caps the engine at 60 frames per second.
            _application.Engine.MaxFps = 60;

            _application.Run();
        }
    }
}
