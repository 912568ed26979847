/*
 * Declares FluidParams as an abstract record of named settings and FluidParams_impl as its
 * auto-property implementation. It holds an id, a name, a colored-pattern switch with a pattern
 * id, four float settings, an int algorithm code and a built-in flag, with no range checks on any
 * of them.
 */
namespace MetalStreamDemo.Data
{
    public abstract class FluidParams
    {
        public abstract int fldPar_Id { get; set; }
        public abstract string fldPar_Name { get; set; }
        /// <summary>
        /// fldPar_ColoredPatternsOn and fldPar_ColoredPatternId are stored independently, so the id
        /// keeps its value whether the flag is true or false.
        /// </summary>
        public abstract bool fldPar_ColoredPatternsOn { get; set; }
        public abstract int fldPar_ColoredPatternId { get; set; }
        public abstract float fldPar_Transparency { get; set; }
        public abstract float fldPar_FresnelPower { get; set; }
        public abstract float fldPar_RefractionPower { get; set; }
        public abstract float fldPar_ColorIntensity { get; set; }
        public abstract int fldPar_Algorithm { get; set; }
        public abstract bool fldPar_BuiltIn { get; set; }
    }

    public class FluidParams_impl : FluidParams
    {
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
