using System.Collections;
using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// The bones of a mesh, by index.
    /// </summary>
    public class BoneCollection : IEnumerable<MeshBone>
    {
        private readonly List<MeshBone> _bones = new List<MeshBone>();

        public int Count => _bones.Count;

        /// <summary>
        /// Returns the bone at the index, first adding new bones up to it.
        /// </summary>
        public MeshBone EnsureBoneAt(int index)
        {
            while (_bones.Count <= index)
            {
                _bones.Add(new MeshBone());
            }

            return _bones[index];
        }

        public IEnumerator<MeshBone> GetEnumerator() => _bones.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
