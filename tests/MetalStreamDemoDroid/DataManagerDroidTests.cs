/*
 * Tests the demo's data store as DataFactoryDroid.createDataManager builds it, on a SQLite file
 * under a temporary folder that is new for each test instance. The helpers build fluid parameters
 * and designs through the factory with fixed field values, so reads can be compared field by
 * field. The tests cover options by name and type, add/get/update/delete of fluid parameters and
 * designs, default names that avoid saved ones, and the built-in entries that use negative ids.
 */
using System;
using System.IO;
using System.Linq;
using Android.Content;
using MetalStreamDemo.Data;
using MetalStreamDemo.Droid.Data;
using Xunit;

namespace GamesGraphicsMedia.Tests.MetalStreamDemoDroid
{
    /// <summary>
    /// The demo's data store as the app makes it (DataFactoryDroid.createDataManager), on a real SQLite file.
    /// </summary>
    public class DataManagerDroidTests
    {
        /// <summary>
        /// A new GUID folder per test instance keeps each test's database separate.
        /// </summary>
        readonly Context mContext = new Context { DataDir = new Java.IO.File(Path.Combine(Path.GetTempPath(), "MetalStreamDemoDroidTests", Guid.NewGuid().ToString())) };
        readonly DataFactory mFactory;
        readonly DataManager mData;

        public DataManagerDroidTests()
        {
            mFactory = new DataFactoryDroid(mContext);
            mData = mFactory.createDataManager();
        }

        FluidParams newFluidParams(string name)
        {
            FluidParams fp = mFactory.createFluidParams();
            fp.fldPar_Name = name;
            fp.fldPar_ColoredPatternsOn = true;
            fp.fldPar_ColoredPatternId = 2;
            fp.fldPar_Transparency = 0.25f;
            fp.fldPar_FresnelPower = 0.5f;
            fp.fldPar_RefractionPower = 0.75f;
            fp.fldPar_ColorIntensity = 1.5f;
            fp.fldPar_Algorithm = 2;
            return fp;
        }

        /// <summary>
        /// Builds one element per minX value, with every other field fixed. No values gives a
        /// design with no elements.
        /// </summary>
        Design newDesign(string name, params float[] minX)
        {
            Design des = mFactory.createDesign();
            des.des_Name = name;
            des.designElements = minX.Select(x =>
            {
                DesignElement el = mFactory.createDesignElement();
                el.desEl_Type = 1;
                el.desEl_MinX = x; el.desEl_MinY = 0.3f; el.desEl_MinZ = 0.4f;
                el.desEl_MaxX = 1f; el.desEl_MaxY = 0.8f; el.desEl_MaxZ = 0.7f;
                el.desEl_Dir = 3; el.desEl_MaterialId = 1; el.desEl_Param1 = 16.5f;
                return el;
            }).ToList();
            return des;
        }

        [Fact]
        public void OptionsAreKeptByNameAsTextIntegerAndFloat()
        {
            mData.setOption("Name", "first");
            // The second write for the same name replaces the first.
            mData.setOption("Name", "second");
            mData.setOption("Count", 7);
            mData.setOption("Scale", 0.5f);

            // Another manager on the same context reads the same file.
            DataManager other = mFactory.createDataManager();
            Assert.Equal("second", other.getOptionAsString("Name"));
            Assert.Equal(7, other.getOptionAsInt("Count"));
            Assert.Equal(0.5f, other.getOptionAsFloat("Scale"));
            Assert.Null(other.getOptionAsString("Unknown"));
            Assert.Null(other.getOptionAsInt("Unknown"));
            Assert.Null(other.getOptionAsFloat("Unknown"));
            // "Name" holds text, so reading it as an integer gives null rather than a value.
            Assert.Null(other.getOptionAsInt("Name"));
        }

