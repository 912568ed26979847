/*
 * Removes one stream, chosen by a key, from each mesh it visits.
 */
using System;
using System.Collections.Generic;
using Toe.ContentPipeline.Containers;

namespace Toe.ContentPipeline.Algorithms
{
	public class DeleteStream : VisitorPlugin, IPlugin
	{
		private StreamKey _key;

		public DeleteStream() { }
		public DeleteStream(StreamKey key)
		{
			_key = key;
		}

		public override IEnumerable<IPluginArgument> CommandLineArguments
		{
			get
			{
				yield return new PluginArgument("deletestream=", DeleteStreamFromScene);
			}
		}

		public StreamKey Key
		{
			get { return _key; }
			set { _key = value; }
		}

		/// <summary>
		/// Text without a colon becomes the key name, while text such as "color:1" becomes
		/// StreamKey("color", 1); int.Parse throws if the part after the colon is not a number. The
		/// key is kept in the field, so later Apply calls reuse it.
		/// </summary>
		private IScene DeleteStreamFromScene(string arg, IScene scene)
		{
			int indexOfSeperator = arg.IndexOf(':');
			_key = new StreamKey(arg);

			if (indexOfSeperator >= 0)
			{
				_key = new StreamKey(arg.Substring(0, indexOfSeperator), int.Parse(arg.Substring(indexOfSeperator + 1)));
			}
			
			return Apply(scene);
		}

		/// <summary>
		/// Deletes the key last set by the constructor, Key or the argument, changing the mesh in
		/// place once the result is enumerated.
		/// </summary>
		public override IEnumerable<IMesh> Apply(IMesh geometry)
		{
			yield return DeleteStreamFromMesh(geometry);
		}

		private IMesh DeleteStreamFromMesh(IMesh geometry)
		{
			geometry.DeleteStream(_key);

			return geometry;
		}
	}
}
