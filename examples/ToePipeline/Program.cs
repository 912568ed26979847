using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Options;
using Toe.ContentPipeline;
using Toe.ContentPipeline.Urho3d;

namespace ToePipeline
{
	/// <summary>
	/// Reads a model, applies the plugins named by their own command-line switches in the order
	/// given, and writes the scene as an Urho3D .pak:
	/// ToePipeline in.mdl out.pak [--flipfaces] [--scale=2] ...
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// A missing file, a value that does not parse or a file that is not a model ends the
			// run with its message.
			try
			{
				return Run(args);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}

		private static int Run(string[] args)
		{
			var operations = new List<Func<IScene, IScene>>();
			var options = new OptionSet();
			foreach (var argument in GetPlugins().SelectMany(a => a.CommandLineArguments))
			{
				options.Add(argument.Argument, value => operations.Add(scene => argument.ApplyOperation(value, scene)));
			}
			var files = options.Parse(args);
			if (files.Count != 2)
			{
				Console.Error.WriteLine("Usage: ToePipeline <in.mdl> <out.pak> [switches]");
				options.WriteOptionDescriptions(Console.Error);
				return 1;
			}
			var format = new FileFormatCollection(new IFileFormat[] { new Urho3DMdlFileFormat() }).SelectFormat(files[0]);
			if (format == null)
			{
				Console.Error.WriteLine("No file format reads " + files[0]);
				return 1;
			}
			var result = operations.Aggregate(format.Read(files[0]), (scene, operation) => operation(scene));
			using (var stream = File.Create(files[1]))
			{
				new Urho3dPakWriter().Write(stream, Path.GetFileName(files[1]), result);
			}
			foreach (var mesh in result.Geometries)
			{
				Console.WriteLine($"{mesh.Name}: {mesh.Count} vertices, {mesh.Submeshes.Count} submeshes, bounds {mesh.BoundingBox.Min} - {mesh.BoundingBox.Max}");
			}
			Console.WriteLine($"Wrote {files[1]} after {operations.Count} operation(s)");
			return 0;
		}

		/// <summary>
		/// Every plugin of the pipeline that can be made without arguments.
		/// </summary>
		private static IEnumerable<IPlugin> GetPlugins()
		{
			return typeof(IPlugin).Assembly.GetTypes()
				.Where(a => typeof(IPlugin).IsAssignableFrom(a) && !a.IsAbstract && a.GetConstructor(Type.EmptyTypes) != null)
				.Select(a => (IPlugin)Activator.CreateInstance(a));
		}
	}
}
