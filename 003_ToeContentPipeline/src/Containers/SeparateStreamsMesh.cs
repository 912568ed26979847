using System.Collections.Generic;

namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// Mesh whose submeshes keep one index stream per vertex stream, so a corner may take its
    /// position, normal and texture coordinate from different places.
    /// </summary>
    public class SeparateStreamsMesh : AbstractMesh
    {
        private readonly IList<ISubMesh> _submeshView;

        public SeparateStreamsMesh()
        {
            _submeshView = new SubmeshListView<SeparateStreamsSubmesh>(Submeshes);
        }

        public IList<SeparateStreamsSubmesh> Submeshes { get; } = new List<SeparateStreamsSubmesh>();

        protected override IList<ISubMesh> SubmeshView => _submeshView;

        /// <summary>
        /// Creates a submesh and adds it to this mesh.
        /// </summary>
        public SeparateStreamsSubmesh CreateSubmesh(VertexSourceType vertexSourceType)
        {
            var submesh = new SeparateStreamsSubmesh(this, vertexSourceType);
            Submeshes.Add(submesh);
            return submesh;
        }

        /// <summary>
        /// Also drops the submeshes' index lists of the stream.
        /// </summary>
        public override bool DeleteStream(StreamKey key)
        {
            foreach (var submesh in Submeshes)
            {
                submesh.DeleteIndexStream(key);
            }

            return base.DeleteStream(key);
        }

        public void CopyBaseFieldsFrom(IMesh mesh)
        {
            Name = mesh.Name;
            Id = mesh.Id;
        }
    }
}
