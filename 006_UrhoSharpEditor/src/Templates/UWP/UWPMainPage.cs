/*
 * Builds the MainPage XAML markup for the UWP head as one string, with DefaultNamespace placed in
 * the x:Class and the local mapping. The page holds only a UrhoSurface from the Urho.UWP
 * namespace, with no margin or padding.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPMainPage : UWPMainPageBase, IFileTemplate
    {
        #line hidden
        public UWPMainPage(ProjectOptions args)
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
            this.Write("<Page\r\n    x:Class=\"");
            // x:Class becomes <DefaultNamespace>.UWP.MainPage, e.g. Game.UWP.MainPage. It must
            // match the partial class that UWPMainPageCode emits.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP.MainPage\"\r\n    xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\r\n    xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"\r\n    xmlns:local=\"using:");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            // x:Name="UrhoSurface" creates the field on which the emitted code-behind calls
            // UrhoSurface.Run, so renaming it here breaks RunGame.
            this.Write(".UWP\"\r\n    xmlns:d=\"http://schemas.microsoft.com/expression/blend/2008\"\r\n    xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\"\r\n    xmlns:uwp=\"using:Urho.UWP\"\r\n    mc:Ignorable=\"d\">\r\n\r\n\t<uwp:UrhoSurface x:Name=\"UrhoSurface\" Margin=\"0\" Padding=\"0\"/>\r\n</Page>\r\n");
            return this.GenerationEnvironment.ToString();
        }
    }
}
