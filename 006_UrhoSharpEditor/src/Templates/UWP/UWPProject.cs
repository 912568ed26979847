/*
 * Emits the project.json that restores NuGet packages for the UWP head for the uap10.0 framework.
 * It pins the UWP platform package to a fixed version and takes the UrhoSharp version from
 * SolutionGenerator.UrhoSharpVersion.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPProject : UWPProjectBase, IFileTemplate
    {
        #line hidden
        public UWPProject(ProjectOptions args, SolutionGenerator solution)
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
            this.Write("{\r\n  \"dependencies\": {\r\n    \"Microsoft.NETCore.UniversalWindowsPlatform\": \"5.1.0\",\r\n    \"UrhoSharp\": \"");
            // Because UWPNugetTargets also reads UrhoSharpVersion, the restored package matches
            // the targets path it imports. The runtimes list covers arm, x86 and x64, each in a
            // plain and an -aot form.
            this.Write(this.ToStringHelper.ToStringWithCulture(_solution.UrhoSharpVersion));
            this.Write("\"\r\n  },\r\n  \"frameworks\": {\r\n    \"uap10.0\": {}\r\n  },\r\n  \"runtimes\": {\r\n    \"win10-arm\": {},\r\n    \"win10-arm-aot\": {},\r\n    \"win10-x86\": {},\r\n    \"win10-x86-aot\": {},\r\n    \"win10-x64\": {},\r\n    \"win10-x64-aot\": {}\r\n  }\r\n}");
            return this.GenerationEnvironment.ToString();
        }
    }
}
