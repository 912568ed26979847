using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Mesh whose streams all have one value per vertex, indexed by one shared index list per
    /// submesh.
    /// </summary>
    public class SingleStreamMesh : AbstractMesh
    {
        private readonly IList<ISubMesh> _submeshView;

        public SingleStreamMesh()
        {
            _submeshView = new SubmeshListView<SingleStreamSubmesh>(Submeshes);
        }

        public IList<SingleStreamSubmesh> Submeshes { get; } = new List<SingleStreamSubmesh>();

        protected override IList<ISubMesh> SubmeshView => _submeshView;
    }
}
