using System;
using System.Linq;
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// The desktop program's project: it runs the core's game and copies the data next to it. It
	/// takes the icon that is written beside it, which only the Mac project has.
	/// </summary>
	public class WinFormsLibrary : IFileTemplate
	{
		private readonly ProjectOptions _args;
		private readonly SolutionGenerator _solution;
		private readonly string _platform;
		private readonly Guid _id;

		public WinFormsLibrary (ProjectOptions args, SolutionGenerator solution) : this (args, solution, "WinForms", args.WinFormsLibraryId)
		{
		}

		protected WinFormsLibrary (ProjectOptions args, SolutionGenerator solution, string platform, Guid id)
		{
			_args = args;
			_solution = solution;
			_platform = platform;
			_id = id;
		}

		public string TransformText ()
		{
			var data = string.Join ("\n", _solution.Data.Select (res => $$"""
				    <Content Include="..\..\{{res}}">
				      <Link>{{res}}</Link>
				      <CopyToOutputDirectory>PreserveNewest</CopyToOutputDirectory>
				    </Content>
				"""));
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<Project ToolsVersion="14.0" DefaultTargets="Build" xmlns="http://schemas.microsoft.com/developer/msbuild/2003">
				  <PropertyGroup>
				    <Configuration Condition=" '$(Configuration)' == '' ">Debug</Configuration>
				    <Platform Condition=" '$(Platform)' == '' ">AnyCPU</Platform>
				    <ProjectGuid>{{_id:B}}</ProjectGuid>
				    <OutputType>WinExe</OutputType>
				    <RootNamespace>{{_args.DefaultNamespace}}.{{_platform}}</RootNamespace>
				    <AssemblyName>{{_args.ProjectName}}.{{_platform}}</AssemblyName>
				    <TargetFrameworkVersion>v4.5</TargetFrameworkVersion>
				    <OutputPath>bin\$(Configuration)\</OutputPath>
				    <ApplicationIcon Condition="Exists('Ico.ico')">Ico.ico</ApplicationIcon>
				  </PropertyGroup>
				  <ItemGroup>
				    <Reference Include="System" />
				    <Reference Include="Urho">
				      <HintPath>..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\lib\net45\Urho.dll</HintPath>
				    </Reference>
				  </ItemGroup>
				  <ItemGroup>
				    <Compile Include="Program.cs" />
				    <Compile Include="Properties\AssemblyInfo.cs" />
				    <None Include="App.config" />
				    <None Include="packages.config" />
				{{data}}
				  </ItemGroup>
				  <ItemGroup>
				    <ProjectReference Include="..\..\{{_args.ProjectName}}.csproj">
				      <Project>{{_args.ProtableLibraryId:B}}</Project>
				      <Name>{{_args.ProjectName}}</Name>
				    </ProjectReference>
				  </ItemGroup>
				  <Import Project="$(MSBuildToolsPath)\Microsoft.CSharp.targets" />
				  <Import Project="..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\build\net45\UrhoSharp.targets" Condition="Exists('..\packages\UrhoSharp.{{_solution.UrhoSharpVersion}}\build\net45\UrhoSharp.targets')" />
				</Project>

				""";
		}
	}
}