        [Fact]
        public void FluidParamsAreAddedReadUpdatedAndDeleted()
        {
            int first = mData.addFluidParams(newFluidParams("Thick"));
            int second = mData.addFluidParams(newFluidParams("Thin"));

            FluidParams read = mData.getFluidParams(first);
            // Ten fields are compared at once. A record the user added reads back with
            // fldPar_BuiltIn false.
            Assert.Equal(new object[] { first, "Thick", true, 2, 0.25f, 0.5f, 0.75f, 1.5f, 2, false },
                new object[] { read.fldPar_Id, read.fldPar_Name, read.fldPar_ColoredPatternsOn, read.fldPar_ColoredPatternId, read.fldPar_Transparency,
                    read.fldPar_FresnelPower, read.fldPar_RefractionPower, read.fldPar_ColorIntensity, read.fldPar_Algorithm, read.fldPar_BuiltIn });

            read.fldPar_Name = "Renamed";
            Assert.True(mData.updateFluidParams(read));
            // The list holds (id, name) pairs, with the name in second and entries in the order
            // they were added.
            Assert.Equal(new[] { "Renamed", "Thin" }, mData.getAllFluidParams(false).Select(p => p.second));

            Assert.True(mData.deleteFluidParams(first));
            // A second delete, and an update of the deleted record, both return false.
            Assert.False(mData.deleteFluidParams(first));
            Assert.False(mData.updateFluidParams(read));
            Assert.Null(mData.getFluidParams(first));

            mData.deleteAllFluidParams();
            Assert.Null(mData.getFluidParams(second));
            Assert.Empty(mData.getAllFluidParams(false));
        }

        [Fact]
        public void DesignsAreAddedReadUpdatedAndDeletedWithTheirElements()
        {
            int first = mData.addDesign(newDesign("Two", 0.1f, 0.3f));
            int second = mData.addDesign(newDesign("One", 0.5f));

            Design read = mData.getDesign(first);
            Assert.Equal("Two", read.des_Name);
            Assert.Equal(new[] { 0.1f, 0.3f }, read.designElements.Select(e => e.desEl_MinX));
            DesignElement el = read.designElements.First();
            // Each element carries its design's id, and desEl_Dir reads back as a byte.
            Assert.Equal(new object[] { first, 1, 0.3f, 0.4f, 1f, 0.8f, 0.7f, (byte)3, 1, 16.5f },
                new object[] { el.des_Id, el.desEl_Type, el.desEl_MinY, el.desEl_MinZ, el.desEl_MaxX, el.desEl_MaxY, el.desEl_MaxZ, el.desEl_Dir, el.desEl_MaterialId, el.desEl_Param1 });

            Design changed = newDesign("Changed", 0.9f);
            changed.des_Id = first;
            // Updating replaces the element list: the two saved elements become the single 0.9
            // one.
            Assert.True(mData.updateDesign(changed));
            Assert.Equal(new[] { 0.9f }, mData.getDesign(first).designElements.Select(e => e.desEl_MinX));
            Assert.Equal(new[] { "Changed", "One" }, mData.getAllDesigns(false).Select(d => d.second));

            Assert.True(mData.deleteDesign(first));
            Assert.False(mData.deleteDesign(first));
            Assert.Null(mData.getDesign(first));

            mData.deleteAllDesigns();
            Assert.Null(mData.getDesign(second));
            Assert.Empty(mData.getAllDesigns(false));
        }

        [Fact]
        public void DefaultNamesSkipTheSavedOnes()
        {
            mData.addFluidParams(newFluidParams("FluidParams1"));
            // The lower-case name still blocks "FluidParams2", so the next default name is
            // "FluidParams3".
            mData.addFluidParams(newFluidParams("fluidparams2"));
            mData.addDesign(newDesign("Layout1"));

            Assert.Equal("FluidParams3", mData.getDefaultAndUniqueFluidParamsName());
            Assert.Equal("Layout2", mData.getDefaultAndUniqueDesignName());
        }

        [Fact]
        public void NegativeIdsAreStillServedByTheBuiltIns()
        {
            mData.addFluidParams(newFluidParams("Saved"));

            // With true, only the built-ins with negative ids are listed. The saved record does
            // not appear.
            Assert.Equal(new[] { -1, -3, -4, -7 }, mData.getAllFluidParams(true).Select(p => p.first));
            Assert.Equal("Paint|Farba", mData.getFluidParams(-7).fldPar_Name);
            Assert.Equal(new[] { -1, -3, -18, -21, -31 }, mData.getAllDesigns(true).Select(d => d.first));
            Assert.Equal(5, mData.getDesign(-18).designElements.Count);
        }
    }
}
