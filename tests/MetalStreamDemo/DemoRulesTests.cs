using System.Linq;
using MetalStreamDemo;
using MetalStreamDemo.Data;
using Xunit;

namespace GamesGraphicsMedia.Tests.MetalStreamDemo
{
    /// <summary>
    /// The native engine is one per process: every test that uses it joins this collection, which runs alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class NativeEngineCollection
    {
        public const string Name = "MetalStreamDemo native engine";
    }

    public class DataManagerRulesTests
    {
        [Fact]
        public void NegativeIdsGoToBuiltInsOthersToTheSavedStore()
        {
            var dm = new MemoryDataManager();
            int saved = dm.addFluidParams(new FluidParams_impl { fldPar_Name = "Mine" });
            int savedDesign = dm.addDesign(new Design_impl { des_Name = "My layout" });

            Assert.Equal(new[] { -1, -3, -4, -7 }, dm.getAllFluidParams(true).Select(p => p.first));
            Assert.Equal(new[] { -1, -3, -18, -21, -31 }, dm.getAllDesigns(true).Select(p => p.first));
            Assert.Equal(new[] { "Mine" }, dm.getAllFluidParams(false).Select(p => p.second));
            Assert.Equal("Mine", dm.getFluidParams(saved).fldPar_Name);
            Assert.Equal("Paint|Farba", dm.getFluidParams(-7).fldPar_Name);
            Assert.Null(dm.getFluidParams(-2));
            Assert.Equal("My layout", dm.getDesign(savedDesign).des_Name);
            Assert.Equal("Waterfall|Wodospad", dm.getDesign(-21).des_Name);
            Assert.Null(dm.getDesign(-2));
        }

        [Fact]
        public void DefaultNamesTakeTheLowestFreeNumberIgnoringCase()
        {
            var dm = new MemoryDataManager();
            Assert.Equal("FluidParams1", dm.getDefaultAndUniqueFluidParamsName());
            dm.addFluidParams(new FluidParams_impl { fldPar_Name = "FluidParams1" });
            dm.addFluidParams(new FluidParams_impl { fldPar_Name = "fluidparams2" });
            dm.addFluidParams(new FluidParams_impl { fldPar_Name = "FluidParams4" });
            Assert.Equal("FluidParams3", dm.getDefaultAndUniqueFluidParamsName());

            dm.addDesign(new Design_impl { des_Name = "LAYOUT1" });
            Assert.Equal("Layout2", dm.getDefaultAndUniqueDesignName());
        }
    }

    [Collection(NativeEngineCollection.Name)]
    public class CppInterfaceSwitchTests
    {
        [Fact]
        public void SwitchesCrossAsMinusOneAndZeroAndAnyNonZeroReadsAsOn()
        {
            var cpp = new CppInterface();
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
