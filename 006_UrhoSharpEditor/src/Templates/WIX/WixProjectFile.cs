using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.WIX
{
	/// <summary>
	/// The Windows installer project: builds after the desktop program and gathers all of its
	/// output, data included, into one group of components.
	/// </summary>
	public class WixProjectFile : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public WixProjectFile (ProjectOptions args)
		{
			_args = args;
		}

		public string TransformText ()
		{
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<Project ToolsVersion="4.0" DefaultTargets="Build" xmlns="http://schemas.microsoft.com/developer/msbuild/2003">
				  <PropertyGroup>
				    <Configuration Condition=" '$(Configuration)' == '' ">Debug</Configuration>
				    <Platform Condition=" '$(Platform)' == '' ">x86</Platform>
				    <ProjectGuid>{{_args.WixId:B}}</ProjectGuid>
				    <OutputName>{{_args.ProjectName}}.WinInstaller</OutputName>
				    <OutputType>Package</OutputType>
				    <OutputPath>bin\$(Configuration)\</OutputPath>
				    <IntermediateOutputPath>obj\$(Configuration)\</IntermediateOutputPath>
				    <DefineConstants>WinFormsDir=..\WinForms\bin\$(Configuration)</DefineConstants>
				  </PropertyGroup>
				  <ItemGroup>
				    <Compile Include="Product.wxs" />
				  </ItemGroup>
				  <ItemGroup>
				    <ProjectReference Include="..\WinForms\{{_args.ProjectName}}.WinForms.csproj">
				      <Project>{{_args.WinFormsLibraryId:B}}</Project>
				      <Name>{{_args.ProjectName}}.WinForms</Name>
				    </ProjectReference>
				    <HarvestDirectory Include="..\WinForms\bin\$(Configuration)">
				      <ComponentGroupName>WinFormsFiles</ComponentGroupName>
				      <DirectoryRefId>INSTALLFOLDER</DirectoryRefId>
				      <PreprocessorVariable>var.WinFormsDir</PreprocessorVariable>
				      <SuppressRootDirectory>true</SuppressRootDirectory>
				    </HarvestDirectory>
				  </ItemGroup>
				  <Import Project="$(MSBuildExtensionsPath32)\Microsoft\WiX\v3.x\Wix.targets" />
				</Project>

				""";
		}
	}
}
