/*
 * Holds one font glyph: its outline mesh, its width and height, and the bearings and advances used
 * to place it in horizontal or vertical text.
 */
namespace Toe.ContentPipeline
{
    public class Glyph : IGlyph
    {
        public IMesh Geometry { get; set; }

        public float Height { get; set; }

        public float HorizontalAdvance { get; set; }

        public float HorizontalBearingX { get; set; }

        public float HorizontalBearingY { get; set; }

        public float VerticalAdvance { get; set; }

        public float VerticalBearingX { get; set; }

        public float VerticalBearingY { get; set; }

        public float Width { get; set; }
    }
}
