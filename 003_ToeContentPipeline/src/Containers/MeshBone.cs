namespace Toe.ContentPipeline.Containers
{
    /// <summary>
    /// A bone: its parent's index (negative for none) and its binding transform.
    /// </summary>
    public class MeshBone
    {
        public string Name { get; set; }

        public int Parent { get; set; } = -1;

        public Vector3 BindingPos { get; set; }

        public Quaternion BindingRot { get; set; } = Quaternion.Identity;

        public Vector3 BindingScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 AbsolutePos { get; set; }
    }
}
