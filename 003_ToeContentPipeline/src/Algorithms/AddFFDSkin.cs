/*
 * Gives a mesh that has no bones eight bones at the corners of its bounding box, and passes meshes
 * that already have bones through unchanged. The plugin is reached through the addffd command line
 * argument, and ApplyToMesh yields exactly one mesh for each mesh it is given. The corner bones
 * are written first, and only then is the mesh's concrete type checked to pick the step for its
 * stream layout.
 */
namespace Toe.ContentPipeline.Algorithms {
    using System.Collections.Generic;
    using ContentPipeline;

    using Containers;

    using Toe.Math;

    /// <summary>
    /// Adds eight bones at the corners of the bounding box to meshes without bones.
    /// </summary>
    public class AddFFDSkin : MeshRemappingPlugin, IPlugin {
        /// <summary>
        /// Command line arguments of the plugin.
        /// </summary>
        public override IEnumerable<IPluginArgument> CommandLineArguments {
            get {
                yield return new PluginArgument("addffd", Apply);
            }
        }

        /// <summary>
        /// Adds the corner bones to a mesh that has no bones yet.
        /// </summary>
        public override IEnumerable<IMesh> ApplyToMesh(IMesh mesh) {
            // A mesh with any bone is yielded as is, so existing bones are never overwritten.
            // Because this is an iterator, neither branch runs until the caller enumerates the
            // result.
            if (mesh.Bones.Count > 0) {
                yield return mesh;
            } else {
                // 2x2x2 corner bones of the bounding box
                BoundingBox3 box = mesh.BoundingBox;

                // Each name is b followed by one digit per axis in X, Y, Z order, where 1 takes
                // Max and 0 takes Min, and the bone index equals x + 2y + 4z. For example, bone5
                // is b101, its index is 1 + 4 = 5, and it sits at (Max.X, Min.Y, Max.Z).
                // BindingPos and AbsolutePos are given the same corner.
                MeshBone bone0 = mesh.Bones.EnsureBoneAt(0);
                bone0.Name = "b000";
                Vector3 corner = new Vector3(box.Min.X, box.Min.Y, box.Min.Z);
                bone0.BindingPos = corner;
                bone0.AbsolutePos = corner;

                MeshBone bone1 = mesh.Bones.EnsureBoneAt(1);
                bone1.Name = "b100";
                corner = new Vector3(box.Max.X, box.Min.Y, box.Min.Z);
                bone1.BindingPos = corner;
                bone1.AbsolutePos = corner;

                MeshBone bone2 = mesh.Bones.EnsureBoneAt(2);
                bone2.Name = "b010";
                corner = new Vector3(box.Min.X, box.Max.Y, box.Min.Z);
                bone2.BindingPos = corner;
                bone2.AbsolutePos = corner;

                MeshBone bone3 = mesh.Bones.EnsureBoneAt(3);
                bone3.Name = "b110";
                corner = new Vector3(box.Max.X, box.Max.Y, box.Min.Z);
                bone3.BindingPos = corner;
                bone3.AbsolutePos = corner;

                MeshBone bone4 = mesh.Bones.EnsureBoneAt(4);
                bone4.Name = "b001";
                corner = new Vector3(box.Min.X, box.Min.Y, box.Max.Z);
                bone4.BindingPos = corner;
                bone4.AbsolutePos = corner;

                MeshBone bone5 = mesh.Bones.EnsureBoneAt(5);
                bone5.Name = "b101";
                corner = new Vector3(box.Max.X, box.Min.Y, box.Max.Z);
                bone5.BindingPos = corner;
                bone5.AbsolutePos = corner;

                MeshBone bone6 = mesh.Bones.EnsureBoneAt(6);
                bone6.Name = "b011";
                corner = new Vector3(box.Min.X, box.Max.Y, box.Max.Z);
                bone6.BindingPos = corner;
                bone6.AbsolutePos = corner;

                MeshBone bone7 = mesh.Bones.EnsureBoneAt(7);
                bone7.Name = "b111";
                corner = new Vector3(box.Max.X, box.Max.Y, box.Max.Z);
                bone7.BindingPos = corner;
                bone7.AbsolutePos = corner;

                // The bones are already attached by this point, so for any other mesh type the
                // exception is thrown after the mesh has gained its eight bones.
                if (mesh is SingleStreamMesh) {
                    yield return ApplyToSingleStreamMesh((SingleStreamMesh)mesh);
                } else if (mesh is SeparateStreamsMesh) {
                    yield return ApplyToSeparateStreamsMesh((SeparateStreamsMesh)mesh);
                } else {
                    throw new NotImplementedContentPipelineException();
                }
            }
        }

        private IMesh ApplyToSeparateStreamsMesh(SeparateStreamsMesh mesh) {
            return mesh;
        }

        private IMesh ApplyToSingleStreamMesh(SingleStreamMesh mesh) {
            return mesh;
        }

    }
}
