/*
 * Emits the C# code-behind for the UWP application class as a single string. Only the namespace
 * varies; it is ProjectOptions.DefaultNamespace with ".UWP" appended. The emitted App hooks
 * Suspending in its constructor, builds a root Frame on first launch, navigates it to MainPage,
 * and throws when page navigation fails. The text pairs with UWPApp, whose x:Class names the same
 * partial class, and with UWPMainPageCode, which supplies the MainPage type it navigates to.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using System.Linq;
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPAppCode : UWPAppCodeBase, IFileTemplate
    {
        #line hidden
        /// <summary>
        /// Keeps the options for TransformText and checks nothing, so a null ProjectOptions only
        /// fails when TransformText dereferences it.
        /// </summary>
        public UWPAppCode(ProjectOptions args)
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
            // The emitted using list covers the Windows.UI.Xaml, activation and navigation
            // namespaces that the class refers to, such as Frame, LaunchActivatedEventArgs and
            // SuspendingEventArgs.
            this.Write("using System;\r\nusing System.Collections.Generic;\r\nusing System.IO;\r\nusing System.Linq;\r\nusing System.Runtime.InteropServices.WindowsRuntime;\r\nusing Windows.ApplicationModel;\r\nusing Windows.ApplicationModel.Activation;\r\nusing Windows.Foundation;\r\nusing Windows.Foundation.Collections;\r\nusing Windows.UI.Xaml;\r\nusing Windows.UI.Xaml.Controls;\r\nusing Windows.UI.Xaml.Controls.Primitives;\r\nusing Windows.UI.Xaml.Data;\r\nusing Windows.UI.Xaml.Input;\r\nusing Windows.UI.Xaml.Media;\r\nusing Windows.UI.Xaml.Navigation;\r\n\r\nnamespace ");
            // DefaultNamespace "Game" yields namespace Game.UWP. It must equal the prefix in
            // UWPApp's x:Class and in UWPManifest's EntryPoint (Game.UWP.App), or the partial
            // classes and the package entry point will not line up.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            // In the emitted OnLaunched, an existing Frame in Window.Current.Content skips setup,
            // so a relaunch only activates the window. Navigation to MainPage happens only when
            // the launch is not a prelaunch and the frame has no content yet.
            // Window.Current.Activate is likewise skipped during prelaunch. The suspension handler
            // takes a deferral and completes it at once, so suspension is never held up.
            this.Write(".UWP\r\n{\r\n    /// <summary>\r\n    /// Provides application-specific behavior to supplement the default Application class.\r\n    /// </summary>\r\n    sealed partial class App : Windows.UI.Xaml.Application\r\n    {\r\n        /// <summary>\r\n        /// Initializes the singleton application object.  This is the first line of authored code\r\n        /// executed, and as such is the logical equivalent of main() or WinMain().\r\n        /// </summary>\r\n        public App()\r\n        {\r\n            this.InitializeComponent();\r\n            this.Suspending += OnSuspending;\r\n        }\r\n\r\n        /// <summary>\r\n        /// Invoked when the application is launched normally by the end user.  Other entry points\r\n        /// will be used such as when the application is launched to open a specific file.\r\n        /// </summary>\r\n        /// <param name=\"e\">Details about the launch request and process.</param>\r\n        protected override void OnLaunched(LaunchActivatedEventArgs e)\r\n        {\r\n#if DEBUG\r\n            if (System.Diagnostics.Debugger.IsAttached)\r\n            {\r\n                this.DebugSettings.EnableFrameRateCounter = true;\r\n            }\r\n#endif\r\n            Frame rootFrame = Window.Current.Content as Frame;\r\n\r\n            // Do not repeat app initialization when the Window already has content,\r\n            // just ensure that the window is active\r\n            if (rootFrame == null)\r\n            {\r\n                // Create a Frame to act as the navigation context and navigate to the first page\r\n                rootFrame = new Frame();\r\n\r\n                rootFrame.NavigationFailed += OnNavigationFailed;\r\n\r\n                if (e.PreviousExecutionState == ApplicationExecutionState.Terminated)\r\n                {\r\n                    //TODO: Load state from previously suspended application\r\n                }\r\n\r\n                // Place the frame in the current Window\r\n                Window.Current.Content = rootFrame;\r\n            }\r\n\r\n            if (e.PrelaunchActivated == false)\r\n            {\r\n                if (rootFrame.Content == null)\r\n                {\r\n                    // When the navigation stack isn\'t restored navigate to the first page,\r\n                    // configuring the new page by passing required information as a navigation\r\n                    // parameter\r\n                    rootFrame.Navigate(typeof(MainPage), e.Arguments);\r\n                }\r\n                // Ensure the current window is active\r\n                Window.Current.Activate();\r\n            }\r\n        }\r\n\r\n        /// <summary>\r\n        /// Invoked when Navigation to a certain page fails\r\n        /// </summary>\r\n        /// <param name=\"sender\">The Frame which failed navigation</param>\r\n        /// <param name=\"e\">Details about the navigation failure</param>\r\n        void OnNavigationFailed(object sender, NavigationFailedEventArgs e)\r\n        {\r\n            throw new Exception(\"Failed to load Page \" + e.SourcePageType.FullName);\r\n        }\r\n\r\n        /// <summary>\r\n        /// Invoked when application execution is being suspended.  Application state is saved\r\n        /// without knowing whether the application will be terminated or resumed with the contents\r\n        /// of memory still intact.\r\n        /// </summary>\r\n        /// <param name=\"sender\">The source of the suspend request.</param>\r\n        /// <param name=\"e\">Details about the suspend request.</param>\r\n        private void OnSuspending(object sender, SuspendingEventArgs e)\r\n        {\r\n            var deferral = e.SuspendingOperation.GetDeferral();\r\n            //TODO: Save application state and stop any background activity\r\n            deferral.Complete();\r\n        }\r\n    }\r\n}\r\n");
            // The fragments come back as one string, in the order they were written.
            return this.GenerationEnvironment.ToString();
        }
    }
}
