/*
 * Produces the MSBuild file of the Android app project, which sits two folders below the core
 * project (its paths climb ..\..\). It references the core project and Urho from the packages
 * folder, and links every data file in as an Android asset.
 */
using System.Linq;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.Android
{
	/// <summary>
	/// The Android app project: runs the core's game with the data packed as assets under Data.
	/// </summary>
	public class AndroidLibrary : IFileTemplate
	{
		private readonly ProjectOptions _args;
		private readonly SolutionGenerator _solution;

		public AndroidLibrary (ProjectOptions args, SolutionGenerator solution)
		{
			_args = args;
			_solution = solution;
		}

		public string TransformText ()
		{
			// Each Data entry becomes one AndroidAsset item, read from ..\..\ and linked under
			// Assets. For an entry Data\Scenes\Sample.xml, the source is
			// ..\..\Data\Scenes\Sample.xml and the link is Assets\Data\Scenes\Sample.xml. The
			// inner raw string's closing quotes set its indent, so each item starts with four
			// spaces and lines up with the other ItemGroup entries. An empty Data leaves a blank
			// line.
			var data = string.Join ("\n", _solution.Data.Select (res => $$"""
				    <AndroidAsset Include="..\..\{{res}}">
				      <Link>Assets\{{res}}</Link>
				    </AndroidAsset>
				"""));
			// The :B format writes a Guid in braces. ProjectGuid is AndroidLibraryId, and the
			// reference's Project is ProtableLibraryId, which must equal the ProjectGuid the core
			// project template writes. UrhoSharpVersion must name the restored package folder, or
			// the Urho HintPath misses. If that folder is missing, the targets import is skipped
			// by its condition rather than failing.
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<Project ToolsVersion="14.0" DefaultTargets="Build" xmlns="http://schemas.microsoft.com/developer/msbuild/2003">
				  <PropertyGroup>
				    <Configuration Condition=" '$(Configuration)' == '' ">Debug</Configuration>
				    <Platform Condition=" '$(Platform)' == '' ">AnyCPU</Platform>
				    <ProjectGuid>{{_args.AndroidLibraryId:B}}</ProjectGuid>
				    <ProjectTypeGuids>{EFBA0AD7-5A72-4C68-AF49-83D382785DCF};{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}</ProjectTypeGuids>
				    <OutputType>Library</OutputType>
				    <RootNamespace>{{_args.DefaultNamespace}}.Droid</RootNamespace>
				    <AssemblyName>{{_args.ProjectName}}.Droid</AssemblyName>
				    <AndroidApplication>true</AndroidApplication>
				    <AndroidManifest>Properties\AndroidManifest.xml</AndroidManifest>
				    <TargetFrameworkVersion>v6.0</TargetFrameworkVersion>
				    <OutputPath>bin\$(Configuration)\</OutputPath>
				  </PropertyGroup>
				  <ItemGroup>
				    <Reference Include="Mono.Android" />
				    <Reference Include="System" />
				    <Reference Include="System.Core" />
				    <Reference Include="Urho">
				      <HintPath>..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\lib\MonoAndroid\Urho.dll</HintPath>
				    </Reference>
				  </ItemGroup>
				  <ItemGroup>
				    <Compile Include="GameActivity.cs" />
				    <Compile Include="Properties\AssemblyInfo.cs" />
				    <None Include="Properties\AndroidManifest.xml" />
				    <None Include="packages.config" />
				    <AndroidResource Include="Resources\drawable\Icon.png" />
				{{data}}
				  </ItemGroup>
				  <ItemGroup>
				    <ProjectReference Include="..\..\{{_args.ProjectName}}.csproj">
				      <Project>{{_args.ProtableLibraryId:B}}</Project>
				      <Name>{{_args.ProjectName}}</Name>
				    </ProjectReference>
				  </ItemGroup>
				  <Import Project="$(MSBuildExtensionsPath)\Xamarin\Android\Xamarin.Android.CSharp.targets" />
				  <Import Project="..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\build\MonoAndroid\UrhoSharp.targets" Condition="Exists('..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\build\MonoAndroid\UrhoSharp.targets')" />
				</Project>

				""";
		}
	}
}
