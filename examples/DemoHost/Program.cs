// The demo's start. There is no Android here, so this program plays the Android host for DemoActivity and no
// more: it runs the activity's lifecycle, hands it accelerometer readings, the back key and taps on the
// screen's buttons, steps the engine's frames, and after each command prints what the screen shows and the
// engine state the app set. Commands, one a line on standard input:
//   tap <label>              tap the button with that label (case, spaces and line breaks do not matter)
//   tilt <x> <y> <z>         an accelerometer reading in m/s² (lying flat: tilt 0 0 9.81)
//   rotate <0-3>             turn the display (Surface.Rotation 0, 90, 180, 270 degrees)
//   back                     the back key; a second one 100-800 ms later quits (put "wait 300" between)
//   touch <x> <y>            a touch on the screen; drag <x> <y> moves it
//   wait <ms>                let the time pass, the engine running 50 frames a second
//   frames <n>               step n frames
//   text                     print the open window's whole text
//   quit                     leave the app (the activity pauses and ends the process); so does the end of input
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Hardware;
using Android.Views;
using MetalStreamDemo;
using MetalStreamDemo.Droid;
using Urho;
using Urho.Gui;

namespace DemoHost
{
    public static class Program
    {
        const float FRAME = 0.02f;
        static DemoActivity sActivity;
        static FluidSimulationDemo sApp;
        static int sIntentsShown;
        static readonly CppInterface sEngine = new CppInterface();

