/*
 * An empty view model with only what MvvmLight's ViewModelBase provides.
 */
using GalaSoft.MvvmLight;

namespace UrhoSharpEditor.ViewModel
{
	public class ComponentViewModel : ViewModelBase
	{
	}
}
