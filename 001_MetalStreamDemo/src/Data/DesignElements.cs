/*
 * Declares DesignElement as an abstract record and DesignElement_impl as its auto-property
 * implementation. Each element holds its own desEl_Id, a des_Id, an int type code, minimum and
 * maximum X, Y and Z coordinates, a byte desEl_Dir, a material id and one float parameter, with no
 * validation or behavior.
 */
namespace MetalStreamDemo.Data
{
    public abstract class DesignElement
    {
        public abstract int desEl_Id { get; set; }
        public abstract int des_Id { get; set; }
        public abstract int desEl_Type { get; set; }
        /// <summary>
        /// Nothing relates the Min values to the Max values, so a minimum larger than its maximum
        /// is stored as given.
        /// </summary>
        public abstract float desEl_MinX { get; set; }
        public abstract float desEl_MinY { get; set; }
        public abstract float desEl_MinZ { get; set; }
        public abstract float desEl_MaxX { get; set; }
        public abstract float desEl_MaxY { get; set; }
        public abstract float desEl_MaxZ { get; set; }
        public abstract byte desEl_Dir { get; set; }
        public abstract int desEl_MaterialId { get; set; }
        public abstract float desEl_Param1 { get; set; }
    }

    public class DesignElement_impl : DesignElement
    {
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
}