        public static void Main()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var system = new Instrumentation();
            sActivity = new DemoActivity();
            system.CallActivityOnCreate(sActivity, null);
            system.CallActivityOnResume(sActivity);
            sActivity.OnWindowFocusChanged(true);
            sApp = (FluidSimulationDemo)Urho.Application.Current;
            frames(1);
            print();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                run(line.Trim().Split(' ', 2)[0], line.Trim().Split(' ', 2).Skip(1).FirstOrDefault() ?? "");
                frames(1);
                print();
            }
            system.CallActivityOnPause(sActivity);
            system.CallActivityOnDestroy(sActivity);
        }

        static void run(string command, string args)
        {
            float[] numbers = args.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => float.TryParse(a, out float n) ? n : 0f).ToArray();
            switch (command)
            {
                case "tap": tap(args); break;
                case "tilt": sensors().RaiseSensorChanged(SensorType.Accelerometer, numbers.Concat(new float[3]).Take(3).ToArray()); break;
                case "rotate": sActivity.WindowManager.DefaultDisplay.Rotation = (SurfaceOrientation)((int)numbers.FirstOrDefault() & 3); break;
                case "back":
                    sActivity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
                    sActivity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back));
                    break;
                case "touch": sApp.Input.RaiseTouchBegin(0, (int)numbers.ElementAtOrDefault(0), (int)numbers.ElementAtOrDefault(1)); break;
                case "drag": sApp.Input.RaiseTouchMove(0, (int)numbers.ElementAtOrDefault(0), (int)numbers.ElementAtOrDefault(1)); break;
                case "wait":
                    for (var until = DateTime.Now.AddMilliseconds(numbers.FirstOrDefault()); DateTime.Now < until; Thread.Sleep((int)(FRAME * 1000)))
                        sApp.RunFrame(FRAME);
                    break;
                case "frames": frames((int)numbers.FirstOrDefault()); break;
                case "text":
                    foreach (Window window in windows())
                        Console.WriteLine(string.Join("\n", tree(window).OfType<Text>().Where(t => !(t.Parent is Button)).Select(t => t.Value)));
                    break;
                case "quit": new Instrumentation().CallActivityOnPause(sActivity); break;
                default: Console.WriteLine("commands: tap <label>, tilt <x> <y> <z>, rotate <0-3>, back, touch <x> <y>, drag <x> <y>, wait <ms>, frames <n>, text, quit"); break;
            }
        }

        static SensorManager sensors()
        {
            return (SensorManager)sActivity.GetSystemService(Android.Content.Context.SensorService);
        }

        static void frames(int count)
        {
            for (int i = 0; i < count; i++)
                sApp.RunFrame(FRAME);
        }

        static void tap(string label)
        {
            List<Button> buttons = tree(sApp.UI.Root).OfType<Button>().ToList();
            List<Button> found = buttons.Where(b => string.Equals(labelOf(b), clean(label), StringComparison.OrdinalIgnoreCase)).ToList();
            if (found.Count == 0)
                found = buttons.Where(b => labelOf(b).IndexOf(clean(label), StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            if (found.Count != 1)
                Console.WriteLine(found.Count == 0 ? "no button \"" + label + "\"" : "which one: " + string.Join(", ", found.Select(labelOf)));
            else if (!found[0].Enabled)
                Console.WriteLine("\"" + labelOf(found[0]) + "\" is disabled");
            else
                found[0].Press();
        }

        static IEnumerable<UIElement> tree(UIElement element)
        {
            return new[] { element }.Concat(element.Children.SelectMany(tree));
        }

        static IEnumerable<Window> windows()
        {
            return sApp.UI.Root.Children.OfType<Window>();
        }

        static string clean(string text)
        {
            return Regex.Replace(text ?? "", @"\s+", " ").Trim();
        }

        static string labelOf(Button button)
        {
            return clean(string.Join(" ", button.Children.OfType<Text>().Select(t => t.Value)));
        }

        static string buttonsIn(IEnumerable<UIElement> elements)
        {
            return string.Join(" ", elements.OfType<Button>().Select(b => b.Enabled ? "[" + labelOf(b) + "]" : "(" + labelOf(b) + ")"));
        }

        static string vector(float x, float y, float z)
        {
            // Rounded first, and + 0 turns a negative zero into zero.
            return "(" + string.Join(", ", new[] { x, y, z }.Select(v => Math.Round(v, 2) + 0.0)) + ")";
        }

        static void print()
        {
            List<UIElement> screen = sApp.UI.Root.Children.Where(e => !(e is Window)).SelectMany(tree).ToList();
            Console.WriteLine("screen:  " + buttonsIn(screen));
            string texts = string.Join(" ", screen.OfType<Text>().Where(t => !(t.Parent is Button)).Select(t => "\"" + clean(t.Value) + "\""));
            if (texts.Length > 0)
                Console.WriteLine("texts:   " + texts);
            foreach (Window window in windows())
            {
                List<string> lines = tree(window).OfType<Text>().Where(t => !(t.Parent is Button)).SelectMany(t => t.Value.Split('\n')).ToList();
                string shown = lines.Count > 3 ? clean(lines.First(l => l.Trim().Length > 0)) + " ... (" + lines.Count + " lines; \"text\" prints them)" : clean(string.Join(" ", lines));
                string buttons = buttonsIn(tree(window));
                Console.WriteLine((buttons.Length > 0 ? "window:  \"" : "toast:   \"") + shown + "\" " + buttons);
            }
            foreach (var intent in sActivity.StartedActivities.Skip(sIntentsShown))
                Console.WriteLine("started: " + intent.Action + " " + intent.Data);
            sIntentsShown = sActivity.StartedActivities.Count;

            Scene scene = sApp.Renderer.GetViewport(0).Scene;
            Vector3 camera = sApp.Renderer.GetViewport(0).Camera.Node.Position;
            Color background = scene.GetChild("Zone").GetComponent<Zone>().FogColor;
            Vector3 arrow = scene.GetChild("GravityArrow").Rotation * -Vector3.UnitY;
            Console.WriteLine("engine:  tilt gravity " + vector(sApp.GX, sApp.GY, sApp.GZ) + ", arrow points " + vector(arrow.X, arrow.Y, arrow.Z) + ", camera at " + vector(camera.X, camera.Y, camera.Z)
                + (sApp.isCameraSwayOn ? " swaying" : " still") + ", background " + vector(background.R, background.G, background.B));
            var look = scene.GetChild("Fluid").GetComponent<CustomGeometry>().Material.ShaderParameters;
            Console.WriteLine("fluid:   " + string.Join(", ", look.Select(p => p.Key + " " + p.Value)) + ", algorithm " + sEngine.getEngineParameter(EngineParam.Algorithm)
                + ", " + fluidBox(scene.GetChild("Fluid").GetComponent<CustomGeometry>()));
            Console.WriteLine("objects: " + string.Join(", ", Enumerable.Range(0, sEngine.getObjectsCount()).Select(i => sEngine.getObjectType(i) + " "
                + vector(sEngine.getObjectMin(i, 0), sEngine.getObjectMin(i, 1), sEngine.getObjectMin(i, 2)) + "-"
                + vector(sEngine.getObjectMax(i, 0), sEngine.getObjectMax(i, 1), sEngine.getObjectMax(i, 2)))));
        }

        /// <summary>
        /// The fluid's extent in the box (0..1 on each axis), from the fluid mesh the app built.
        /// </summary>
        static string fluidBox(CustomGeometry fluid)
        {
            IReadOnlyList<Vector3> v = fluid.NumGeometries > 0 ? fluid.GetVertices(0) : new Vector3[0];
            if (v.Count == 0)
                return "no fluid";
            return "fluid " + vector(v.Min(p => p.X), v.Min(p => p.Y), v.Min(p => p.Z)) + "-" + vector(v.Max(p => p.X), v.Max(p => p.Y), v.Max(p => p.Z));
        }
    }
}
