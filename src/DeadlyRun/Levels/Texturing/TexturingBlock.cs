/*
 * Gives a block with a 2D collider four edges from its collider bounds, one list per side, and
 * lets two blocks cancel the sides they share. Texturer calls TryMerge to trim shared or
 * overlapping parts off both blocks, then reads what is left through HasEdges and GetEdges to
 * place sprites. ExecuteInEditMode makes Awake run in the editor too, so edges are built there as
 * well.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadlyRun.Levels.Texturing
{
    [RequireComponent(typeof(Collider2D))]
    [ExecuteInEditMode]
    public class TexturingBlock : MonoBehaviour
    {
        private Collider2D collider;

        /// <summary>
        /// Empty until InitEdges runs from Awake or Reset; before then, HasEdges and GetEdges throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Direction, List<Edge>> edges = new Dictionary<Direction, List<Edge>>();

        public Bounds Bounds { get { return collider.bounds; } }

        /// <summary>
        /// Builds a new flat list on each read, so changing the per-side lists while looping over
        /// it does not break the loop.
        /// </summary>
        public List<Edge> Edges
        {
            get { return edges.Values.SelectMany(list => list).ToList(); }
        }

        [UsedImplicitly]
        public void Awake()
        {
            collider = GetComponent<Collider2D>();

            InitEdges();
        }

        /// <summary>
        /// All edges run from min to max, so a Right edge equals a neighbour's Left edge when the
        /// sides line up, and a Top equals the Bottom of the block above. Equal edges are both
        /// removed, and overlapping ones are each replaced by what the other leaves uncovered.
        /// Example: A's (2,0)-(2,4) against B's (2,1)-(2,3) leaves A (2,0)-(2,1) and (2,3)-(2,4),
        /// and B's edge vanishes.
        /// </summary>
        public bool TryMerge(TexturingBlock block)
        {
            foreach (var edge in Edges)
            {
                foreach (var otherEdge in block.Edges)
                {
                    // Checked before overlap, because identical edges never count as overlapping.
                    if (edge == otherEdge)
                    {
                        edges[edge.Direction].Remove(edge);
                        block.edges[otherEdge.Direction].Remove(otherEdge);
                        return true;
                    }
                    
                    if (edge.OverlapsWith(otherEdge))
                    {
                        var edgeXored = edge.XorEdge(otherEdge);
                        edges[edge.Direction].Remove(edge);
                        edges[edge.Direction].AddRange(edgeXored);

                        var otherEdgeXored = otherEdge.XorEdge(edge);
                        block.edges[otherEdge.Direction].Remove(otherEdge);
                        block.edges[otherEdge.Direction].AddRange(otherEdgeXored);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Bounds are in world space and read when this runs, so moving the block afterwards does
        /// not update its edges.
        /// </summary>
        private void InitEdges()
        {
            var min = Bounds.min;
            var max = Bounds.max;
            edges[Direction.Top] =
                new List<Edge>
                {
                    new Edge(Direction.Top, new Vector3(min.x, max.y), new Vector3(max.x, max.y))
                };

            edges[Direction.Bottom] =
                new List<Edge>
                {
                new Edge(Direction.Bottom, new Vector3(min.x, min.y), new Vector3(max.x, min.y))
                };

            edges[Direction.Left] =
                new List<Edge>
                {
                new Edge(Direction.Left, new Vector3(min.x, min.y), new Vector3(min.x, max.y))
                };

            edges[Direction.Right] =
                new List<Edge>
                {
                new Edge(Direction.Right, new Vector3(max.x, min.y), new Vector3(max.x, max.y))
                };
        }

        /// <summary>
        /// Rebuilds all four full edges, undoing any trimming by TryMerge.
        /// </summary>
        public void Reset()
        {
            InitEdges();
        }

        public bool HasEdges(Direction direction)
        {
            return edges[direction].Any();
        }

        /// <summary>
        /// Returns the live list, so changes made by the caller alter the block.
        /// </summary>
        public List<Edge> GetEdges(Direction direction)
        {
            return edges[direction];
        }

        /// <summary>
        /// Draws the remaining edges in yellow in the scene view.
        /// </summary>
        public void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            foreach(var edge in edges.Values.SelectMany(list => list))
            {
                Gizmos.DrawLine(edge.Start, edge.End);
            }
        }
    }
}
