using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Hardware;
using Android.OS;
using Android.Views;
using MetalStreamDemo;
using MetalStreamDemo.Droid;
using Urho.Gui;
using Xunit;

namespace GamesGraphicsMedia.Tests.MetalStreamDemoDroid
{
    /// <summary>
    /// DemoActivity as the Android system runs it. Its OnPause, OnDestroy and a quitting back key end the
    /// process (Environment.Exit), so those run only in the demo's own program, started as a child process.
    /// </summary>
    [Collection("MetalStreamDemo native engine")]
    public class DemoActivityTests : IDisposable
    {
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "MetalStreamDemoDroidTests", Guid.NewGuid().ToString());
        /// <summary>
        /// Only start sets this field, so Dispose skips tests that never start the app.
        /// </summary>
        FluidSimulationDemo mApp;

        public void Dispose()
        {
            if (mApp != null)
            {
                mApp.Exit();
                mApp.destroyMainManager();
            }
        }

        DemoActivity start()
        {
            var activity = new DemoActivity { DataDir = new Java.IO.File(mFolder) };
            new Instrumentation().CallActivityOnCreate(activity, null);
            mApp = (FluidSimulationDemo)Urho.Application.Current;
            mApp.RunFrame(0.02f);
            return activity;
        }

        static string label(Button button)
        {
            // Unlike the engine-side tests, this joins every Text child, not just the first.
            return Regex.Replace(string.Join(" ", button.Children.OfType<Text>().Select(t => t.Value)), @"\s+", " ").Trim();
        }

        IEnumerable<Button> buttons(UIElement element)
        {
            // Lists direct child buttons first, then the buttons found deeper under each child.
            return element.Children.OfType<Button>().Concat(element.Children.SelectMany(buttons));
        }

        void tap(string text)
        {
            buttons(mApp.UI.Root).Single(b => label(b) == text).Press();
        }

        [Fact]
        public void OnCreateStartsTheDemoOnItsStartScreenWithTheAndroidDataStore()
        {
            start();

            List<string> labels = buttons(mApp.UI.Root).Select(label).ToList();
            Assert.IsType<global::MetalStreamDemo.Droid.Data.DataFactoryDroid>(mApp.dataFactory);
            Assert.Equal(2, labels.Count);
            Assert.Contains("R", labels);
            // The pulsing start button may show either label on the first frame.
            Assert.Contains(labels, l => l == "..." || l == "Touch here");
        }

        [Fact]
        public void AccelerometerAxesFollowTheDisplayRotation()
        {
            var activity = new DemoActivity();
            float[] values = { 1f, 2f, 3f };

            // Rotation 0 gives (x,-y,z), 1 gives (-y,-x,z), 2 gives (-x,y,z) and 3 gives (y,x,z),
            // shown here for (1,2,3).
            Assert.Equal(new[] { 1f, -2f, 3f }, activity.adjustAccelOrientation(0, values));
            Assert.Equal(new[] { -2f, -1f, 3f }, activity.adjustAccelOrientation(1, values));
            Assert.Equal(new[] { -1f, 2f, 3f }, activity.adjustAccelOrientation(2, values));
            Assert.Equal(new[] { 2f, 1f, 3f }, activity.adjustAccelOrientation(3, values));
        }

        [Fact]
        public void AnAccelerometerReadingSetsTheAppsGravity()
        {
            DemoActivity activity = start();
            activity.WindowManager.DefaultDisplay.Rotation = SurfaceOrientation.Rotation90;

            ((SensorManager)activity.GetSystemService(Android.Content.Context.SensorService)).RaiseSensorChanged(SensorType.Accelerometer, 1f, 2f, 3f);

            // With rotation 1, adjustAccelOrientation maps (1,2,3) to (-2,-1,3). The app's GX, GY
            // and GZ must read (2,-3,-1).
            Assert.Equal(new[] { 2f, -3f, -1f }, new[] { mApp.GX, mApp.GY, mApp.GZ });
        }

        [Fact]
        public void GoingToTheShopStartsAViewIntentWithTheStoreAddress()
        {
            DemoActivity activity = start();

            tap("...");
            tap("Full version of the app");
            tap("Go to shop");

            // Exactly one activity must be started: a view intent whose data is the store address
            // checked below.
            Android.Content.Intent intent = Assert.Single(activity.StartedActivities);
            Assert.Equal(Android.Content.Intent.ActionView, intent.Action);
            Assert.Equal("http://play.google.com/store/apps/details?id=fluidlore.zalrovia.pl", intent.Data.ToString());
        }

        [Fact]
        public void FileSaverAppendsToItsFileInTheExternalStorage()
        {
            Directory.CreateDirectory(mFolder);
            Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(mFolder);
            var saver = new DroidFileSaver(new DemoActivity());

            saver.saveString("log.txt", "first ");
            // The saver appends with no separator, so two saves read back as one string.
            saver.saveString("log.txt", "second");

            Assert.Equal("first second", File.ReadAllText(Path.Combine(mFolder, "log.txt")));
        }

        [Fact]
        public void BatteryInfoReadsTheBattery()
        {
            BatteryManager.ChargeLevel = 42;
            BatteryManager.Charging = true;

            var battery = new DroidBatteryInfo();

            Assert.Equal(42, battery.getLevel());
            Assert.True(battery.isCharging());
        }

        /// <summary>
        /// The demo's program (examples/DemoHost) with the back key pressed once, then twice 300 ms apart; before
        /// that, one press on an activity whose engine has not started yet (a second one would end the process).
        /// </summary>
        [Fact]
        public void BackOnceShowsTheExitHintAndTwiceQuits()
        {
            var starting = new DemoActivity();
            System.Threading.Thread.Sleep(900);
            starting.OnBackPressed();

            string testAssembly = typeof(DemoActivityTests).Assembly.Location;
            // The host binary comes from DOTNET_HOST_PATH, or "dotnet" when that is unset. The
            // test assembly's runtimeconfig and deps files let the DemoHost program resolve the
            // same dependencies.
            var start = new ProcessStartInfo(System.Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            foreach (string arg in new[] { "exec", "--runtimeconfig", Path.ChangeExtension(testAssembly, ".runtimeconfig.json"),
                "--depsfile", Path.ChangeExtension(testAssembly, ".deps.json"), typeof(DemoHost.Program).Assembly.Location })
                start.ArgumentList.Add(arg);

            using (Process host = Process.Start(start))
            {
                // The final tap must never be echoed, which shows the process ended at the second
                // back. Closing the input ends the script.
                host.StandardInput.Write("wait 1000\nback\nwait 300\nback\ntap ...\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(60000));

                Assert.Equal(0, host.ExitCode);
                // Only output after the first "> back" is searched for the hint, and the output
                // must end with the second "> back".
                string afterFirstBack = output.Substring(output.IndexOf("> back"));
                Assert.Contains("toast:   \"Press back again to exit\"", afterFirstBack);
                Assert.EndsWith("> back", output.TrimEnd());
                Assert.DoesNotContain("> tap", output);
            }
        }
    }
}
