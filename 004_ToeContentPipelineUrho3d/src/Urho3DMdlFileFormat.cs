/*
 * Offers .mdl as a load-only format: reactive reading wraps the proactive reader, both save checks
 * return false, and CreateWriter throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Toe.ContentPipeline.Urho3d
{
	/// <summary>
	/// The Urho3D binary model (.mdl): read only, through Urho3DMdlReader.
	/// </summary>
	public class Urho3DMdlFileFormat : IFileFormat
	{
		public IEnumerable<string> Extensions => new[] { ".mdl" };

		public string Name => "Urho3D model";

		public Mode PreferableReadMode => Mode.Proactive;

		public bool CanLoad() => true;

		/// <summary>
		/// Path.GetExtension keeps the dot and the match ignores case, so "Model.MDL" is accepted
		/// and a name with no extension is not.
		/// </summary>
		public bool CanLoadFrom(string fileName) => string.Equals(Path.GetExtension(fileName), ".mdl", StringComparison.OrdinalIgnoreCase);

		public bool CanSave() => false;

		public bool CanSaveAs(string fileName) => false;

		public IReactiveReader CreateReactiveReader() => new ProactiveToReactiveReaderAdapter(CreateProactiveReader());

		public IProactiveReader CreateProactiveReader() => new Urho3DMdlReader();

		public ISceneWriter CreateWriter()
		{
			throw new NotSupportedException();
		}
	}
}
