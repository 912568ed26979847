/*
 * Gives each shared data contract (options, designs with their elements, fluid parameters) a
 * concrete Android-side class whose overridden properties are plain auto-properties. Each class
 * has a copy constructor that takes any instance of the base contract and copies its properties
 * across. Design keeps its elements in a private list of the Android DesignElement type and
 * converts at the boundary. Writing the collection copies each incoming element, and reading it
 * builds a fresh list typed as the base contract.
 */
using System.Linq;
using System.Collections.Generic;
using MetalStreamDemo.Data;
namespace MetalStreamDemo.Droid
{
    public class Options : global::MetalStreamDemo.Data.Options
    {
        /// <summary>
        /// This is the only constructor, so an Options can only be made by copying an existing
        /// contract instance.
        /// </summary>
        public Options(global::MetalStreamDemo.Data.Options opt)
        {
            opt_Id = opt.opt_Id;
            opt_Name = opt.opt_Name;
            opt_Value = opt.opt_Value;
        }
        public override int opt_Id { get; set; }
        public override string opt_Name { get; set; }
        public override string opt_Value { get; set; }
    }

    public class Design : global::MetalStreamDemo.Data.Design
    {
        /// <summary>
        /// Backing store for designElements. It holds copies, never the caller's objects, because
        /// the setter wraps each element in a new DesignElement.
        /// </summary>
        internal List<DesignElement> mDesignElements = new List<DesignElement>();
        public Design() {}

        public Design(global::MetalStreamDemo.Data.Design des)
        {
            des_Id = des.des_Id;
            des_Name = des.des_Name;
            des_BuiltIn = des.des_BuiltIn;
            // Goes through both accessors: it reads the source's collection and then stores a new
            // copy of each element, so the new Design shares no element objects with des.
            designElements = des.designElements;
        }

        public override int des_Id { get; set; }
    	public override string des_Name { get; set; }
        public override bool des_BuiltIn { get; set; }

        public override ICollection<global::MetalStreamDemo.Data.DesignElement> designElements
        {
            get
            {
                // Builds a new list on every read, so adding to or removing from the returned
                // collection leaves mDesignElements unchanged. Edits to the elements themselves do
                // reach the stored objects.
                return mDesignElements.Select(de=>de as global::MetalStreamDemo.Data.DesignElement).ToList();
            }
            set
            {
                // Replaces the whole list. A null value makes Select throw, and an empty
                // collection leaves the design with no elements.
                mDesignElements = value.Select(de=>new DesignElement(de)).ToList();
            }
        }

    
    }
    public class DesignElement: global::MetalStreamDemo.Data.DesignElement
    {
        public DesignElement() {}
        /// <summary>
        /// Copies all twelve properties, including the owning des_Id, so the copy stays linked to
        /// the same design.
        /// </summary>
        public DesignElement(global::MetalStreamDemo.Data.DesignElement desEl)
        {
            desEl_Id = desEl.desEl_Id;
            des_Id = desEl.des_Id;
            desEl_Type = desEl.desEl_Type;
            desEl_MinX = desEl.desEl_MinX;
            desEl_MinY = desEl.desEl_MinY;
            desEl_MinZ = desEl.desEl_MinZ;
            desEl_MaxX = desEl.desEl_MaxX;
            desEl_MaxY = desEl.desEl_MaxY;
            desEl_MaxZ = desEl.desEl_MaxZ;
            desEl_Dir = desEl.desEl_Dir;
            desEl_MaterialId = desEl.desEl_MaterialId;
            desEl_Param1 = desEl.desEl_Param1;
         }

        public override int desEl_Id { get; set; }
        public override int des_Id { get; set; }
        public override int desEl_Type { get; set; }
        public override float desEl_MinX { get; set; }
        public override float desEl_MinY { get; set; }
        public override float desEl_MinZ { get; set; }
        public override float desEl_MaxX { get; set; }
        public override float desEl_MaxY { get; set; }
        public override float desEl_MaxZ { get; set; }
        public override byte desEl_Dir { get; set; }
        public override int desEl_MaterialId { get; set; }
        public override float desEl_Param1 { get; set; }
    }

     public class FluidParams : global::MetalStreamDemo.Data.FluidParams
    {
        public FluidParams() {}

        /// <summary>
        /// Copies all ten overridden properties. The parameterless constructor above leaves each at
        /// its type's default instead.
        /// </summary>
        public FluidParams(global::MetalStreamDemo.Data.FluidParams fldPar)
        {
            fldPar_Id = fldPar.fldPar_Id;
            fldPar_Name = fldPar.fldPar_Name;
            fldPar_ColoredPatternsOn = fldPar.fldPar_ColoredPatternsOn;
            fldPar_ColoredPatternId = fldPar.fldPar_ColoredPatternId;
            fldPar_Transparency = fldPar.fldPar_Transparency;
            fldPar_FresnelPower  = fldPar.fldPar_FresnelPower ;
            fldPar_RefractionPower = fldPar.fldPar_RefractionPower;
            fldPar_ColorIntensity = fldPar.fldPar_ColorIntensity;
            fldPar_Algorithm =fldPar.fldPar_Algorithm;
            fldPar_BuiltIn = fldPar.fldPar_BuiltIn;
        }

        public override int fldPar_Id { get; set; }
        public override string fldPar_Name { get; set; }
        public override bool fldPar_ColoredPatternsOn { get; set; }
        public override int fldPar_ColoredPatternId { get; set; }
        public override float fldPar_Transparency { get; set; }
        public override float fldPar_FresnelPower { get; set; }
        public override float fldPar_RefractionPower { get; set; }
        public override float fldPar_ColorIntensity { get; set; }
        public override int fldPar_Algorithm { get; set; }
        public override bool fldPar_BuiltIn { get; set; }
    }
}
