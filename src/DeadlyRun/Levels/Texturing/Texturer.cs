/*
 * Builds sprite decoration for a level from its TexturingBlock objects. Clusterize groups blocks
 * that share or overlap sides, trimming those sides off each block as it goes. Texture then
 * parents each cluster's blocks under a new Cluster object, and TextureCluster lays tiled UI
 * images on the remaining sides. Edges of one side are sorted and chained by MergeEdges, so each
 * run of touching edges gets one stretched sprite. CleanTextures moves the blocks out and deletes
 * every Cluster object.
 */
using DeadlyRun.Tools;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadlyRun.Levels.Texturing
{
    using UI = UnityEngine.UI;

    public class Texturer
    {
        public Texturer(PlatformTextures textures, GameObject root)
        {
            this.textures = textures;
            this.root = root;
        }

        /// <summary>
        /// Blocks end up under Cluster/Platforms. SetParent keeps their world positions, so placing
        /// the cluster root at the first block does not move them.
        /// </summary>
        public void Texture(List<TexturingBlock> items)
        {
            var clusterer = Clusterize(items);
            var parent = root.AddOrReplaceChild("Clusters");
            foreach (var cluster in clusterer.Clusters)
            {
                var rootCluster = parent.AddEmptyChild("Cluster");
                var rootTextures = rootCluster.AddEmptyChild("Textures");
                var rootPlatforms = rootCluster.AddEmptyChild("Platforms");

                rootPlatforms.transform.SetParent(rootCluster.transform, false);
                rootCluster.transform.position = cluster[0].transform.position;
                foreach (var block in cluster)
                {
                    block.transform.SetParent(rootPlatforms.transform);
                }

                TextureCluster(cluster, rootTextures);
            }
        }

        /// <summary>
        /// Consumes items, which is empty on return. TryMerge trims shared sides off both blocks,
        /// which keeps inner seams untextured later. Example: A touches B, B touches C, and A does
        /// not touch C. A's pass makes {A,B}, then B's pass finds B already clustered and adds C.
        /// </summary>
        public BlockClusterer Clusterize(List<TexturingBlock> items)
        {
            var clusterer = new BlockClusterer();

            while (items.Any())
            {
                var current = items[0];
                items.RemoveAt(0);

                clusterer.CreateCluster(current);
                foreach (var block in items)
                {
                    // Each TryMerge call settles at most one matching or overlapping pair of
                    // sides.
                    if (current.TryMerge(block))
                    {
                        clusterer.AddToSameCluster(current, block);
                    }
                }
            }

            return clusterer;
        }

        /// <summary>
        /// Blocks are moved under Temp first, because destroying a Cluster would also destroy the
        /// blocks parented inside it. GameObject.Find returns one match at a time, so the loop
        /// repeats until no object named Cluster is left.
        /// </summary>
        public void CleanTextures()
        {
            var temp = root.AddOrReplaceChild("Temp", true);

            var blocks = Object.FindObjectsOfType<TexturingBlock>();
            foreach (var block in blocks)
            {
                block.transform.SetParent(temp.transform);
            }
            var cluster = GameObject.Find("Cluster");
            while (cluster != null)
            {
                Object.DestroyImmediate(cluster);
                cluster = GameObject.Find("Cluster");
            }
        }

        public void TextureCluster(List<TexturingBlock> blocks, GameObject parent)
        {
            var ground = parent.AddEmptyChild("Grounds", true);
            var left = parent.AddEmptyChild("Lefts", true);
            var right = parent.AddEmptyChild("Rights", true);
            var bottom = parent.AddEmptyChild("Bottoms", true);
            var top = parent.AddEmptyChild("Tops", true);

            foreach (var block in blocks)
            {
                // The ground sprite spans the block: lossyScale, taken as a Vector2, gives its
                // width and height in world units.
                InsertSprite("Ground", textures.Ground, ground, block.Bounds.center, block.transform.lossyScale);
            }

            foreach (var edge in HorizontalMerge(blocks, Direction.Top))
            {
                var center = edge.Center;
                // Tops are drawn 0.1 units below the edge.
                center.y -= 0.1f;
                // The extra 90 (60 for bottoms) is added to the pixel width before the 1/200
                // scale, which widens the sprite by 0.45 (0.3) units. Left and right sprites keep
                // their native width and stretch in height.
                InsertSprite("Top", textures.Platos.RandomElement(), top, center, edge.Size, 0, 90);
            }

            foreach (var edge in HorizontalMerge(blocks, Direction.Bottom))
            {
                InsertSprite("Bottom", textures.Bottom, bottom, edge.Center, edge.Size, 0, 60);
            }

            foreach (var edge in VerticalMerge(blocks, Direction.Left))
            {
                InsertSprite("Left", textures.Left, left, edge.Center, 0, edge.Size);
            }

            foreach (var edge in VerticalMerge(blocks, Direction.Right))
            {
                InsertSprite("Right", textures.Right, right, edge.Center, 0, edge.Size);
            }
        }

        private void InsertSprite(string name, Sprite sprite, GameObject parent, Vector3 position, Vector2 scale, float additionalWidth = 0)
        {
            InsertSprite(name, sprite, parent, position, scale.x, scale.y);
        }
        /// <summary>
        /// Width and height are in world units, and 0 keeps the sprite's native size. The
        /// RectTransform size is set to 200 times the value and the scale is divided by 200.
        /// Example: an edge of size 3 with additionalWidth 90 gets sizeDelta.x 690, which is 3.45
        /// world units.
        /// </summary>
        private void InsertSprite(string name, Sprite sprite, GameObject parent, Vector3 position, float width = 0, float height = 0, float additionalWidth = 0)
        {
            var go = new GameObject(name);

            var image = go.AddComponent<UI.Image>();
            image.sprite = sprite;

            image.transform.SetParent(parent.transform, false);
            image.gameObject.transform.Translate(position);

            image.SetNativeSize();
            var rectTransform = image.GetComponent<RectTransform>();

            var sizeDelta = rectTransform.sizeDelta;

            rectTransform.sizeDelta = new Vector2((width.Equals(0) ? sizeDelta.x : (width * 200) + additionalWidth), height.Equals(0) ? sizeDelta.y : height * 200);
            
            image.type = UI.Image.Type.Tiled;

            var scale = image.transform.localScale;
            image.transform.localScale = new Vector3(scale.x / 200, scale.y / 200, scale.z / 200);
        }

        /// <summary>
        /// Sorting by y, then x, puts edges on one line next to each other from left to right,
        /// which MergeEdges relies on.
        /// </summary>
        private List<Edge> HorizontalMerge(List<TexturingBlock> blocks, Direction direction)
        {
            var horizontalEdges =
                blocks.Where(block => block.HasEdges(direction)).SelectMany(block => block.GetEdges(direction))
                    .ToList();

            var orderedHorizontalEdges = horizontalEdges.OrderBy(edge => edge.Start.y).ThenBy(edge => edge.Start.x).ToList();

            return MergeEdges(orderedHorizontalEdges);
        }

        /// <summary>
        /// Sorting by x, then y, gives bottom-to-top runs along each vertical line.
        /// </summary>
        private List<Edge> VerticalMerge(List<TexturingBlock> blocks, Direction direction)
        {
            var verticalEdges =
                blocks.Where(block => block.HasEdges(direction)).SelectMany(block => block.GetEdges(direction))
                    .ToList();

            var orderedVerticalEdges = verticalEdges.OrderBy(edge => edge.Start.x).ThenBy(edge => edge.Start.y).ToList();

            return MergeEdges(orderedVerticalEdges);
        }

        /// <summary>
        /// Greedy chaining over the sorted list, which it consumes. Example: (0,0)-(1,0),
        /// (1,0)-(2,0) and (5,0)-(6,0) give (0,0)-(2,0) and (5,0)-(6,0), since (2,0) and (5,0) are
        /// three units apart.
        /// </summary>
        private static List<Edge> MergeEdges(List<Edge> sortedEdges)
        {
            var cleanupEdges = new List<Edge>();
            while (sortedEdges.Any())
            {
                var current = sortedEdges[0];
                sortedEdges.RemoveAt(0);
                while (sortedEdges.Any() && current.MergeableWith(sortedEdges[0]))
                {
                    var other = sortedEdges[0];
                    sortedEdges.RemoveAt(0);
                    current = current.Merge(other);
                }

                cleanupEdges.Add(current);
            }

            return cleanupEdges;
        }

        private PlatformTextures textures;
        private GameObject root;
    }
}
