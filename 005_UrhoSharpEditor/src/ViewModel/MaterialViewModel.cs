/*
 * View model for the material editor. It lists every .mdl file under the project data folder as a
 * preview model. Once a nonzero window handle arrives, it starts a MaterialEditorApplication that
 * renders into that window. The nested application builds a small scene with a zone, a model node
 * showing the material and a camera; SelectedModel is forwarded to it, or kept for it until it
 * exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Urho;
using UrhoSharpEditor.ViewFactory;
using Material = Urho.Material;
using Model = Urho.Model;

namespace UrhoSharpEditor.ViewModel
{
	public class MaterialViewModel : DocumentViewModel
	{
		private MaterialEditorApplication _application;
		private string _selectedModel;
		private IntPtr _windowHandle;

		public MaterialViewModel(Model.ProjectDocument project, DocumentContext context) : base(project, context)
		{
			// Drops everything up to the first slash or backslash: Materials/Stone.xml gives
			// Stone.xml, and a/b/c.xml gives b/c.xml. A name with no separator stays whole, since
			// -1 + 1 is 0.
			MaterialName = Context.FileName.Substring(Context.FileName.IndexOfAny(new[] {'/', '\\'}) + 1);
			// Searches all subdirectories; a missing data folder makes Directory.GetFiles throw
			// here.
			Models = Directory.GetFiles(Project.DataFolder, "*.mdl", SearchOption.AllDirectories)
				.Select(Project.GetDataPath).ToList();
		}

		public Material Material { get; set; }
		public string MaterialName { get; set; }
		public ICollection<string> Models { get; set; }

		/// <summary>
		/// Raises no change notification; the value is passed to the application when one is
		/// created later.
		/// </summary>
		public string SelectedModel
		{
			get => _selectedModel;
			set
			{
				_selectedModel = value;
				if (_application != null)
				{
					_application.ModelName = _selectedModel;
				}
			}
		}


		public IntPtr WindowHandle
		{
			get => _windowHandle;
			set
			{
				// Set returns true only for a different handle, so assigning the same handle does
				// not rebuild the application.
				if (Set("WindowHandle", ref _windowHandle, value))
				{
					CreateSurface();
				}
			}
		}

		public MaterialEditorApplication App => _application;

		private void CreateSurface()
		{
			if (WindowHandle == IntPtr.Zero)
			{
				return;
			}
			var options = new ApplicationOptions(Project.DataFolder)
			{
				ExternalWindow = WindowHandle,
				LimitFps = true
			};

			// A new handle replaces the application, so the one on the old handle is stopped.
			_application?.Exit();
			_application = new MaterialEditorApplication(options)
			{
				MateralName = MaterialName,
				Models = Models,
				ModelName = _selectedModel
			};
		}

		public class MaterialEditorApplication : Model.BaseEditorApplication
		{
			private string _modelName;

			public MaterialEditorApplication(ApplicationOptions options) : base(options)
			{
			}

			public MaterialEditorApplication(IntPtr handle) : base(handle)
			{
			}

			public MaterialEditorApplication(UrhoObjectFlag emptyFlag) : base(emptyFlag)
			{
			}

			public string MateralName { get; set; }


			public string ModelName
			{
				get => _modelName;
				set
				{
					// Reloads only on a real change. A missing model leaves the node without a
					// model and without a material. Before Start the name is only kept.
					if (_modelName != value)
					{
						_modelName = value;
						if (StaticModel == null)
						{
							return;
						}
						StaticModel.Model = ResourceCache.GetModel(_modelName, false);
						if (StaticModel.Model != null)
						{
							StaticModel.SetMaterial(ResourceCache.GetMaterial(MateralName));
						}
					}
				}
			}

			protected override void Start()
			{
				base.Start();
				CreateScene();
			}

			private void CreateScene()
			{
				Scene = new Scene();
				// Urho renders a scene's drawables only through an Octree component.
				Scene.CreateComponent<Octree>();
				var zone = Scene.CreateChild("Zone").CreateComponent<Zone>();
				zone.AmbientColor = new Color(1f, 1f, 1f, 1f);
				zone.FogColor = new Color(0.5f, 0.5f, 0.7f, 1.0f);
				zone.FogStart = 100.0f;
				zone.FogEnd = 300.0f;
				// The zone's box, -1000 to 1000 on each axis, encloses the whole preview, so its
				// white ambient light and its fog from 100 to 300 apply to the model.
				zone.SetBoundingBox(new BoundingBox(-1000, 1000));

				ModelNode = Scene.CreateChild("Model");
				StaticModel = ModelNode.CreateComponent<StaticModel>();
				// With no models found, the node stays empty. A model chosen before Start is shown
				// in place of the first one.
				if (Models.Count > 0)
				{
					var modelName = _modelName ?? Models.First();
					// Clearing the field first lets the ModelName setter see a change and load the
					// model, even when the name was already stored before Start.
					_modelName = null;
					ModelName = modelName;
				}
				CameraNode = new Node();
				var camera = CameraNode.CreateComponent<Camera>();
				// Matches FogEnd, so nothing past full fog is drawn.
				camera.FarClip = 300;
				Renderer.SetViewport(0, new Viewport(Context, Scene, camera, null));
				CameraNode.Position = new Vector3(0, 0, -10f);
			}

			public StaticModel StaticModel { get; set; }
			public Node ModelNode { get; set; }
			public Scene Scene { get; set; }
			public ICollection<string> Models { get; set; }
		}
	}
}
