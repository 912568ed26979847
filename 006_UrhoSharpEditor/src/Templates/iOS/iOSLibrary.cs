using System.Linq;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.iOS
{
	/// <summary>
	/// The iOS app project: runs the core's game with the data bundled under Data.
	/// </summary>
	public class iOSLibrary : IFileTemplate
	{
		private readonly ProjectOptions _args;
		private readonly SolutionGenerator _solution;

		public iOSLibrary (ProjectOptions args, SolutionGenerator solution)
		{
			_args = args;
			_solution = solution;
		}

		public string TransformText ()
		{
			var data = string.Join ("\n", _solution.Data.Select (res => $$"""
				    <BundleResource Include="..\..\{{res}}">
				      <Link>{{res}}</Link>
				    </BundleResource>
				"""));
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<Project ToolsVersion="14.0" DefaultTargets="Build" xmlns="http://schemas.microsoft.com/developer/msbuild/2003">
				  <PropertyGroup>
				    <Configuration Condition=" '$(Configuration)' == '' ">Debug</Configuration>
				    <Platform Condition=" '$(Platform)' == '' ">iPhoneSimulator</Platform>
				    <ProjectGuid>{{_args.iOSLibraryId:B}}</ProjectGuid>
				    <ProjectTypeGuids>{FEACFBD2-3405-455C-9665-78FE426C6842};{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}</ProjectTypeGuids>
				    <OutputType>Exe</OutputType>
				    <RootNamespace>{{_args.DefaultNamespace}}.iOS</RootNamespace>
				    <AssemblyName>{{_args.ProjectName}}.iOS</AssemblyName>
				    <IPhoneResourcePrefix>Resources</IPhoneResourcePrefix>
				    <CodesignEntitlements>Entitlements.plist</CodesignEntitlements>
				    <OutputPath>bin\$(Platform)\$(Configuration)\</OutputPath>
				  </PropertyGroup>
				  <ItemGroup>
				    <Reference Include="System" />
				    <Reference Include="System.Core" />
				    <Reference Include="Xamarin.iOS" />
				    <Reference Include="Urho">
				      <HintPath>..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\lib\Xamarin.iOS10\Urho.dll</HintPath>
				    </Reference>
				  </ItemGroup>
				  <ItemGroup>
				    <Compile Include="AppDelegate.cs" />
				    <Compile Include="Main.cs" />
				    <Compile Include="Properties\AssemblyInfo.cs" />
				    <None Include="Info.plist" />
				    <None Include="Entitlements.plist" />
				    <None Include="packages.config" />
				    <BundleResource Include="Resources\Default-568h@2x.png" />
				{{data}}
				  </ItemGroup>
				  <ItemGroup>
				    <ProjectReference Include="..\..\{{_args.ProjectName}}.csproj">
				      <Project>{{_args.ProtableLibraryId:B}}</Project>
				      <Name>{{_args.ProjectName}}</Name>
				    </ProjectReference>
				  </ItemGroup>
				  <Import Project="$(MSBuildExtensionsPath)\Xamarin\iOS\Xamarin.iOS.CSharp.targets" />
				  <Import Project="..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\build\Xamarin.iOS10\UrhoSharp.targets" Condition="Exists('..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\build\Xamarin.iOS10\UrhoSharp.targets')" />
				</Project>

				""";
		}
	}
}
