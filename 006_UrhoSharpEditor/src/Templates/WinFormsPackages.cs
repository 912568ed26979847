using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// The package list of the core and of each platform project: UrhoSharp at the solution's
	/// version, restored into the solution's packages folder.
	/// </summary>
	public class WinFormsPackages : IFileTemplate
	{
		private readonly SolutionGenerator _solution;

		public WinFormsPackages (ProjectOptions args, SolutionGenerator solution)
		{
			_solution = solution;
		}

		public string TransformText ()
		{
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<packages>
				  <package id="UrhoSharp" version="{{_solution.UrhoSharpVersion}}" />
				</packages>

				""";
		}
	}
}
