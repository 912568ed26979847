/*
 * Writes a small MSBuild file that imports the UrhoSharp package's uap10.0 targets from the local
 * NuGet package folder. The package version comes from SolutionGenerator.UrhoSharpVersion.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPNugetTargets : UWPNugetTargetsBase, IFileTemplate
    {
        #line hidden
        public UWPNugetTargets(ProjectOptions args, SolutionGenerator solution)
        {
            _args = args;
			_solution = solution;
        }

        #region Initialization

        private readonly ProjectOptions _args;
		private readonly SolutionGenerator _solution;
        #endregion
#pragma warning restore 1591

        /// <summary>
        /// Create the template output
        /// </summary>
        public virtual string TransformText()
        {
            // NuGetPackageRoot defaults to the .nuget\packages folder under the user profile only
            // when nothing else has set it.
            this.Write("<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"?>\r\n<Project ToolsVersion=\"14.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\r\n  <PropertyGroup Condition=\"\'$(NuGetPackageRoot)\' == \'\'\">\r\n    <NuGetPackageRoot>$(UserProfile)\\.nuget\\packages\\</NuGetPackageRoot>\r\n  </PropertyGroup>\r\n  <ImportGroup>\r\n    <Import Project=\"$(NuGetPackageRoot)\\UrhoSharp");
            this.Write(this.ToStringHelper.ToStringWithCulture("\\"+_solution.UrhoSharpVersion));
            this.Write("\\build\\uap10.0\\UrhoSharp.targets\" Condition=\"Exists(\'$(NuGetPackageRoot)\\UrhoSharp");
            this.Write(this.ToStringHelper.ToStringWithCulture("\\"+_solution.UrhoSharpVersion));
            this.Write("\\build\\uap10.0\\UrhoSharp.targets\')\" />\r\n  </ImportGroup>\r\n</Project>");
            return this.GenerationEnvironment.ToString();
        }
    }
}
