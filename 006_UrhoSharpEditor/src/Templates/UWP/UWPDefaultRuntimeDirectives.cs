/*
 * Produces the .NET Native runtime directives XML for the UWP project as fixed text with nothing
 * substituted, so the output is the same whatever options are passed. Its one Application entry,
 * an Assembly named "*Application*" with Dynamic="Required All", keeps reflection metadata for all
 * assemblies in the package. That metadata is what lets reflection, such as the GetTypes scan in
 * the emitted MainPage, see the game's types in Release builds that use the native toolchain.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPDefaultRuntimeDirectives : UWPDefaultRuntimeDirectivesBase, IFileTemplate
    {
        #line hidden
        public UWPDefaultRuntimeDirectives(ProjectOptions args)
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
            // The leading XML comment is copied into the output as it stands. Application-specific
            // directives go where the placeholder comment sits inside Application. UWPLibrary
            // lists the result as the Properties\Default.rd.xml content item.
            this.Write("<!--\r\n    This file contains Runtime Directives used by .NET Native. The defaults here are suitable for most\r\n    developers. However, you can modify these parameters to modify the behavior of the .NET Native\r\n    optimizer.\r\n\r\n    Runtime Directives are documented at http://go.microsoft.com/fwlink/?LinkID=391919\r\n\r\n    To fully enable reflection for App1.MyClass and all of its public/private members\r\n    <Type Name=\"App1.MyClass\" Dynamic=\"Required All\"/>\r\n\r\n    To enable dynamic creation of the specific instantiation of AppClass<T> over System.Int32\r\n    <TypeInstantiation Name=\"App1.AppClass\" Arguments=\"System.Int32\" Activate=\"Required Public\" />\r\n\r\n    Using the Namespace directive to apply reflection policy to all the types in a particular namespace\r\n    <Namespace Name=\"DataClasses.ViewModels\" Seralize=\"All\" />\r\n-->\r\n\r\n<Directives xmlns=\"http://schemas.microsoft.com/netfx/2013/01/metadata\">\r\n  <Application>\r\n    <!--\r\n      An Assembly element with Name=\"*Application*\" applies to all assemblies in\r\n      the application package. The asterisks are not wildcards.\r\n    -->\r\n    <Assembly Name=\"*Application*\" Dynamic=\"Required All\" />\r\n    \r\n    \r\n    <!-- Add your application specific runtime directives here. -->\r\n\r\n\r\n  </Application>\r\n</Directives>");
            return this.GenerationEnvironment.ToString();
        }
    }
}
