/*
 * Builds the Package.appxmanifest XML for the UWP head as one string. DefaultNamespace is the only
 * varying value and is used four times. The package identity, phone identity, publisher, version,
 * logos and the single internetClient capability are fixed text, so every project produced from it
 * shares those identity values.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPManifest : UWPManifestBase, IFileTemplate
    {
        #line hidden
        public UWPManifest(ProjectOptions args)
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
            this.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n\r\n<Package\r\n  xmlns=\"http://schemas.microsoft.com/appx/manifest/foundation/windows10\"\r\n  xmlns:mp=\"http://schemas.microsoft.com/appx/2014/phone/manifest\"\r\n  xmlns:uap=\"http://schemas.microsoft.com/appx/manifest/uap/windows10\"\r\n  IgnorableNamespaces=\"uap mp\">\r\n\r\n  <Identity\r\n    Name=\"c35a2e49-fae8-4f76-b75e-d236747202a5\"\r\n    Publisher=\"CN=Urho\"\r\n    Version=\"1.0.0.0\" />\r\n\r\n  <mp:PhoneIdentity PhoneProductId=\"c35a2e49-fae8-4f76-b75e-d236747202a5\" PhonePublisherId=\"00000000-0000-0000-0000-000000000000\"/>\r\n\r\n  <Properties>\r\n    <DisplayName>");
            // With DefaultNamespace "Game", the display name, the tile display name and the
            // description all read Game.UWP.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            // $targetnametoken$ is left literal so the packaging build can replace it with the
            // project's output name.
            this.Write(".UWP</DisplayName>\r\n    <PublisherDisplayName>Urho</PublisherDisplayName>\r\n    <Logo>Assets\\StoreLogo.png</Logo>\r\n  </Properties>\r\n\r\n  <Dependencies>\r\n    <TargetDeviceFamily Name=\"Windows.Universal\" MinVersion=\"10.0.0.0\" MaxVersionTested=\"10.0.0.0\" />\r\n  </Dependencies>\r\n\r\n  <Resources>\r\n    <Resource Language=\"x-generate\"/>\r\n  </Resources>\r\n\r\n  <Applications>\r\n    <Application Id=\"App\"\r\n      Executable=\"$targetnametoken$.exe\"\r\n      EntryPoint=\"");
            // EntryPoint becomes Game.UWP.App in that example. It must name the App class that
            // UWPAppCode emits, or activation cannot find the class.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP.App\">\r\n      <uap:VisualElements\r\n        DisplayName=\"");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP\"\r\n        Square150x150Logo=\"Assets\\Square150x150Logo.png\"\r\n        Square44x44Logo=\"Assets\\Square44x44Logo.png\"\r\n        Description=\"");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            // The logo and splash paths here name unqualified files, while UWPLibrary lists the
            // .scale-200 variants. Package resource lookup resolves the plain name to the scaled
            // file.
            this.Write(".UWP\"\r\n        BackgroundColor=\"transparent\">\r\n        <uap:DefaultTile Wide310x150Logo=\"Assets\\Wide310x150Logo.png\"/>\r\n        <uap:SplashScreen Image=\"Assets\\SplashScreen.png\" />\r\n      </uap:VisualElements>\r\n    </Application>\r\n  </Applications>\r\n\r\n  <Capabilities>\r\n    <Capability Name=\"internetClient\" />\r\n  </Capabilities>\r\n</Package>");
            return this.GenerationEnvironment.ToString();
        }
    }
}
