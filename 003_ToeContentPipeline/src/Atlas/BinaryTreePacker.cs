/*
 * Packs rectangular items into one atlas by splitting free space, which is kept as tree nodes in a
 * flat list. Pack sorts the items, guesses a square power-of-two size from their total area, and
 * calls Fit for each item against a fresh tree. When the first item does not fit, Pack doubles one
 * side and starts over. Fit walks the split nodes depth first, and when it reaches a free leaf
 * that holds the item, it splits that leaf into a right child and a bottom child appended to the
 * list.
 */
namespace Toe.ContentPipeline.Atlas {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Toe.Math;

    /// <summary>
    /// Texture atlas packing with binary tree technique.
    /// </summary>
    public class BinaryTreePacker {
        /// <summary>
        /// Packs the items into an atlas, starting from a square power of two
        /// and doubling width and height in turn until all items fit.
        /// </summary>
        /// <param name="items">Items to pack.</param>
        /// <param name="canRotate">Whether items may be rotated to fit.</param>
        /// <returns>The packed atlas.</returns>
        public static Atlas<T> Pack<T>(IEnumerable<T> items, bool canRotate = true) where T : IAtlasItem {
            // The largest areas go first, so big items claim space before small ones break it up.
            var itemList = items.OrderByDescending(a => a.Size.Area).ToList();

            var atlas = new Atlas<T>();
            if (itemList.Count == 0) {
                atlas.Size = Vector2i.Zero;
                atlas.ItemLocations = new Atlas<T>.ItemLocation[0];
                return atlas;
            }

            // For a total area of 3000, the square root gives 54, which rounds up to 64, so the
            // first try is 64x64. A total area of zero gives a start of 0, and the check at the
            // top of the loop then throws.
            var start = GetNextPow2((int)Math.Sqrt(GetTotalArea(itemList.Cast<IAtlasItem>())));
            atlas.Size = new Vector2i(start, start);

            // Set true to increase width, false for height.
            bool extendWidthThenHeight = false;

            var tree = new List<Node>(itemList.Count * 2);
            List<Atlas<T>.ItemLocation> finalPack;
            while (true) {
                // If doubling wraps past the int range, the side goes negative and this throws
                // instead of looping forever.
                if (atlas.Size.X <= 0 || atlas.Size.Y <= 0) {
                    throw new InvalidOperationException();
                }

                tree.Clear();
                // The root at index 0 covers the whole atlas. Since no child can sit at index 0,
                // Right == 0 marks a leaf that has not been split.
                tree.Add(new Node { Size = atlas.Size, Bottom = 0, Right = 0 });

                // Starting new Atlas
                finalPack = new List<Atlas<T>.ItemLocation>(itemList.Count);
                bool allFitted = true;
                foreach (var item in itemList) {
                    AtlasLocation dest = Fit(item, tree, 0, canRotate);
                    if (dest == null) {
                        // Growth alternates and starts with width, so 64x64 becomes 128x64 and
                        // then 128x128.
                        if (extendWidthThenHeight) {
                            atlas.Size = new Vector2i(atlas.Size.X, atlas.Size.Y * 2);
                        } else {
                            atlas.Size = new Vector2i(atlas.Size.X * 2, atlas.Size.Y);
                        }
                        extendWidthThenHeight = !extendWidthThenHeight;
                        allFitted = false;
                        break;
                    }
                    finalPack.Add(new Atlas<T>.ItemLocation { Item = item, Location = dest });
                }

                if (allFitted) {
                    break;
                }
            }

            atlas.ItemLocations = finalPack;
            return atlas;
        }

        private static AtlasLocation Fit(IAtlasItem sortedItem, List<Node> tree, int currentNode, bool canRotate) {
            Node node = tree[currentNode];

            // A split node is taken at its own corner, so only its bottom child and then its right
            // child are searched.
            if (node.Right > 0) {
                AtlasLocation fitted = Fit(sortedItem, tree, node.Bottom, canRotate);
                if (fitted != null) {
                    return fitted;
                }

                return Fit(sortedItem, tree, node.Right, canRotate);
            }

            Vector2i free = node.Size;

            var size = sortedItem.Size;
            if (free.X >= size.X && free.Y >= size.Y) {
                // node refers to the list entry itself, so setting Right and Bottom to tree.Count
                // before each Add records the new children in place. For a 64x64 leaf and a 20x10
                // item, the right child is 44x10 at Pos+(20,0) and the bottom child is 64x54 at
                // Pos+(0,10).
                node.Right = tree.Count;
                tree.Add(new Node { Pos = node.Pos + new Vector2i(size.X, 0), Size = new Vector2i(free.X - size.X, size.Y) });
                node.Bottom = tree.Count;
                tree.Add(new Node { Pos = node.Pos + new Vector2i(0, size.Y), Size = new Vector2i(free.X, free.Y - size.Y) });

                return new AtlasLocation { IsRotated = false, Position = node.Pos, Size = size };
            }
            if (canRotate) {
                // The swapped size is split the same way and returned as Size, so callers get the
                // placed, rotated dimensions.
                size = new Vector2i(size.Y, size.X);
                if (free.X >= size.X && free.Y >= size.Y) {
                    node.Right = tree.Count;
                    tree.Add(new Node { Pos = node.Pos + new Vector2i(size.X, 0), Size = new Vector2i(free.X - size.X, size.Y) });
                    node.Bottom = tree.Count;
                    tree.Add(new Node { Pos = node.Pos + new Vector2i(0, size.Y), Size = new Vector2i(free.X, free.Y - size.Y) });
                    return new AtlasLocation { IsRotated = true, Position = node.Pos, Size = size };
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the smallest power of 2 not less than the value
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private static int GetNextPow2(int v) {
            // Decrementing first keeps exact powers unchanged, and the shifts copy the top set bit
            // into every lower bit. 54 becomes 53, spreads to 63 and ends as 64, while 64 becomes
            // 63, stays 63 and ends as 64.
            v--;
            v |= v >> 1;
            v |= v >> 2;
            v |= v >> 4;
            v |= v >> 8;
            v |= v >> 16;
            v++;
            return v;
        }

        private static long GetTotalArea(IEnumerable<IAtlasItem> items) {
            return items.Sum(a => a.Size.Area);
        }

        private class Node {
            public Vector2i Pos;
            public Vector2i Size;
            public int Right;
            public int Bottom;
        }
    }
}
