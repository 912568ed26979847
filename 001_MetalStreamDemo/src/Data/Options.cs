/*
 * Declares Options as an abstract id, name and string value record.
 */
namespace MetalStreamDemo.Data
{
    public abstract class Options
    {
        public abstract int opt_Id { get; set; }
        public abstract string opt_Name { get; set; }
        public abstract string opt_Value { get; set; }
    }
}
