/*
 * Stores and restores one AvalonDock layout panel: its orientation, dock width and height, plus
 * serialized child elements. Deserialize writes the stored values back onto an existing panel,
 * then walks Elements in order. It pairs each stored document pane or nested panel with the next
 * unused live child of the same type, and adds a new child only when the live ones run out. Nested
 * panels recurse through the same method.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UrhoSharpEditor.ViewFactory;
using Xceed.Wpf.AvalonDock.Layout;

namespace UrhoSharpEditor.View.Layout
{
	public class SerializedLayoutPanel : SerializedElements
	{
		public GridLength DockHeight { get; set; }

		public GridLength DockWidth { get; set; }

		public Orientation Orientation { get; set; }

		public void Serialize(LayoutPanel layoutPanel)
		{
			Orientation = layoutPanel.Orientation;
			DockWidth = layoutPanel.DockWidth;
			DockHeight = layoutPanel.DockHeight;
			Serialize((ILayoutContainer)layoutPanel);
		}

		public void Deserialize(IDocumentViewRegistry registry, LayoutPanel parentPanel)
		{
			parentPanel.Orientation = Orientation;
			parentPanel.DockHeight = DockHeight;
			parentPanel.DockWidth = DockWidth;
			// Both lists are taken before the loop, so children added below are never reused, and
			// surplus live children are left in place.
			List<LayoutDocumentPane> documentPanes = parentPanel.Children.Select(a => a as LayoutDocumentPane).Where(a => a != null).ToList();
			List<LayoutPanel> panels = parentPanel.Children.Select(a => a as LayoutPanel).Where(a => a != null).ToList();
			foreach (var element in Elements)
			{
				var serializedLayoutDocumentPane = element as SerializedLayoutDocumentPane;
				if (serializedLayoutDocumentPane != null)
				{
					LayoutDocumentPane layoutDocumentPane;
					if (documentPanes.Count > 0)
					{
						layoutDocumentPane = documentPanes.First();
						documentPanes.RemoveAt(0);
					}
					else
					{
						// Example: with two live document panes and three stored ones, the third
						// stored pane gets a new pane appended here.
						layoutDocumentPane = new LayoutDocumentPane();
						parentPanel.Children.Add(layoutDocumentPane);
					}
					serializedLayoutDocumentPane.Deserialize(registry, layoutDocumentPane);
				}
				else
				{
					var serializedLayoutPanel = element as SerializedLayoutPanel;
					if (serializedLayoutPanel != null)
					{
						LayoutPanel panel;
						if (panels.Count > 0)
						{
							panel = panels.First();
							panels.RemoveAt(0);
						}
						else
						{
							panel = new LayoutPanel();
							parentPanel.Children.Add(panel);
						}
						serializedLayoutPanel.Deserialize(registry, panel);
					}
				}
			}
		}
	}
}
