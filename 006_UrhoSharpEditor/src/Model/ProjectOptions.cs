/*
 * Holds the per-project settings saved as JSON: the name, a derived default namespace and one GUID
 * per generated platform project. The named constructor gives each of the seven ids a new GUID.
 * The parameterless constructor, used during deserialization, keeps the initialized defaults for
 * any ids the JSON omits, and the others stay Guid.Empty.
 */
using System;
using System.Linq;
using System.Text;

namespace UrhoSharpEditor.Model
{
	public class ProjectOptions
	{
		public ProjectOptions ()
		{
		}
		public ProjectOptions (string name)
		{
			ProjectName = name;
			DefaultNamespace = GetDefaultNamespace (name);
			ProtableLibraryId = Guid.NewGuid ();
			AndroidLibraryId = Guid.NewGuid ();
			WinFormsLibraryId = Guid.NewGuid ();
			MacLibraryId = Guid.NewGuid ();
			iOSLibraryId = Guid.NewGuid ();
			UWPLibraryId = Guid.NewGuid ();
			WixId = Guid.NewGuid ();
		}

		public Guid ProtableLibraryId { get; set; }

		public Guid MacLibraryId { get; set; } = Guid.Parse ("{C9D62FA9-7107-466F-BD0D-B0AAA69D975B}");

		public Guid iOSLibraryId { get; set; } = Guid.Parse ("{4190D8C8-C168-4B6C-B76C-0F4F63E7D5CF}");

		public Guid AndroidLibraryId { get; set; }

		public Guid WinFormsLibraryId { get; set; }

		public Guid UWPLibraryId { get; set; } = Guid.Parse ("{682CF5B8-4FC2-404D-B630-F34CD323EE4D}");

		public Guid WixId { get; set; } = Guid.Parse ("{E28C7EB0-B839-4783-801C-CBF47B5574EF}");

		public string DefaultNamespace { get; set; }

		public string ProjectName { get; set; }

		private string GetDefaultNamespace (string projectName)
		{
			// Empty parts are dropped, so "a..b" gives "a.b". A part that doesn't start with a
			// letter gets a leading underscore, so "3d game.v2" becomes "_3d_game.v2".
			string[] nameParts = projectName.Split (new char[]{ '.' }, StringSplitOptions.RemoveEmptyEntries);
			return string.Join (".", nameParts.Select (GetValidNamespace));
		}

		private string GetValidNamespace (string namePart)
		{
			if (char.IsLetter (namePart [0]))
				return ReplaceIndetifierChars (namePart);
			return "_" + ReplaceIndetifierChars (namePart);
		}

		private string ReplaceIndetifierChars (string str)
		{
			// Only the listed characters become underscores; all others, such as '-', pass through
			// unchanged.
			var result = new StringBuilder (str.Length);
			foreach (var c in str) {
				switch (c) {
				case ' ':
				case '(':
				case ')':
				case '\\':
				case '/':
				case '{':
				case '}':
				case '<':
				case '>':
					result.Append ('_');
					break;
				default:
					result.Append (c);
					break;
				}
			}
			return result.ToString ();
		}

	}
}
