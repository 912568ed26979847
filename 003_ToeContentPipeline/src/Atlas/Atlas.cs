namespace Toe.ContentPipeline.Atlas {
    using System.Collections.Generic;

    using Toe.Math;

    /// <summary>
    /// Result of packing items into an atlas.
    /// </summary>
    public class Atlas<T>  where T : IAtlasItem{
        /// <summary>
        /// Size of the atlas.
        /// </summary>
        public Vector2i Size { get; set; }

        /// <summary>
        /// Locations of the packed items.
        /// </summary>
        public ICollection<ItemLocation> ItemLocations { get; set; }

        /// <summary>
        /// Defines location of the item.
        /// </summary>
        public class ItemLocation {
            /// <summary>
            /// The packed item.
            /// </summary>
            public T Item { get; set; }

            /// <summary>
            /// Where the item is placed.
            /// </summary>
            public AtlasLocation Location { get; set; }
        }
    }

    /// <summary>
    /// Placement of an item inside an atlas.
    /// </summary>
    public class AtlasLocation {
        /// <summary>
        /// Top left position of the item.
        /// </summary>
        public Vector2i Position { get; set; }

        /// <summary>
        /// Size of the item as placed.
        /// </summary>
        public Vector2i Size { get; set; }

        /// <summary>
        /// Whether the item was rotated.
        /// </summary>
        public bool IsRotated { get; set; }
    }
}
