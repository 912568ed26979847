/*
 * Base for asset tree nodes: each has a name and child folder and file lists, which default to one
 * shared empty array.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace UrhoSharpEditor.ViewModel
{
	public abstract class AbstractAssetViewModel : ViewModelBase
	{
		public static readonly IList<AbstractAssetViewModel> EmptySet = new AbstractAssetViewModel[0];

		public abstract string Name { get; }

		public virtual IList<AbstractAssetViewModel> Folders => EmptySet;

		public virtual IList<AbstractAssetViewModel> Files => EmptySet;
	}
}
