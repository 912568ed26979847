/*
 * Produces the core project's MSBuild file: a portable Profile259 library named after the project.
 * It compiles each of the solution's scripts plus the AssemblyInfo.cs under CodeFolder.Folder, and
 * references Urho from the packages folder there.
 */
using System.Linq;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// The portable core project at the project root: it compiles the scripts, and its
	/// assembly name is the one the platform projects load the game from.
	/// </summary>
	public class ProtableLibrary : IFileTemplate
	{
		private readonly ProjectOptions _args;
		private readonly SolutionGenerator _solution;

		public ProtableLibrary (ProjectOptions args, SolutionGenerator solution)
		{
			_args = args;
			_solution = solution;
		}

		public string TransformText ()
		{
			// There is one Compile item per script, joined by newlines. Paths are written as
			// given, so they must be relative to the project root that holds this file. Each item
			// carries its own four-space indent because {{scripts}} sits at the raw string's base
			// column.
			var scripts = string.Join ("\n", _solution.Scripts.Select (script => $"    <Compile Include=\"{script}\" />"));
			// ProjectGuid is ProtableLibraryId, the id the Android project's reference points at.
			// AssemblyName is ProjectName, which the Android activity passes to Assembly.Load.
			// Changing either one without the other side breaks those links.
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<Project ToolsVersion="14.0" DefaultTargets="Build" xmlns="http://schemas.microsoft.com/developer/msbuild/2003">
				  <PropertyGroup>
				    <Configuration Condition=" '$(Configuration)' == '' ">Debug</Configuration>
				    <Platform Condition=" '$(Platform)' == '' ">AnyCPU</Platform>
				    <ProjectGuid>{{_args.ProtableLibraryId:B}}</ProjectGuid>
				    <OutputType>Library</OutputType>
				    <RootNamespace>{{_args.DefaultNamespace}}</RootNamespace>
				    <AssemblyName>{{_args.ProjectName}}</AssemblyName>
				    <TargetFrameworkVersion>v4.5</TargetFrameworkVersion>
				    <TargetFrameworkProfile>Profile259</TargetFrameworkProfile>
				    <OutputPath>bin\$(Configuration)\</OutputPath>
				  </PropertyGroup>
				  <ItemGroup>
				    <Reference Include="Urho">
				      <HintPath>{{CodeFolder.Folder}}\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\lib\portable-net45+win+wpa81+wp80\Urho.dll</HintPath>
				    </Reference>
				  </ItemGroup>
				  <ItemGroup>
				    <Compile Include="{{CodeFolder.Folder}}\AssemblyInfo.cs" />
				    <None Include="packages.config" />
				{{scripts}}
				  </ItemGroup>
				  <Import Project="$(MSBuildExtensionsPath32)\Microsoft\Portable\$(TargetFrameworkVersion)\Microsoft.Portable.CSharp.targets" />
				</Project>

				""";
		}
	}
}
