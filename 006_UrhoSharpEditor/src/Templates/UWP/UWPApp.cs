/*
 * Builds the XAML markup of the UWP application object as one string. It joins fixed fragments
 * with ProjectOptions.DefaultNamespace, which is spliced in twice. The constructor only stores the
 * options, and TransformText reads them when it is called.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPApp : UWPAppBase, IFileTemplate
    {
        #line hidden
        public UWPApp(ProjectOptions args)
        {
            _args = args;
        }

        #region Initialization

        private readonly ProjectOptions _args;
        #endregion
#pragma warning restore 1591

        /// <summary>
        /// Create the template output
        /// </summary>
        public virtual string TransformText()
        {
            this.Write("<Application\r\n    x:Class=\"");
            // With DefaultNamespace "Game" the class becomes Game.UWP.App. That has to match the
            // namespace and class that UWPAppCode emits for the partial App code-behind, or the
            // markup and code will not form one class.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP.App\"\r\n    xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\r\n    xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"\r\n    xmlns:local=\"using:");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP\"\r\n    RequestedTheme=\"Light\">\r\n\r\n</Application>\r\n");
            return this.GenerationEnvironment.ToString();
        }
    }
}
