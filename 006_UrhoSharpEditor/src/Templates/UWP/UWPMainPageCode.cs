/*
 * Emits the C# code-behind for MainPage as one string. DefaultNamespace sets the namespace, and
 * ProjectName names the assembly to load. On construction, the emitted page loads that assembly
 * and picks a concrete Urho Application subclass. It starts that subclass in the UrhoSurface once
 * the page has loaded.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using System.Linq;
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPMainPageCode : UWPMainPageCodeBase, IFileTemplate
    {
        #line hidden
        public UWPMainPageCode(ProjectOptions args)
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
            this.Write("using System;\r\nusing System.Diagnostics;\r\nusing System.Linq;\r\nusing System.Reflection;\r\nusing Windows.UI.Xaml.Controls;\r\nusing Urho;\r\n\r\nnamespace ");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP\r\n{\r\n\t/// <summary>\r\n\t/// An empty page that can be used on its own or navigated to within a Frame.\r\n\t/// </summary>\r\n\tpublic sealed partial class MainPage : Page\r\n\t{\r\n\t\tApplication currentApplication;\r\n\t\tType selectedGameType;\r\n\r\n\t\tpublic MainPage()\r\n\t\t{\r\n\t\t\tInitializeComponent();\r\n\t\t    selectedGameType = Assembly.Load(new AssemblyName(\"");
            // ProjectName must be the assembly name of the portable game project, for example
            // Game. The emitted First call throws if that assembly has no non-abstract Application
            // subclass. If there are several, it takes whichever GetTypes lists first.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.ProjectName));
            // The emitted RunGame exits any running Application before starting the next. It
            // passes "Data" as the asset path, turns on windowed mode when a debugger is attached,
            // and limits the frame rate.
            this.Write("\"))\r\n                .GetTypes()\r\n                .Where(_ => _.GetTypeInfo().IsSubclassOf(typeof(Application)))\r\n\t\t\t\t.First(_ => !_.GetTypeInfo().IsAbstract);\r\n\t\t\tDataContext = this;\r\n\t\t\tLoaded += (s, e) => RunGame(selectedGameType);\r\n\t\t}\r\n\r\n\t\tpublic void RunGame(Type value)\r\n\t\t{\r\n\t\t\tcurrentApplication?.Exit();\r\n\t\t\t//at this moment, UWP supports assets only in pak files (see PackageTool)\r\n\t\t\tcurrentApplication = UrhoSurface.Run(value, new ApplicationOptions(\"Data\") {WindowedMode = Debugger.IsAttached, LimitFps = true});\r\n\t\t}\r\n\t}\r\n}\r\n");
            return this.GenerationEnvironment.ToString();
        }
    }
}
