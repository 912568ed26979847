using UrhoSharpEditor.Model;

namespace UrhoSharpEditor.Templates
{
	/// <summary>
	/// The desktop program: runs the first concrete Urho application of the core assembly with
	/// the assets of the Data folder.
	/// </summary>
	public class WinFormsProgram : IFileTemplate
	{
		private readonly ProjectOptions _args;
		private readonly string _platform;

		public WinFormsProgram (ProjectOptions args) : this (args, "WinForms")
		{
		}

		protected WinFormsProgram (ProjectOptions args, string platform)
		{
			_args = args;
			_platform = platform;
		}

		public string TransformText ()
		{
			return $$"""
				using System;
				using System.Linq;
				using System.Reflection;
				using Urho;

				namespace {{_args.DefaultNamespace}}.{{_platform}}
				{
					static class Program
					{
						static void Main ()
						{
							var gameType = Assembly.Load ("{{_args.ProjectName}}").GetTypes ().First (_ => _.IsSubclassOf (typeof (Application)) && !_.IsAbstract);
							((Application)Activator.CreateInstance (gameType, new ApplicationOptions ("Data"))).Run ();
						}
					}
				}

				""";
		}
	}
}
