/*
 * Drives the fluid demo's engine side as a host would: each test gets a freshly launched app, a
 * data factory on its own temporary folder and a shop hook that counts visits. Tests find buttons
 * by their normalised text, press them, step frames with a fixed time step and then read the UI
 * tree, the camera or the native engine through CppInterface. Fluid state comes from FluidBox,
 * which reduces the native vertex buffer to a bounding box. Dispose exits the app and destroys the
 * native manager, so the next test in the shared collection starts clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MetalStreamDemo;
using MetalStreamDemo.Data;
using Urho;
using Urho.Gui;
using Xunit;

namespace GamesGraphicsMedia.Tests.MetalStreamDemo
{
    /// <summary>
    /// The demo's engine side as the host drives it: the app starts on the engine stand-in, gets its data
    /// factory, and the tests tap buttons by label, step frames and read the native engine's state.
    /// </summary>
    [Collection(NativeEngineCollection.Name)]
    public class DemoTests : IDisposable
    {
        /// <summary>
        /// The main menu's labels in English. Tests compare them after sorting, so their order here
        /// does not matter.
        /// </summary>
        static readonly string[] MainMenu = { "Full version of the app", "Przełącz na język polski", "Credits",
            "Fluid kinds and spatial layouts", "Turn camera movement off", "Next environment", ">>>", "?" };

        /// <summary>
        /// Stands in for the store hook: go only counts calls, so tests can tell whether the shop
        /// was reached.
        /// </summary>
        sealed class Shop : GoToShop
        {
            public int Visits;
            public override void go() => Visits++;
        }

        readonly FluidSimulationDemo app = new FluidSimulationDemo(new ApplicationOptions(assetsFolder: ""));
        readonly Shop shop = new Shop();
        readonly CppInterface cpp = new CppInterface();
        /// <summary>
        /// Each test instance gets a new GUID folder under the temp path, so saved data never
        /// carries over between tests.
        /// </summary>
        readonly DataFactory factory = new global::MetalStreamDemo.Droid.Data.DataFactoryDroid(new Android.Content.Context {
            DataDir = new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MetalStreamDemoTests", Guid.NewGuid().ToString())) });

        /// <summary>
        /// The app is launched before its data factory and shop hook are set. One frame is then
        /// stepped, so every test begins after a first update.
        /// </summary>
        public DemoTests()
        {
            app.Launch();
            app.dataFactory = factory;
            app.GO_TO_SHOP = shop;
            Frames(1);
        }

        /// <summary>
        /// Exit comes first, then destroyMainManager releases the process-wide native engine for
        /// the next test.
        /// </summary>
        public void Dispose()
        {
            app.Exit();
            app.destroyMainManager();
        }

        /// <summary>
        /// Each call to RunFrame advances by timeStep seconds. For example, Frames(10, 0.15f)
        /// covers 1.5 s of app time.
        /// </summary>
        void Frames(int count, float timeStep = 0.02f)
        {
            for (int i = 0; i < count; i++)
                app.RunFrame(timeStep);
        }

        /// <summary>
        /// Pre-order walk: an element comes before all of its descendants.
        /// </summary>
        static IEnumerable<UIElement> Tree(UIElement element) => new[] { element }.Concat(element.Children.SelectMany(Tree));

        /// <summary>
        /// Uses only the first Text child. Runs of whitespace collapse to one space and the ends
        /// are trimmed, so "Touch\n  here" reads "Touch here". A button with no Text reads as "".
        /// </summary>
        static string Label(UIElement button) => Regex.Replace(button.Children.OfType<Text>().FirstOrDefault()?.Value ?? "", @"\s+", " ").Trim();

        IEnumerable<Button> Buttons => Tree(app.UI.Root).OfType<Button>();

        string[] Labels => Buttons.Select(Label).ToArray();

        /// <summary>
        /// Single throws when no button, or more than one, has the label, so every press also
        /// checks that the label is unique.
        /// </summary>
        Button Find(string label) => Buttons.Single(b => Label(b) == label);

        void Press(string label) => Find(label).Press();

        bool ShowsText(string part) => Tree(app.UI.Root).OfType<Text>().Any(t => t.Value.Contains(part));

        Node Camera => app.Renderer.GetViewport(0).Camera.Node;

        /// <summary>Bounds of the native fluid mesh (min x,y,z, max x,y,z), or null when there is no fluid.</summary>
        float[] FluidBox()
        {
            int count = cpp.dajIloscWierzcholkowZewnCieczy();
            if (count == 0)
                return null;
            // Records of six floats, one per vertex count the native side reports. Only the first
            // three of each record are read.
            var v = new float[count * 6];
            Marshal.Copy(cpp.dajBuforWierzcholkowZewnCieczy(), v, 0, v.Length);
            // Indexes 0-2 are minima and 3-5 maxima of the same first three floats. For records
            // starting (0.2,0,0.1) and (0.9,0.6,0.4), the result is {0.2,0,0.1,0.9,0.6,0.4}.
            return Enumerable.Range(0, 6).Select(i => i < 3 ? Enumerable.Range(0, count).Min(n => v[n * 6 + i]) : Enumerable.Range(0, count).Max(n => v[n * 6 + i - 3])).ToArray();
        }

        /// <summary>
        /// Index 4 is the highest y. An empty fluid counts as height 0.
        /// </summary>
        float FluidHeight => FluidBox()?[4] ?? 0;

        [Fact]
        public void StartScreenShowsAndTheStartButtonPulses()
        {
            Assert.Equal(new[] { "...", "R" }, Labels.OrderBy(l => l));
            Button start = Find("...");
            var widths = new HashSet<int>();
            bool touchHere = false;
            // Ten frames of 0.15 s give the pulse 1.5 s. In that time the width must take more
            // than three distinct values, and the label must read "Touch here" at least once.
            for (int i = 0; i < 10; i++)
            {
                Frames(1, 0.15f);
                widths.Add(start.Width);
                touchHere |= Label(start) == "Touch here";
            }
            Assert.True(widths.Count > 3);
            Assert.True(touchHere);
        }

        [Fact]
        public void StartButtonOpensTheMainMenuAndTheArrowsCloseIt()
        {
            Vector3 startView = Camera.Position;
            Press("...");
            Assert.Equal(MainMenu.OrderBy(l => l), Labels.OrderBy(l => l));
            Assert.True((Camera.Position - startView).Length > 0.5f);
            Press(">>>");
            // Five half-second frames give the closing time to finish, after which the start
            // button is back at its 150-pixel width.
            Frames(5, 0.5f);
            Assert.Equal(new[] { "...", "R" }, Labels.OrderBy(l => l));
            Assert.Equal(150, Find("...").Width);
        }

        [Fact]
        public void RestartButtonEmptiesTheFluid()
        {
            // Thirty frames let fluid build up first. The restart must then drop the height below
            // a tenth, for example from 0.8 to under 0.08.
            Frames(30);
            float before = FluidHeight;
            Press("R");
            Frames(1);
            Assert.True(FluidHeight < before / 10, $"{FluidHeight} after, {before} before");
        }

        [Fact]
        public void FullVersionOnlyOpensTheShopAndUnlocksNothing()
        {
            Press("...");
            Press("Full version of the app");
            Assert.True(ShowsText("Full version"));
            // While the full-version dialog is open, the menu's ">>>" button is disabled.
            Assert.False(Find(">>>").Enabled);
            Press("Cancel");
            Assert.Equal(0, shop.Visits);
            Press("Full version of the app");
            Press("Go to shop");
            Assert.Equal(1, shop.Visits);
            Assert.Equal(MainMenu.OrderBy(l => l), Labels.OrderBy(l => l));
            Assert.True(Buttons.All(b => b.Enabled));
            // After the shop visit, the test expects every button enabled, no sliders added and
            // the fluid still rising.
            Assert.Empty(Tree(app.UI.Root).OfType<Slider>());
            float height = FluidHeight;
            Frames(5);
            Assert.True(FluidHeight > height);
        }

        [Fact]
        public void LanguageButtonRelabelsTheMenuInPolishAndBack()
        {
            Press("...");
            Press("Przełącz na język polski");
            Assert.Contains("Pełna wersja aplikacji", Labels);
            Assert.Contains("Uznania", Labels);
            Assert.Contains("Rodzaje cieczy i układy przestrzenne", Labels);
            // After the switch, the language button's own label reads this English text.
            Press("Switch to English language");
            Assert.Equal(MainMenu.OrderBy(l => l), Labels.OrderBy(l => l));
        }

        [Theory]
        [InlineData("?", "I N S T R U C T I O N")]
        [InlineData("Credits", "C R E D I T S")]
        public void InfoAndCreditsOpenAModalTextThatPausesTheApp(string button, string text)
        {
            Press("...");
            Frames(5);
            Press(button);
            Assert.True(ShowsText(text));
            Assert.False(Find(">>>").Enabled);
            float height = FluidHeight;
            Frames(5);
            // With the modal open, five more frames must leave the height exactly unchanged. This
            // is how the test sees the pause.
            Assert.Equal(height, FluidHeight);
            Press("Close");
            Assert.False(ShowsText(text));
            Assert.True(Find(">>>").Enabled);
            Frames(5);
            Assert.True(FluidHeight > height);
        }

        [Fact]
        public void BuiltInsAreListedAndChoosingThemAppliesThem()
        {
            Press("...");
            Press("Fluid kinds and spatial layouts");
            // Compared in this exact order, not sorted: the built-ins, then the ">>>" and "?"
            // buttons.
            Assert.Equal(new[] { "Clean water", "Colored water", "Colored patterns", "Paint",
                "Simple flow", "Stagnant fluid", "Three towers", "Waterfall", "Winding flow", ">>>", "?" }, Labels);

            Press("Three towers");
            int size = cpp.getFluidBoxSizeX();
            // Design elements store fractions of the fluid box, scaled here by its x size and
            // truncated by the cast. For example, 0.35 × 64 = 22.4 becomes 22. Design -18 is the
            // one this test expects "Three towers" to load.
            var expected = factory.createDataManager().getDesign(-18).designElements.Select(e => new[] { e.desEl_Type,
                (int)(e.desEl_MinX * size), (int)(e.desEl_MinY * size), (int)(e.desEl_MinZ * size),
                (int)(e.desEl_MaxX * size), (int)(e.desEl_MaxY * size), (int)(e.desEl_MaxZ * size), e.desEl_Dir });
            var actual = Enumerable.Range(0, cpp.getObjectsCount()).Select(i => new[] { (int)cpp.getObjectType(i),
                cpp.getObjectMin(i, 0), cpp.getObjectMin(i, 1), cpp.getObjectMin(i, 2),
                cpp.getObjectMax(i, 0), cpp.getObjectMax(i, 1), cpp.getObjectMax(i, 2), cpp.getObjectDir(i) });
            Assert.Equal(expected, actual);

            // Setting Algorithm to 2 first means the assert after "Paint" shows a real change to
            // 1.
            cpp.setEngineParameter(EngineParam.Algorithm, 2);
            Press("Paint");
            Assert.Equal(1, cpp.getEngineParameter(EngineParam.Algorithm));
            Material fluid = app.Renderer.GetViewport(0).Scene.GetChild("Fluid").GetComponent<CustomGeometry>().Material;
            Assert.Equal(0.0f, fluid.ShaderParameters["Transparency"]);
            Press(">>>");
            Assert.Contains("Credits", Labels);
        }

        [Fact]
        public void CameraSwayTurnsOffAndOn()
        {
            Press("...");
            Frames(1);
            Vector3 swaying = Camera.Position;
            Frames(10);
            Assert.NotEqual(swaying, Camera.Position);
            Press("Turn camera movement off");
            Frames(1);
            Vector3 still = Camera.Position;
            Frames(10);
            Assert.Equal(still, Camera.Position);
            Press("Turn camera movement on");
            Frames(10);
            Assert.NotEqual(still, Camera.Position);
        }

        [Fact]
        public void NextEnvironmentChangesTheBackground()
        {
            // The true argument searches the whole scene tree for the Zone.
            Zone zone = app.Renderer.GetViewport(0).Scene.GetComponent<Zone>(true);
            Color first = zone.FogColor;
            Press("...");
            Press("Next environment");
            Assert.NotEqual(first, zone.FogColor);
        }

        [Fact]
        public void DeviceTiltReachesTheEngine()
        {
            Frames(20);
            // Gravity along +x. The expected box then has its right edge at 1.0, its left edge
            // past 0.5, its floor at 0 and its top at 1.0.
            app.GX = 9.81f;
            app.GY = 0;
            Frames(1);
            float[] box = FluidBox();
            Assert.Equal(1.0f, box[3]);
            Assert.True(box[0] > 0.5f && box[1] == 0.0f && box[4] == 1.0f);
            app.GX = 0;
            app.GY = -9.81f;
            Frames(1);
            Assert.True(FluidBox()[4] < 0.5f);
        }

        [Fact]
        public void DraggingTurnsGravityOutsideTheMenuAndTheArrowResetsIt()
        {
            Frames(20);
            // A rightward drag from (1850,1000) turns gravity so the fluid height falls below
            // half. The drag from (600,500) moves the fluid's left edge past 0.5.
            app.Input.RaiseTouchBegin(1, 1850, 1000);
            app.Input.RaiseTouchMove(1, 1900, 1000);
            Frames(1);
            Assert.True(FluidBox()[4] < 0.5f);
            app.Input.RaiseTouchBegin(2, 600, 500);
            app.Input.RaiseTouchMove(2, 700, 500);
            Frames(1);
            Assert.True(FluidBox()[0] > 0.5f);

            app.GX = -9.81f;
            app.GY = 0;
            // A press at (960,40), where the test expects the arrow, with the device tilt set to
            // -x. The height must again be under half.
            app.Input.RaiseMouseButtonDown(MouseButton.Left, 960, 40);
            Frames(1);
            Assert.True(FluidBox()[4] < 0.5f);
        }

        [Fact]
        public async Task BackShowsTheExitHintForAMoment()
        {
            // The hint is visible one frame after the call. It must be gone one frame after its
            // task completes.
            Task hint = app.makeExitToastAsync();
            Frames(1);
            Assert.True(ShowsText("Press back again"));
            await hint;
            Frames(1);
            Assert.False(ShowsText("Press back again"));
        }

        [Fact]
        public async Task ExitHintDoesNotEndAnOpenDialog()
        {
            Press("...");
            Press("?");
            // When the hint ends, ">>>" stays disabled until "Close" is pressed.
            Task hint = app.makeExitToastAsync();
            Frames(1);
            Assert.False(Find(">>>").Enabled);
            await hint;
            Frames(1);
            Assert.False(Find(">>>").Enabled);
            Press("Close");
            Assert.True(Find(">>>").Enabled);
        }
    }
}
