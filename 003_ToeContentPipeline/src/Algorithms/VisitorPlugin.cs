/*
 * Rebuilds a scene by passing each item of each collection through the matching Apply overload and
 * gathering every returned item into a new Scene. By default each overload hands back its input,
 * so a subclass overrides only the kinds it wants to change. Yielding nothing drops an item, and
 * yielding several adds them all.
 */
using System.Collections.Generic;
using System.Linq;
using Toe.ContentPipeline;

namespace Toe.ContentPipeline.Algorithms
{
	public abstract class VisitorPlugin : IPlugin
	{
		public virtual IEnumerable<IPluginArgument> CommandLineArguments
		{
			get
			{
				return Enumerable.Empty<IPluginArgument>();
			}
		}//virtual CommandLineArguments
		/// <summary>
		/// Collections are processed in a fixed order: images, materials, effects, geometries,
		/// animations, cameras, lights, then nodes. For example, a mesh override that yields two
		/// meshes gives the new scene two geometries.
		/// </summary>
		public IScene Apply(IScene scene)
		{
			var ret = new Scene();
			foreach(IImage item in scene.Images.SelectMany(t => Apply(t)))
				ret.Images.Add(item);
			foreach(IMaterial item in scene.Materials.SelectMany(t => Apply(t)))
				ret.Materials.Add(item);
			foreach(IEffect item in scene.Effects.SelectMany(t => Apply(t)))
				ret.Effects.Add(item);
			foreach(IMesh item in scene.Geometries.SelectMany(t => Apply(t)))
				ret.Geometries.Add(item);
			foreach(IAnimation item in scene.Animations.SelectMany(t => Apply(t)))
				ret.Animations.Add(item);
			foreach(ICamera item in scene.Cameras.SelectMany(t => Apply(t)))
				ret.Cameras.Add(item);
			foreach(ILight item in scene.Lights.SelectMany(t => Apply(t)))
				ret.Lights.Add(item);
			foreach(INode item in scene.Nodes.SelectMany(t => Apply(t)))
				ret.Nodes.Add(item);
			return ret;
		}//Apply
		public virtual IEnumerable<IImage> Apply(IImage image)
		{
			// Yields the input once, so the item passes through unchanged. Every overload below
			// does the same.
			yield return image;
		}//Apply
		public virtual IEnumerable<IMaterial> Apply(IMaterial material)
		{
			yield return material;
		}//Apply
		public virtual IEnumerable<IEffect> Apply(IEffect effect)
		{
			yield return effect;
		}//Apply
		public virtual IEnumerable<IMesh> Apply(IMesh geometry)
		{
			yield return geometry;
		}//Apply
		public virtual IEnumerable<IAnimation> Apply(IAnimation animation)
		{
			yield return animation;
		}//Apply
		public virtual IEnumerable<ILight> Apply(ILight light)
		{
			yield return light;
		}//Apply
		public virtual IEnumerable<ICamera> Apply(ICamera camera)
		{
			yield return camera;
		}//Apply
		public virtual IEnumerable<INode> Apply(INode node)
		{
			yield return node;
		}//Apply
	}//VisitorPlugin
}//Toe.ContentPipeline.Algorithms
