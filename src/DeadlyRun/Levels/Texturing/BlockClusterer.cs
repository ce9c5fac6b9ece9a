/*
 * Groups texturing blocks into disjoint clusters, each kept as a list. CreateCluster adds a block
 * alone if it is in no cluster yet, and AddToSameCluster joins two blocks, merging their clusters
 * when they differ.
 */
using System;
using System.Collections.Generic;

namespace DeadlyRun.Levels.Texturing
{
    public class BlockClusterer
    {
        private readonly List<List<TexturingBlock>> clusters = new List<List<TexturingBlock>>();

        /// <summary>
        /// There are four cases. If neither block has a cluster, a new pair is made. If one has a
        /// cluster, the other is added to it. Two different clusters are joined by appending B's
        /// members to A and dropping B. Two blocks already together change nothing.
        /// </summary>
        public void AddToSameCluster(TexturingBlock blockA, TexturingBlock blockB)
        {
            var clusterA = FindCluster(blockA);
            var clusterB = FindCluster(blockB);

            if (clusterA == null && clusterB == null)
            {
                clusters.Add(new List<TexturingBlock> {blockA, blockB});
            }
            else if (clusterA != null && clusterB == null)
            {
                clusterA.Add(blockB);
            }
            else if (clusterA == null)
            {
                clusterB.Add(blockA);
            }
            else if (clusterA != clusterB)
            {
                clusterA.AddRange(clusterB);
                clusters.Remove(clusterB);
            }
        }

        public void CreateCluster(TexturingBlock block)
        {
            var cluster = FindCluster(block);

            if (cluster == null)
                clusters.Add(new List<TexturingBlock> { block });
        }

        public List<List<TexturingBlock>> Clusters
        {
            get { return clusters; }
        }

        /// <summary>
        /// Linear search over all clusters; returns null when the block is in none.
        /// </summary>
        private List<TexturingBlock> FindCluster(TexturingBlock block)
        {
            return clusters.Find(cluster => cluster.Contains(block));
        }
    }
}
