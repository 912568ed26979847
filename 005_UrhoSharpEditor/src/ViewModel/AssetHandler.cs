/*
 * Holds the project document passed at construction, which file view models use to turn full paths
 * into project-relative ones.
 */
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.ViewModel
{
	public class AssetHandler
	{
		private readonly SceneViewModel _sceneViewModel;

		public AssetHandler(ProjectDocument projectDocument, SceneViewModel sceneViewModel)
		{
			ProjectDocument = projectDocument;
			_sceneViewModel = sceneViewModel;
		}

		public ProjectDocument ProjectDocument { get; }
	}
}
