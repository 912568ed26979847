/*
 * Abstract factory whose subclasses create the data manager, fluid parameter sets, designs and
 * elements.
 */
using Urho;
using MetalStreamDemo.Data;

namespace MetalStreamDemo.Data
{
public abstract class DataFactory
{
	public abstract DataManager createDataManager();
	public abstract FluidParams createFluidParams();
	public abstract Design createDesign();
	public abstract DesignElement createDesignElement();
}

} //namespace MetalStreamDemo.Data
