/*
 * Restores a whole dock layout root from its serialized elements. A stored panel is written into
 * the root panel, and a stored anchor side goes into whichever of the four root sides its Side
 * names. Elements of other types are skipped.
 */
using System;
using UrhoSharpEditor.ViewFactory;
using Xceed.Wpf.AvalonDock.Layout;

namespace UrhoSharpEditor.View.Layout
{
	public class SerializedLayoutRoot : SerializedElements
	{
		public void Deserialize(IDocumentViewRegistry registry, LayoutRoot layoutRoot)
		{
			foreach (var element in Elements)
			{
				var serializedLayoutPanel = element as SerializedLayoutPanel;
				if (serializedLayoutPanel != null)
				{
					serializedLayoutPanel.Deserialize(registry, layoutRoot.RootPanel);
				}
				else
				{
					var serializedLayoutAnchorSide = element as SerializedLayoutAnchorSide;
					if (serializedLayoutAnchorSide != null)
					{
						switch (serializedLayoutAnchorSide.Side)
						{
							case AnchorSide.Left:
								serializedLayoutAnchorSide.Deserialize(registry, layoutRoot.LeftSide);
								break;
							case AnchorSide.Top:
								serializedLayoutAnchorSide.Deserialize(registry, layoutRoot.TopSide);
								break;
							case AnchorSide.Right:
								serializedLayoutAnchorSide.Deserialize(registry, layoutRoot.RightSide);
								break;
							case AnchorSide.Bottom:
								serializedLayoutAnchorSide.Deserialize(registry, layoutRoot.BottomSide);
								break;
							default:
								// A Side value outside the four handled ones aborts the restore,
								// and sides already restored stay changed.
								throw new ArgumentOutOfRangeException();
						}
					}
				}
			}
		}
	}
}
