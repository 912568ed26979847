/*
 * Minimal base for runtime text templates: Write appends to GenerationEnvironment, and
 * ToStringHelper converts values with the invariant culture, so 1.5 prints as 1.5 rather than 1,5
 * in any locale. The empty subclasses give the solution and UWP templates base classes of their
 * own names.
 */
using System;
using System.Globalization;
using System.Text;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// Base of the runtime text templates: collects the written text, and turns values into text
	/// the same way in every culture.
	/// </summary>
	public class TemplateBase
	{
		/// <summary>
		/// Text accumulates across Write calls and nothing here clears it.
		/// </summary>
		public StringBuilder GenerationEnvironment { get; } = new StringBuilder ();

		public ToStringInstanceHelper ToStringHelper { get; } = new ToStringInstanceHelper ();

		public void Write (string textToAppend)
		{
			GenerationEnvironment.Append (textToAppend);
		}

		public class ToStringInstanceHelper
		{
			public string ToStringWithCulture (object objectToConvert)
			{
				return Convert.ToString (objectToConvert, CultureInfo.InvariantCulture);
			}
		}
	}

	public class SolutionFileBase : TemplateBase { }
}

namespace UrhoSharpEditor.Templates.UWP
{
	public class UWPAppBase : TemplateBase { }

	public class UWPAppCodeBase : TemplateBase { }

	public class UWPDefaultRuntimeDirectivesBase : TemplateBase { }

	public class UWPLibraryBase : TemplateBase { }

	public class UWPMainPageBase : TemplateBase { }

	public class UWPMainPageCodeBase : TemplateBase { }

	public class UWPManifestBase : TemplateBase { }

	public class UWPNugetTargetsBase : TemplateBase { }

	public class UWPProjectBase : TemplateBase { }
}
