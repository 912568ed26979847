/*
 * Checks how the native engine stores on/off switches: turning one on stores -1 in its parameter
 * slot and turning it off stores 0, while reading a switch treats any non-zero value, such as 0.5,
 * as on. Both the general and the engine parameter families are covered. The collection defined
 * here keeps every test that touches the per-process native engine from running in parallel.
 */
using MetalStreamDemo;
using Xunit;

namespace GamesGraphicsMedia.Tests.MetalStreamDemo
{
    /// <summary>
    /// The native engine is one per process: every test that uses it joins this collection, which runs alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class NativeEngineCollection
    {
        /// <summary>
        /// DemoActivityTests joins the same collection by repeating this string as a literal, so
        /// the two must stay equal.
        /// </summary>
        public const string Name = "MetalStreamDemo native engine";
    }

    [Collection(NativeEngineCollection.Name)]
    public class CppInterfaceSwitchTests
    {
        [Fact]
        public void SwitchesCrossAsMinusOneAndZeroAndAnyNonZeroReadsAsOn()
        {
            var cpp = new CppInterface();
            // The main manager has to exist before any switch or parameter call. It is destroyed
            // in the finally block so the next test in the collection starts with no manager left
            // over.
            cpp.createMainManager();
            try
            {
                cpp.setEngineSwitch(GeneralParam.UseBackgroundComputeThread, true);
                Assert.Equal(-1.0f, cpp.getGeneralParameter(GeneralParam.UseBackgroundComputeThread));
                Assert.True(cpp.getGeneralSwitch(GeneralParam.UseBackgroundComputeThread));
                cpp.setEngineSwitch(GeneralParam.UseBackgroundComputeThread, false);
                Assert.False(cpp.getGeneralSwitch(GeneralParam.UseBackgroundComputeThread));

                cpp.setEngineSwitch(EngineParam.FluidUVsComputing, true);
                Assert.Equal(-1.0f, cpp.getEngineParameter(EngineParam.FluidUVsComputing));
                // Writes a parameter value that is neither -1 nor 0, to show that reading a switch
                // only tests for non-zero.
                cpp.setEngineParameter(EngineParam.FluidUVsComputing, 0.5f);
                Assert.True(cpp.getEngineSwitch(EngineParam.FluidUVsComputing));
                cpp.setEngineSwitch(EngineParam.FluidUVsComputing, false);
                Assert.False(cpp.getEngineSwitch(EngineParam.FluidUVsComputing));
            }
            finally
            {
                cpp.destroyMainManager();
            }
        }
    }
}
