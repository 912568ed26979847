/*
 * Writes the MSBuild project file for the UWP head as one string, combining fixed XML with values
 * from ProjectOptions and SolutionGenerator. ProjectOptions supplies this project's GUID, the root
 * namespace, the assembly and certificate names, and the GUID of the referenced portable project.
 * SolutionGenerator.Data drives a loop that adds one linked Content item per entry. The item
 * groups name App.xaml, MainPage.xaml, their .cs files, Package.appxmanifest, project.json and
 * Properties\Default.rd.xml, the files whose text the sibling UWP classes produce.
 */
#pragma warning disable 1591

namespace UrhoSharpEditor.Templates.UWP {
    using UrhoSharpEditor.Model;
    
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "14.0.0.0")]
    public class UWPLibrary : UWPLibraryBase, IFileTemplate
    {
        #line hidden
        /// <summary>
        /// Both arguments are stored as they are. _solution is read only for its Data list, so the
        /// resources are whatever Data holds when TransformText runs, not when the object is built.
        /// </summary>
        public UWPLibrary(ProjectOptions args, SolutionGenerator solution)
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
            // Configuration and Platform fall back to Debug and x86 when the build does not set
            // them, so a plain command-line build targets Debug|x86.
            this.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Project ToolsVersion=\"14.0\" DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\r\n  <Import Project=\"$(MSBuildExtensionsPath)\\$(MSBuildToolsVersion)\\Microsoft.Common.props\" Condition=\"Exists('$(MSBuildExtensionsPath)\\$(MSBuildToolsVersion)\\Microsoft.Common.props')\" />\r\n  <PropertyGroup>\r\n    <Configuration Condition=\" '$(Configuration)' == '' \">Debug</Configuration>\r\n    <Platform Condition=\" '$(Platform)' == '' \">x86</Platform>\r\n    <ProjectGuid>");
            // ToString("B") puts the GUID in braces with hyphens, and ToUpper makes its hex digits
            // uppercase. For example, a Guid printing as 1a2b3c4d-... becomes {1A2B3C4D-...}.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.UWPLibraryId.ToString("B").ToUpper()));
            this.Write("</ProjectGuid>\r\n    <OutputType>AppContainerExe</OutputType>\r\n    <AppDesignerFolder>Properties</AppDesignerFolder>\r\n    <RootNamespace>");
            // RootNamespace comes from DefaultNamespace but AssemblyName comes from ProjectName.
            // With namespace "Game.Core" and project "Game", the root namespace is Game.Core.UWP
            // and the assembly is Game.UWP.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.DefaultNamespace));
            this.Write(".UWP</RootNamespace>\r\n    <AssemblyName>");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.ProjectName));
            // The certificate key file name is also derived from ProjectName, e.g. Game.Key.pfx.
            // The same name is repeated in a None item further down, and both must match the
            // certificate file beside the project.
            this.Write(".UWP</AssemblyName>\r\n    <DefaultLanguage>en-US</DefaultLanguage>\r\n    <TargetPlatformIdentifier>UAP</TargetPlatformIdentifier>\r\n    <TargetPlatformVersion>10.0.10240.0</TargetPlatformVersion>\r\n    <TargetPlatformMinVersion>10.0.10240.0</TargetPlatformMinVersion>\r\n    <MinimumVisualStudioVersion>14</MinimumVisualStudioVersion>\r\n    <FileAlignment>512</FileAlignment>\r\n    <ProjectTypeGuids>{A5A43C5B-DE2A-4C0C-9213-0A381AF9435A};{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}</ProjectTypeGuids>\r\n    <PackageCertificateKeyFile>");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.ProjectName));
            // Six configuration blocks follow: Debug and Release for each of x86, ARM and x64.
            // Only the Release blocks turn on Optimize and UseDotNetNativeToolchain. Only the
            // Debug blocks define DEBUG, which the #if DEBUG frame-rate counter in the emitted App
            // depends on.
            this.Write(".Key.pfx</PackageCertificateKeyFile>\r\n  </PropertyGroup>\r\n  <PropertyGroup Condition=\"\'$(Configuration)|$(Platform)\' == \'Debug|x86\'\">\r\n    <DebugSymbols>true</DebugSymbols>\r\n    <OutputPath>bin\\x86\\Debug\\</OutputPath>\r\n    <DefineConstants>DEBUG;TRACE;NETFX_CORE;WINDOWS_UWP</DefineConstants>\r\n    <NoWarn>;2008</NoWarn>\r\n    <DebugType>full</DebugType>\r\n    <PlatformTarget>x86</PlatformTarget>\r\n    <UseVSHostingProcess>false</UseVSHostingProcess>\r\n    <ErrorReport>prompt</ErrorReport>\r\n    <Prefer32Bit>true</Prefer32Bit>\r\n  </PropertyGroup>\r\n  <PropertyGroup Condition=\"\'$(Configuration)|$(Platform)\' == \'Release|x86\'\">\r\n    <OutputPath>bin\\x86\\Release\\</OutputPath>\r\n    <DefineConstants>TRACE;NETFX_CORE;WINDOWS_UWP</DefineConstants>\r\n    <Optimize>true</Optimize>\r\n    <NoWarn>;2008</NoWarn>\r\n    <DebugType>pdbonly</DebugType>\r\n    <PlatformTarget>x86</PlatformTarget>\r\n    <UseVSHostingProcess>false</UseVSHostingProcess>\r\n    <ErrorReport>prompt</ErrorReport>\r\n    <Prefer32Bit>true</Prefer32Bit>\r\n    <UseDotNetNativeToolchain>true</UseDotNetNativeToolchain>\r\n  </PropertyGroup>\r\n  <PropertyGroup Condition=\"\'$(Configuration)|$(Platform)\' == \'Debug|ARM\'\">\r\n    <DebugSymbols>true</DebugSymbols>\r\n    <OutputPath>bin\\ARM\\Debug\\</OutputPath>\r\n    <DefineConstants>DEBUG;TRACE;NETFX_CORE;WINDOWS_UWP</DefineConstants>\r\n    <NoWarn>;2008</NoWarn>\r\n    <DebugType>full</DebugType>\r\n    <PlatformTarget>ARM</PlatformTarget>\r\n    <UseVSHostingProcess>false</UseVSHostingProcess>\r\n    <ErrorReport>prompt</ErrorReport>\r\n    <Prefer32Bit>true</Prefer32Bit>\r\n  </PropertyGroup>\r\n  <PropertyGroup Condition=\"\'$(Configuration)|$(Platform)\' == \'Release|ARM\'\">\r\n    <OutputPath>bin\\ARM\\Release\\</OutputPath>\r\n    <DefineConstants>TRACE;NETFX_CORE;WINDOWS_UWP</DefineConstants>\r\n    <Optimize>true</Optimize>\r\n    <NoWarn>;2008</NoWarn>\r\n    <DebugType>pdbonly</DebugType>\r\n    <PlatformTarget>ARM</PlatformTarget>\r\n    <UseVSHostingProcess>false</UseVSHostingProcess>\r\n    <ErrorReport>prompt</ErrorReport>\r\n    <Prefer32Bit>true</Prefer32Bit>\r\n    <UseDotNetNativeToolchain>true</UseDotNetNativeToolchain>\r\n  </PropertyGroup>\r\n  <PropertyGroup Condition=\"\'$(Configuration)|$(Platform)\' == \'Debug|x64\'\">\r\n    <DebugSymbols>true</DebugSymbols>\r\n    <OutputPath>bin\\x64\\Debug\\</OutputPath>\r\n    <DefineConstants>DEBUG;TRACE;NETFX_CORE;WINDOWS_UWP</DefineConstants>\r\n    <NoWarn>;2008</NoWarn>\r\n    <DebugType>full</DebugType>\r\n    <PlatformTarget>x64</PlatformTarget>\r\n    <UseVSHostingProcess>false</UseVSHostingProcess>\r\n    <ErrorReport>prompt</ErrorReport>\r\n    <Prefer32Bit>true</Prefer32Bit>\r\n  </PropertyGroup>\r\n  <PropertyGroup Condition=\"\'$(Configuration)|$(Platform)\' == \'Release|x64\'\">\r\n    <OutputPath>bin\\x64\\Release\\</OutputPath>\r\n    <DefineConstants>TRACE;NETFX_CORE;WINDOWS_UWP</DefineConstants>\r\n    <Optimize>true</Optimize>\r\n    <NoWarn>;2008</NoWarn>\r\n    <DebugType>pdbonly</DebugType>\r\n    <PlatformTarget>x64</PlatformTarget>\r\n    <UseVSHostingProcess>false</UseVSHostingProcess>\r\n    <ErrorReport>prompt</ErrorReport>\r\n    <Prefer32Bit>true</Prefer32Bit>\r\n    <UseDotNetNativeToolchain>true</UseDotNetNativeToolchain>\r\n  </PropertyGroup>\r\n  <ItemGroup>\r\n    <!-- A reference to the entire .Net Framework and Windows SDK are automatically included -->\r\n");

            // Each entry of _solution.Data becomes a Content item linked from two folders up and
            // copied to the output only when newer. For example, the entry "Data.pak" yields
            // Include="..\..\Data.pak" with Link "Data.pak". An empty Data adds no items, leaving
            // only project.json in this group.
            foreach(var res in  _solution.Data)
            {

            this.Write("\t\r\n    <Content Include=\"..\\..");
            // The backslash is joined to the entry here rather than in the fixed text, so entries
            // are expected to be relative paths without a leading separator.
            this.Write(this.ToStringHelper.ToStringWithCulture("\\"+res));
            this.Write("\">\r\n       <Link>");
            this.Write(this.ToStringHelper.ToStringWithCulture(res));
            this.Write("</Link>\r\n       <CopyToOutputDirectory>PreserveNewest</CopyToOutputDirectory>\r\n    </Content>\r\n");
            }

            // App.xaml.cs and MainPage.xaml.cs are marked DependentUpon their XAML files. They
            // therefore compile alongside the partial classes that the XAML build step produces
            // from those files.
            this.Write("    <None Include=\"project.json\" />\r\n  </ItemGroup>\r\n  <ItemGroup>\r\n    <Compile Include=\"App.xaml.cs\">\r\n      <DependentUpon>App.xaml</DependentUpon>\r\n    </Compile>\r\n    <Compile Include=\"MainPage.xaml.cs\">\r\n      <DependentUpon>MainPage.xaml</DependentUpon>\r\n    </Compile>\r\n    <Compile Include=\"Properties\\AssemblyInfo.cs\" />\r\n  </ItemGroup>\r\n  <ItemGroup>\r\n    <AppxManifest Include=\"Package.appxmanifest\">\r\n      <SubType>Designer</SubType>\r\n    </AppxManifest>\r\n    <None Include=\"");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.ProjectName));
            this.Write(".Key.pfx\" />\r\n  </ItemGroup>\r\n  <ItemGroup>\r\n    <Content Include=\"Properties\\Default.rd.xml\" />\r\n    <Content Include=\"Assets\\LockScreenLogo.scale-200.png\" />\r\n    <Content Include=\"Assets\\SplashScreen.scale-200.png\" />\r\n    <Content Include=\"Assets\\Square150x150Logo.scale-200.png\" />\r\n    <Content Include=\"Assets\\Square44x44Logo.scale-200.png\" />\r\n    <Content Include=\"Assets\\Square44x44Logo.targetsize-24_altform-unplated.png\" />\r\n    <Content Include=\"Assets\\StoreLogo.png\" />\r\n    <Content Include=\"Assets\\Wide310x150Logo.scale-200.png\" />\r\n  </ItemGroup>\r\n  <ItemGroup>\r\n    <ApplicationDefinition Include=\"App.xaml\">\r\n      <Generator>MSBuild:Compile</Generator>\r\n      <SubType>Designer</SubType>\r\n    </ApplicationDefinition>\r\n    <Page Include=\"MainPage.xaml\">\r\n      <Generator>MSBuild:Compile</Generator>\r\n      <SubType>Designer</SubType>\r\n    </Page>\r\n  </ItemGroup>\r\n  <ItemGroup>\r\n    <ProjectReference Include=\"..\\..");
            // The head references the portable project at ..\..\<ProjectName>.csproj, e.g.
            // ..\..\Game.csproj, and names it by ProjectName. This is the assembly that the
            // emitted MainPage loads by name.
            this.Write(this.ToStringHelper.ToStringWithCulture("\\"+_args.ProjectName));
            this.Write(".csproj\">\r\n      <Project>");
            // ProtableLibraryId is formatted the same braced, uppercase way and should be the GUID
            // that the referenced portable project itself carries, because the reference
            // identifies it by both path and GUID.
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.ProtableLibraryId.ToString("B").ToUpper()));
            this.Write("</Project>\r\n      <Name>");
            this.Write(this.ToStringHelper.ToStringWithCulture(_args.ProjectName));
            // When VisualStudioVersion is empty or below 14.0 it is forced to 14.0, so the XAML
            // targets import below resolves to a v14.0 folder.
            this.Write("</Name>\r\n    </ProjectReference>\r\n  </ItemGroup>\r\n  <PropertyGroup Condition=\" \'$(VisualStudioVersion)\' == \'\' or \'$(VisualStudioVersion)\' &lt; \'14.0\' \">\r\n    <VisualStudioVersion>14.0</VisualStudioVersion>\r\n  </PropertyGroup>\r\n  <Import Project=\"$(MSBuildExtensionsPath)\\Microsoft\\WindowsXaml\\v$(VisualStudioVersion)\\Microsoft.Windows.UI.Xaml.CSharp.targets\" />\r\n  <!-- To modify your build process, add your task inside one of the targets below and uncomment it. \r\n       Other similar extension points exist, see Microsoft.Common.targets.\r\n  <Target Name=\"BeforeBuild\">\r\n  </Target>\r\n  <Target Name=\"AfterBuild\">\r\n  </Target>\r\n  -->\r\n</Project>");
            return this.GenerationEnvironment.ToString();
        }
    }
}
