// Stand-in of the external player program that the editor's toolbar starts with -data= -scene= -lib= (the real player
// is not part of this code base). It loads the script library, starts its game class (the first non-abstract
// Urho.Application, as the generated projects pick it) with the data folder on the headless engine stand-in, shows the
// named scene, if any, in the game's first viewport, and runs frames until the game exits or its console is closed
// (a line or the end of standard input). Then it prints what the game showed.
namespace UrhoSharpPlayer
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using Mono.Options;
    using Urho;

    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null;
            string sceneName = null;
            string library = null;
            new OptionSet
            {
                { "data=", "the project's data folder", value => data = value },
                { "scene=", "scene file to show, relative to the data folder", value => sceneName = value },
                { "lib=", "the compiled script library", value => library = value },
            }.Parse(args);

            if (string.IsNullOrEmpty(library) || !File.Exists(library))
            {
                Console.Error.WriteLine("UrhoSharpPlayer: no script library (-lib=) found: " + library);
                return 1;
            }

            var gameType = Assembly.LoadFrom(library).GetTypes()
                .FirstOrDefault(type => type.IsSubclassOf(typeof(Application)) && !type.IsAbstract);
            if (gameType == null)
            {
                Console.Error.WriteLine("UrhoSharpPlayer: " + library + " has no game class deriving from Urho.Application");
                return 2;
            }

            var game = (Application)Activator.CreateInstance(gameType, new ApplicationOptions(data) { LimitFps = true });
            var frames = 0;
            game.Update += update =>
            {
                if (frames++ == 0 && !string.IsNullOrEmpty(sceneName))
                {
                    ShowScene(game, sceneName);
                }
            };
            Console.WriteLine("UrhoSharpPlayer: running " + gameType.FullName + " from " + library + "; press Enter to stop");
            new Thread(() =>
            {
                Console.In.ReadLine();
                game.Exit();
            }) { IsBackground = true }.Start();

            game.Run();

            Console.WriteLine("UrhoSharpPlayer: stopped after " + frames + " frames");
            var viewport = game.Renderer.GetViewport(0);
            if (viewport?.Scene != null)
            {
                Console.WriteLine("UrhoSharpPlayer: showing scene " + viewport.Scene.Name + " with nodes " + string.Join(", ", viewport.Scene.Children.Select(node => node.Name)));
            }
            return 0;
        }

        /// <summary>
        /// Puts the scene in the game's first viewport, seen through the game's camera (or one at the origin).
        /// </summary>
        private static void ShowScene(Application game, string sceneName)
        {
            var scene = new Scene();
            if (!scene.LoadXmlFromCache(game.ResourceCache, sceneName))
            {
                Console.Error.WriteLine("UrhoSharpPlayer: scene " + sceneName + " not found");
                return;
            }
            var camera = game.Renderer.GetViewport(0)?.Camera ?? new Node().CreateComponent<Camera>();
            game.Renderer.SetViewport(0, new Viewport(game.Context, scene, camera, null));
        }
    }
}
