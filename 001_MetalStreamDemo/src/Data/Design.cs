/*
 * Declares Design as an abstract set of id, name, built-in flag and designElements collection,
 * with Design_impl backing each property by a plain auto-property and no further logic.
 */
using System.Collections.Generic;

namespace MetalStreamDemo.Data
{
    public abstract class Design
    {
        public abstract int des_Id { get; set; }
        public abstract string des_Name { get; set; }
        public abstract bool des_BuiltIn { get; set; }
        public abstract ICollection<DesignElement> designElements { get; set; }
    }

    public class Design_impl : Design
    {
        public override int des_Id { get; set; }
        public override string des_Name { get; set; }
        public override bool des_BuiltIn { get; set; }
        public override ICollection<DesignElement> designElements { get; set; }
    }
}
