/*
 * Produces the WiX product source of the Windows installer. It builds one compressed package with
 * an embedded cabinet, which installs the WinFormsFiles component group into a folder named after
 * the project under Program Files.
 */
using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates.WIX
{
	/// <summary>
	/// The installer's product: installs the desktop program's output, which the project file
	/// gathers, into the program files folder.
	/// </summary>
	public class WixProduct : IFileTemplate
	{
		private readonly ProjectOptions _args;

		public WixProduct (ProjectOptions args, SolutionGenerator solution)
		{
			_args = args;
		}

		public string TransformText ()
		{
			// Id "*" makes WiX generate a new product code on each build, while UpgradeCode stays
			// WixId, so later builds are seen as the same product. Language 1033 is US English.
			return $$"""
				<?xml version="1.0" encoding="utf-8"?>
				<Wix xmlns="http://schemas.microsoft.com/wix/2006/wi">
				  <Product Id="*" Name="{{_args.ProjectName}}" Language="1033" Version="1.0.0.0" Manufacturer="{{_args.ProjectName}}" UpgradeCode="{{_args.WixId}}">
				    <Package Compressed="yes" />
				    <MediaTemplate EmbedCab="yes" />
				    <Directory Id="TARGETDIR" Name="SourceDir">
				      <Directory Id="ProgramFilesFolder">
				        <Directory Id="INSTALLFOLDER" Name="{{_args.ProjectName}}" />
				      </Directory>
				    </Directory>
				    <Feature Id="ProductFeature">
				      <ComponentGroupRef Id="WinFormsFiles" />
				    </Feature>
				  </Product>
				</Wix>

				""";
		}
	}
}
