/*
 * Flattens the values of a multi-binding into one list of asset view models, which becomes a tree
 * node's children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using UrhoSharpEditor.ViewModel;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Children of an asset tree node: its folders, then its files.
    /// </summary>
    public class AssetChildrenConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not sequences of AbstractAssetViewModel are dropped, and the order
            // follows the bindings, so folders come first only when bound first.
            return values.OfType<IEnumerable<AbstractAssetViewModel>>().SelectMany(a => a).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The binding is one-way only.
            throw new NotSupportedException();
        }
    }
}
