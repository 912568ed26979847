/*
 * Maps target names to material bindings, creating a binding the first time a target is read.
 */
using System.Collections.Generic;

namespace Toe.ContentPipeline
{
    public class NodeSkin : INodeSkin
    {
        private readonly Dictionary<string, IMaterialBinding> map = new Dictionary<string, IMaterialBinding>();

        /// <summary>
        /// Reading a missing target creates, stores and returns a new binding, so later reads of
        /// that target return the same object. A null stored through the setter is returned as is.
        /// </summary>
        public IMaterialBinding this[string taraget]
        {
            get
            {
                if (this.map.TryGetValue(taraget, out var result))
                {
                    return result;
                }

                result = new MaterialBinding(taraget);
                this.map.Add(taraget, result);
                return result;
            }

            set => this.map[taraget] = value;
        }

        /// <summary>
        /// Does nothing when the target has no binding.
        /// </summary>
        public void RemoveBinding(string target)
        {
            this.map.Remove(target);
        }
    }
}
