/*
 * Hosts one project's docking layout. The constructor binds the MainViewModel and hands this
 * window's dispatcher to the UIContext. Loaded restores the layout from editorlayout.json in the
 * project folder, or builds a default one, and Closing writes it back. Documents are added by
 * wrapping a view from an IViewFactory in a LayoutDocument tagged with its DocumentContext, then
 * placing it in the first document pane found. Before a saved layout is deserialized, every $type
 * in its JSON is checked against a narrow set of allowed types. W, A, S and D set scene movement
 * flags while held.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using Microsoft.CodeAnalysis;
using Toe.ContentPipeline.Urho3d;
using UrhoSharpEditor.Model;
using UrhoSharpEditor.View.Layout;
using UrhoSharpEditor.ViewFactory;
using UrhoSharpEditor.ViewModel;
using Xceed.Wpf.AvalonDock.Layout;
using System;

namespace UrhoSharpEditor.View
{
    public partial class MainWindow
    {
        /// <summary>
        /// The name is combined with the project folder, so each project keeps its own layout file.
        /// </summary>
        const string layoutFileName = "editorlayout.json";
        readonly IDocumentViewRegistry _viewRegistry;
        
        public MainWindow()
        {
            InitializeComponent();
        }

        public MainWindow(
            MainViewModel viewModel, 
            UIContext context, 
            IDocumentViewRegistry viewRegistry)
        {
            _viewRegistry = viewRegistry;

            InitializeComponent();

            DataContext = viewModel;
            // Stores this window's dispatcher in the injected UIContext, so holders of that
            // context can run work on this window's UI thread.
            context.Dispatcher = Dispatcher;
            Closing += (s, a) =>
            {
                // The layout is saved on Closing, while _layoutRoot still holds the open panes.
                SaveLayout();
            };
        }

        private MainViewModel ViewModel
        {
            get { return DataContext as MainViewModel; }
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            // The layout is restored on Loaded, after InitializeComponent has created _layoutRoot
            // and the DataContext supplies ProjectFolder.
            LoadLayout();
        }

        public void OpenDocument(DocumentContext context, IViewFactory factory)
        {
            var doc = new LayoutDocument();
            // The context is attached to the document, so code holding the LayoutDocument can
            // recover it through GetDocumentContext.
            Attrubutes.SetDocumentContext(doc, context);

            doc.Title = context.FileName;
            doc.Content = factory.CreateView();

            // If no document pane exists anywhere in the layout, a new pane is appended to the
            // root panel.
            var pane = FindFirstPane(_layoutRoot);
            if (pane == null)
            {
                _layoutRoot.RootPanel.Children.Add(pane = new LayoutDocumentPane());
            }
            pane.Children.Add(doc);
        }

        /// <summary>
        /// Searches depth-first in pre-order. It returns the container itself if it is a document
        /// pane, otherwise the first match among its children in order, and null when there is
        /// none.
        /// </summary>
        LayoutDocumentPane FindFirstPane(ILayoutContainer layoutRoot)
        {
            var pane = layoutRoot as LayoutDocumentPane;
            if (pane != null)
                return pane;

            foreach (var child in layoutRoot.Children)
            {
                var container = child as ILayoutContainer;
                if (container != null)
                {
                    pane = FindFirstPane(container);
                    if (pane != null)
                    {
                        return pane;
                    }
                }
            }

            return null;
        }

        private void LoadLayout()
        {
            // With a debugger attached, load errors propagate so they stop in the debugger;
            // otherwise they are logged. Both paths fall back to the default layout when there is
            // no file or loading failed.
            if (Debugger.IsAttached)
            {
                if (LoadLayoutImpl())
                    return;
            }
            else
            {
                try
                {
                    if (LoadLayoutImpl())
                        return;
                }
                catch (Exception exc)
                {
                    Console.Error.WriteLine(exc);
                }
            }

            CreateDefaultLayout();
        }

        private void CreateDefaultLayout()
        {
            // The vertical panel puts the project overview pane on top and the assets pane below
            // it.
            var layoutPanel = new LayoutPanel
            {
                Orientation = System.Windows.Controls.Orientation.Vertical
            };
            var docs = new LayoutDocumentPane();
            layoutPanel.Children.Add(docs);

            var assets = new LayoutDocumentPane();
            layoutPanel.Children.Add(assets);

            new DocumentContext(DocumentType.ProjectOverview).CreateDocument(_viewRegistry, docs);
            new DocumentContext(DocumentType.Assets).CreateDocument(_viewRegistry, assets);

            // Only the root panel's first child is replaced.
            if (_layoutRoot.RootPanel.Children.Count > 0)
            {
                _layoutRoot.RootPanel.Children.RemoveAt(0);
            }
            _layoutRoot.RootPanel.Children.Add(layoutPanel);
        }

        private bool LoadLayoutImpl()
        {
            var filePath = Path.Combine(ViewModel.ProjectFolder, layoutFileName);
            if (File.Exists(filePath))
            {
                var layout = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(filePath));
                // Every property in the whole JSON tree is checked before anything changes. A
                // rejected file therefore throws while the current layout is still intact, and
                // LoadLayout then builds the default.
                foreach (var property in layout.Descendants().OfType<Newtonsoft.Json.Linq.JProperty>())
                {
                    if (property.Name == "$type" && !IsLayoutTypeName((string)property.Value))
                    {
                        throw new Newtonsoft.Json.JsonSerializationException("Unexpected type in layout: " + property.Value);
                    }
                }

                // The existing panes are cleared only after validation has passed.
                while (_layoutRoot.RootPanel.Children.Count > 0)
                {
                    _layoutRoot.RootPanel.RemoveChildAt(0);
                }

                // The same serializer settings as saving are used, so the $type names written by
                // SaveLayoutImpl resolve on load.
                LayoutFactory.Deserialize(
                    _viewRegistry,
                    _layoutRoot,
                    layout.ToObject<SerializedLayoutRoot>(
                                  Newtonsoft.Json.JsonSerializer.Create(GetSerilizationSetting())));

                return true;
            }
            return false;
        }

        private static bool IsLayoutTypeName(string typeName)
        {
            // Only the layout assembly and the assembly of object are offered, matched by simple
            // name without regard to case. Any other assembly resolves to null. With throwOnError
            // false, GetType then returns null and the name is rejected.
            var type = Type.GetType(
                typeName,
                name => new[] { typeof(SerializedLayoutRoot).Assembly, typeof(object).Assembly }
                    .FirstOrDefault(a => string.Equals(a.GetName().Name, name.Name, StringComparison.OrdinalIgnoreCase)),
                null,
                false);
            return type != null && IsLayoutType(type);
        }

        /// <summary>
        /// Arrays are judged by their element type, and primitives and string are accepted. A
        /// generic type passes only if all its arguments pass and it comes from the layout assembly
        /// or System.Collections.Generic in the core assembly. For example, a List of strings
        /// passes. A List of any other core type fails, because that argument is neither primitive,
        /// string, nor a layout type.
        /// </summary>
        private static bool IsLayoutType(Type type)
        {
            if (type.IsArray)
                return IsLayoutType(type.GetElementType());
            if (type.IsPrimitive || type == typeof(string))
                return true;
            if (type.IsGenericType && !type.GetGenericArguments().All(IsLayoutType))
                return false;
            if (type.Assembly == typeof(SerializedLayoutRoot).Assembly)
                return true;
            return type.IsGenericType
                && type.Assembly == typeof(object).Assembly
                && type.Namespace == "System.Collections.Generic";
        }

        public void SaveLayout()
        {
            // Errors propagate under the debugger and are logged otherwise. Either way, the window
            // closes regardless.
            if (Debugger.IsAttached)
            {
                SaveLayoutImpl();
            }
            else
            {
                try
                {
                    SaveLayoutImpl();
                }
                catch (Exception exc)
                {
                    Console.Error.WriteLine(exc);
                }
            }
        }

        private void SaveLayoutImpl()
        {
            LayoutFactory.Serialize(_layoutRoot);

            // FileMode.Create creates or truncates the file. FileShare.Read still lets other
            // readers open it during the write.
            using (var stream = File.Open(
                Path.Combine(ViewModel.ProjectFolder, layoutFileName),
                FileMode.Create,
                FileAccess.Write,
                FileShare.Read))
            {
                var serializeObject = Newtonsoft.Json.JsonConvert
                              .SerializeObject(
                              LayoutFactory.Serialize(_layoutRoot),
                              GetSerilizationSetting());
                // The text is encoded as UTF-8 without a byte order mark.
                var encoded = new UTF8Encoding(false).GetBytes(serializeObject);
                stream.Write(encoded, 0, encoded.Length);
            }
        }

        Newtonsoft.Json.JsonSerializerSettings GetSerilizationSetting()
        {
            // TypeNameHandling.Auto writes $type only where the runtime type differs from the
            // declared one. These are exactly the names that LoadLayoutImpl validates.
            return new Newtonsoft.Json.JsonSerializerSettings()
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
        }

        /// <summary>
        /// Pressing a movement key starts that direction; other keys are ignored.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Each key sets its own flag, so holding two keys moves in both directions at once.
            // Key repeat just sets true again.
            switch (e.Key)
            {
                case Key.A:
                    ViewModel.Scene.MoveLeft = true;
                    break;
                case Key.D:
                    ViewModel.Scene.MoveRight = true;
                    break;
                case Key.W:
                    ViewModel.Scene.MoveForward = true;
                    break;
                case Key.S:
                    ViewModel.Scene.MoveBackwards = true;
                    break;
            }
        }

        private void HandleKeyUp(object sender, KeyEventArgs e)
        {
            // Only the released key's flag is cleared, so other held keys keep moving.
            switch (e.Key)
            {
                case Key.A:
                    ViewModel.Scene.MoveLeft = false;
                    break;
                case Key.D:
                    ViewModel.Scene.MoveRight = false;
                    break;
                case Key.W:
                    ViewModel.Scene.MoveForward = false;
                    break;
                case Key.S:
                    ViewModel.Scene.MoveBackwards = false;
                    break;
            }
        }
    }
}
