/*
 * A 2D segment along one side of a block, with helpers to split, test overlap, subtract and chain
 * segments. Start and End add XOffset and YOffset to the stored points and drop z, while equality,
 * MergeableWith and Merge use the raw points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadlyRun.Levels.Texturing
{
    public class Edge : IEquatable<Edge>
    {
        public float YOffset { get; set; }
        public float XOffset { get; set; }
        
        private Vector3 start;
        private Vector3 end;

        public Direction Direction { get; private set; }  
        public Vector3 Start { get { return new Vector3(start.x + XOffset, start.y + YOffset); } }
        public Vector3 End { get { return new Vector3(end.x + XOffset, end.y + YOffset); } }

        public Vector3 Center { get { return Start + (End - Start) / 2; } }
        public float Size { get { return (End - Start).magnitude; } }

        /// <summary>
        /// Only a point strictly inside splits the edge. The pieces are built from the offset Start
        /// and End with zero offsets of their own, so they stay in the same place.
        /// </summary>
        public List<Edge> TrySplit(Vector3 point)
        {
            if (PointIsInSegment(point))
                return new List<Edge> {new Edge(Direction, Start, point), new Edge(Direction, point, End)};

            return new List<Edge> {this};
        }

        /// <summary>
        /// Collinear edges that only meet end to end, or are identical, do not count, because every
        /// test goes through PointIsInSegment, which rejects endpoints.
        /// </summary>
        public bool OverlapsWith(Edge other)
        {
            if (!LiesOnTheSameLine(other))
                return false;

            return PointIsInSegment(other.Start) || PointIsInSegment(other.End) || other.PointIsInSegment(Start) || other.PointIsInSegment(End);
        }

        /// <summary>
        /// The distances to both ends add up to the length only for points on the segment. Example:
        /// for (0,0)-(4,0), the point (1,0) gives 3 + 1 = 4 and is inside, while (1,1) gives about
        /// 3.16 + 1.41 and is not.
        /// </summary>
        private bool PointIsInSegment(Vector3 point)
        {
            if (point == Start || point == End)
                return false;

            return Math.Abs(((End - point).magnitude + (Start - point).magnitude) - Size) < 0.0001f;
        }

        /// <summary>
        /// Returns the parts of this edge that other does not cover. Example: this (0,0)-(4,0) and
        /// other (1,0)-(3,0) split into (0,0)-(1,0), (1,0)-(3,0) and (3,0)-(4,0). The middle
        /// piece's center (2,0) lies inside other, so it is dropped.
        /// </summary>
        public List<Edge> XorEdge(Edge other)
        {
            var xorEdges =
                TrySplit(other.Start).SelectMany(edge => edge.TrySplit(other.End)).ToList();

            for (int i = xorEdges.Count - 1; i >= 0; --i)
                if (other.PointIsInSegment(xorEdges[i].Center))
                    xorEdges.RemoveAt(i);

            return xorEdges;
        }

        public bool LiesOnTheSameLine(Edge edge)
        {
            return PointOntheLine(edge.Start.x, edge.Start.y) && PointOntheLine(edge.End.x, edge.End.y);
        }

        /// <summary>
        /// Cross product of (point - Start) and (End - Start), which is zero for collinear points.
        /// The 0.01 bound is absolute and not scaled by the edge's length.
        /// </summary>
        private bool PointOntheLine(float x, float y)
        {
            var cross = ((x - Start.x) * (End.y - Start.y)) - ((y - Start.y) * (End.x - Start.x));
            return Math.Abs(cross) < 0.01f;
        }


        /// <summary>
        /// Chaining test for sorted edges: this edge's end must be close to the other's start. Only
        /// points are compared, not direction or line.
        /// </summary>
        public bool MergeableWith(Edge edge)
        {
            return end.AlmostEquals(edge.start, 1f);
        }

        public Edge Merge(Edge edge)
        {
            // Raw points, with this edge's offsets, so the merged edge is offset as its pieces are.
            return new Edge(Direction, start, edge.end) { XOffset = XOffset, YOffset = YOffset };
        }


        public Edge(Direction direction, Vector3 start, Vector3 end)
        {
            Direction = direction;
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Tolerant comparison of raw points that ignores Direction and offsets. Start is matched
        /// to start, so a reversed segment is not equal.
        /// </summary>
        public bool Equals(Edge other)
        {
            return start.AlmostEquals(other.start, 0.1f) && end.AlmostEquals(other.end, 0.1f);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((Edge)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return start.GetHashCode() * 397 ^ end.GetHashCode();
            }
        }

        public static bool operator == (Edge left, Edge right)
        {
            return Equals(left, right);
        }

        public static bool operator != (Edge left, Edge right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return string.Format("Start: {0}, End: {1}", start, end);
        }
    }
}
