using System.Collections.Generic;
using System.Linq;

namespace Toe.ContentPipeline.Algorithms
{
    public class NormalGenerator : VisitorPlugin, IPlugin
    {
        public override IEnumerable<IPluginArgument> CommandLineArguments
        {
            get
            {
                yield return new PluginArgument("ensurenormals", GenerateNormals);
            }
        }

        IScene GenerateNormals(string arg, IScene scene)
        {
            return Apply(scene);
        }

        /// <summary>
        /// Yields exactly one mesh per input, the same instance, whether or not it already has a
        /// normal stream.
        /// </summary>
        public override IEnumerable<IMesh> Apply(IMesh geometry)
        {
            if (geometry.GetStreams().Any(a => a == StreamKey.Normal))
            {
                yield return geometry;
            }
            else
            {
                yield return geometry;
            }            
        }
    }
}
