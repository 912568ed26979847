/*
 * Binds a command-line style argument name to a scene transformation, which either takes a value
 * or takes none.
 */
using System;

namespace Toe.ContentPipeline
{
    public sealed class PluginArgument : IPluginArgument
    {
        private readonly PluginArgumentCallback _parse;

        public PluginArgument(string arg, PluginArgumentCallback parse)
        {
            this.Argument = arg;
            this._parse = parse;
        }

        /// <summary>
        /// A name ending in "=" expects a value, so a callback that takes none is rejected. The
        /// wrapper drops whatever value ApplyOperation passes.
        /// </summary>
        public PluginArgument(string arg, PluginCallback parse)
        {
            if (arg.EndsWith("="))
            {
                throw new ArgumentException("parse should accept argument if arg ends with =");
            }

            this.Argument = arg;
            this._parse = (_, scene) => parse(scene);
        }

        /// <summary>
        /// Returns the callback's scene, which may be a different object from the one passed in.
        /// </summary>
        public IScene ApplyOperation(string value, IScene scene)
        {
            return this._parse(value, scene);
        }

        public string Argument { get; }
    }
}
