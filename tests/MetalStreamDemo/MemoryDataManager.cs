using System;
using System.Collections.Generic;
using System.Linq;
using MetalStreamDemo.Data;

namespace GamesGraphicsMedia.Tests.MetalStreamDemo
{
    /// <summary>Test helper: the smallest in-memory data store (saved items only; options are not used).</summary>
    sealed class MemoryDataFactory : DataFactory
    {
        public override DataManager createDataManager() => new MemoryDataManager();
        public override FluidParams createFluidParams() => new FluidParams_impl();
        public override Design createDesign() => new Design_impl();
        public override DesignElement createDesignElement() => new DesignElement_impl();
    }

    sealed class MemoryDataManager : DataManager
    {
        readonly List<FluidParams> fluids = new List<FluidParams>();
        readonly List<Design> designs = new List<Design>();

        public override IEnumerable<Pair<int, string>> getAllFluidParams() =>
            fluids.Select(f => new Pair<int, string> { first = f.fldPar_Id, second = f.fldPar_Name }).ToList();
        public override FluidParams getSavedFluidParams(int id) => fluids.Find(f => f.fldPar_Id == id);
        public override int addFluidParams(FluidParams fp)
        {
            fp.fldPar_Id = fluids.Count;
            fluids.Add(fp);
            return fp.fldPar_Id;
        }

        public override IEnumerable<Pair<int, string>> getAllDesigns() =>
            designs.Select(d => new Pair<int, string> { first = d.des_Id, second = d.des_Name }).ToList();
        public override Design getSavedDesign(int id) => designs.Find(d => d.des_Id == id);
        public override int addDesign(Design des)
        {
            des.des_Id = designs.Count;
            designs.Add(des);
            return des.des_Id;
        }

        public override void setOption(string optName, string val) => throw new NotSupportedException();
        public override void setOption(string optName, int val) => throw new NotSupportedException();
        public override void setOption(string optName, float val) => throw new NotSupportedException();
        public override string getOptionAsString(string optName) => throw new NotSupportedException();
        public override int? getOptionAsInt(string optName) => throw new NotSupportedException();
        public override float? getOptionAsFloat(string optName) => throw new NotSupportedException();
        public override bool updateFluidParams(FluidParams fp) => throw new NotSupportedException();
        public override bool deleteFluidParams(int id) => throw new NotSupportedException();
        public override void deleteAllFluidParams() => throw new NotSupportedException();
        public override bool updateDesign(Design des) => throw new NotSupportedException();
        public override bool deleteDesign(int id) => throw new NotSupportedException();
        public override void deleteAllDesigns() => throw new NotSupportedException();
    }
}
