/*
 * Runs the engine in a separate AppDomain that can be torn down and replaced. LaunchBox unloads
 * any previous domain and creates a fresh one. It builds an Agent inside that domain, hands it the
 * window handle and the project's data folder, and launches it. Movement flags and scene calls
 * pass through the Agent proxy, and Dispose unloads the domain.
 */
namespace UrhoSharpEditor.Model
{
    using System;
    using System.Reflection;
    using System.Threading;
    

    public class ApplicationIsolationBox: IDisposable, IEditorScene
    {
        private readonly ProjectDocument _project;
        private Agent _agent;
        private AppDomain _domain;

        /// <summary>
        /// An initial count of 1 makes LaunchBox calls run one at a time; a second caller waits
        /// until the first releases in the finally block.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);
        private object _gate = new object();

        public ApplicationIsolationBox(ProjectDocument project)
        {
            _project = project;
        }

        public void Dispose()
        {
            Unload();
        }


        /// <summary>
        /// The setters ignore writes before a box is launched, but the getters and the scene
        /// methods dereference _agent directly, so they need LaunchBox to have run.
        /// </summary>
        public bool MoveForward
        {
            get { return _agent.MoveForward; }
            set
            {
                if (_agent != null)
                {
                    _agent.MoveForward = value;
                }
            }
        }
        public bool MoveBackwards
        {
            get { return _agent.MoveBackwards; }
            set
            {
                if (_agent != null)
                {
                    _agent.MoveBackwards = value;
                }
            }
        }
        public bool MoveLeft
        {
            get { return _agent.MoveLeft; }
            set
            {
                if (_agent != null)
                {
                    _agent.MoveLeft = value;
                }
            }
        }
        public bool MoveRight
        {
            get { return _agent.MoveRight; }
            set
            {
                if (_agent != null)
                {
                    _agent.MoveRight = value;
                }
            }
        }


        public void ResetScene()
        {
            _agent.ResetScene();
        }
        public void LoadScene(string sceneName)
        {
            _agent.LoadScene(sceneName);
        }
        public string GetSceneName() => _agent.GetSceneName();
        public void Exit()
        {
            _agent?.Exit();
        }

        public void LaunchBox(string binaryFileName, IntPtr windowHandle)
        {
            semaphoreSlim.Wait();
            try
            {
                Thread.Sleep(100);

                // Each launch creates another domain in place of the previous one, which is unloaded.
                Unload();
                _domain = AppDomain.CreateDomain("temp");
                // The Agent is created in the new domain from the editor's own assembly, loaded there
                // by name, and only its proxy comes back here.
                _agent = (Agent)_domain.CreateInstanceAndUnwrap(GetType().Assembly.FullName, typeof(Agent).FullName);


                // These public fields are written through the proxy into the Agent in the other
                // domain, and must be set before LaunchApplication reads them.
                _agent.ExternalWindow = windowHandle;
                _agent.AssetFolder = _project.DataFolder;

                _agent.LaunchApplication();
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Does nothing when no domain exists. The agent is told to Exit before its domain is
        /// unloaded, and both fields are cleared so later calls see an unlaunched box.
        /// </summary>
        private void Unload()
        {
            if (_domain != null)
            {
                _agent?.Exit();
                AppDomain.Unload(_domain);
                _domain = null;
                _agent = null;
            }
        }
    }
}
