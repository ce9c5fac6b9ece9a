/*
 * Tests platform texturing. Texturer groups touching TexturingBlocks into clusters and gives each
 * cluster tiled Image children for ground, left, right, bottom and top. Edge handles overlap, xor,
 * equality and merging of block outlines. BlockClusterer merges groups of blocks. Describe
 * flattens a cluster's images into one string of name, position and size for exact comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Levels.Texturing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests;

public class TexturingTests : EngineTest
{
    private static Sprite S(int w, int h) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// The collider follows localScale, so the block spans w by h world units centered at (x, y).
    /// </summary>
    private static TexturingBlock Block(float x, float y, float w, float h)
    {
        var go = new GameObject("Block", typeof(BoxCollider2D));
        go.transform.position = new Vector3(x, y);
        go.transform.localScale = new Vector3(w, h, 1);
        return go.AddComponent<TexturingBlock>();
    }

    /// <summary>
    /// A horizontal top edge from x0 to x1 at height y.
    /// </summary>
    private static Edge E(float x0, float x1, float y = 0) => new Edge(Direction.Top, new Vector3(x0, y), new Vector3(x1, y));

    private static string R(Edge e) => $"{e.Start.x}..{e.End.x}";

    /// <summary>
    /// Invariant formatting keeps the decimal point a dot whatever the locale.
    /// </summary>
    private static string Describe(Transform cluster) => string.Join(" | ",
        cluster.Find("Textures").GetComponentsInChildren<Image>().Select(i => FormattableString.Invariant(
            $"{i.name} {i.transform.position.x:0.##},{i.transform.position.y:0.##} {i.rectTransform.sizeDelta.x:0.##}x{i.rectTransform.sizeDelta.y:0.##}")));

    [Fact]
    public void TextureClustersBlocksCutsSharedEdgesAndTilesTheRest()
    {
        var tex = Make<PlatformTextures>();
        (tex.Platos, tex.Ground, tex.Bottom, tex.Left, tex.Right) = (new List<Sprite> { S(64, 40) }, S(10, 10), S(64, 30), S(50, 64), S(52, 64));
        var root = new GameObject("Level");
        // Block a spans x -3..3 and b spans 3..7, so they touch at x 3. Block d spans -1..1 and
        // sits on a. Block c at x 20 is apart, which gives clusters {a, b, d} and {c}.
        TexturingBlock a = Block(0, 0, 6, 1), b = Block(5, 0, 4, 1), d = Block(0, 1, 2, 1), c = Block(20, 0, 1, 1);
        var texturer = new Texturer(tex, root);
        texturer.Texture(new List<TexturingBlock> { a, b, d, c });

        var clusters = root.transform.Find("Clusters").Cast<Transform>().ToList();
        Assert.Equal(2, clusters.Count);
        // Images are 200 units per world unit, so a 6-wide ground is 1200. The sides at x 3,
        // shared by a and b, get no Left or Right. The top of a minus d's base leaves -3..-1 and
        // 1..3, and 1..3 merges with b's 3..7 into 1..7. Each top piece is 90 wider than its span
        // (2 units → 490, 6 → 1290) and the bottom 60 wider (10 → 2060).
        Assert.Equal("Ground 0,0 1200x200 | Ground 5,0 800x200 | Ground 0,1 400x200 | Left -3,0 50x200 | Left -1,1 50x200 | " +
                     "Right 1,1 52x200 | Right 7,0 52x200 | Bottom 2,-0.5 2060x30 | " +
                     "Top -2,0.4 490x40 | Top 4,0.4 1290x40 | Top 0,1.4 490x40", Describe(clusters[0]));
        Assert.Equal("Ground 20,0 200x200 | Left 19.5,0 50x200 | Right 20.5,0 52x200 | Bottom 20,-0.5 260x30 | Top 20,0.4 290x40",
            Describe(clusters[1]));
        var images = root.GetComponentsInChildren<Image>();
        // A 0.005 scale turns 200 image units into one world unit.
        Assert.All(images, i => Assert.True(i.type == Image.Type.Tiled && Math.Abs(i.transform.localScale.x - 0.005f) < 1e-6));
        Assert.Equal(new[] { a, b, d }, clusters[0].Find("Platforms").GetComponentsInChildren<TexturingBlock>());
        // Blocks keep their world position when moved under a cluster. Cluster c is placed at
        // block c's position.
        Assert.Equal((new Vector3(5, 0), new Vector3(20, 0)), (b.transform.position, clusters[1].position));

        // Cleaning removes the clusters and images but keeps the blocks, moved under "Temp".
        texturer.CleanTextures();
        Assert.Null(GameObject.Find("Cluster"));
        Assert.Empty(root.GetComponentsInChildren<Image>());
        Assert.All(new[] { a, b, c, d }, k => Assert.True(k && k.transform.parent.name == "Temp"));
    }

    /// <summary>
    /// XorEdge returns the parts of the first edge that the second does not cover. Edges that only
    /// touch, as at x 2, do not overlap, and then the first edge comes back whole.
    /// </summary>
    [Theory]
    [InlineData(0, 4, 1, 2, true, "0..1 2..4")]
    [InlineData(1, 2, 0, 4, true, "")]
    [InlineData(0, 2, 1, 3, true, "0..1")]
    [InlineData(0, 2, 2, 4, false, "0..2")]
    [InlineData(0, 4, 0, 4, false, "")]
    public void EdgeOverlapAndXor(float a0, float a1, float b0, float b1, bool overlaps, string xor)
    {
        Edge a = E(a0, a1), b = E(b0, b1);
        Assert.Equal((overlaps, overlaps), (a.OverlapsWith(b), b.OverlapsWith(a)));
        Assert.Equal(xor, string.Join(" ", a.XorEdge(b).Select(R)));
    }

    [Fact]
    public void EdgeLinesEqualityAndMerge()
    {
        // Edges of different directions do not overlap even when they cross.
        Assert.False(E(0, 4).OverlapsWith(new Edge(Direction.Left, new Vector3(2, 0), new Vector3(2, 1))));
        // Equality allows a 0.05 gap in an end but not 0.5, and reversed ends are not equal.
        Assert.True(E(0, 1) == E(0.05f, 1));
        Assert.False(E(0, 1) == E(1, 0) || E(0, 1) == E(0.5f, 1));
        // A 0.5 gap is still mergeable, but a 1.5 gap is not.
        Assert.True(E(0, 1).MergeableWith(E(1.5f, 3)));
        Assert.False(E(0, 1).MergeableWith(E(2.5f, 3)));
        Edge a = E(0, 1), b = E(1.5f, 3);
        Assert.Equal("0..3", R(a.Merge(b)));
        // XOffset shifts the merged edge: 0..3 becomes 1..4.
        a.XOffset = b.XOffset = 1;
        Assert.Equal("1..4", R(a.Merge(b)));
    }

    [Fact]
    public void ClustererMergesGroupsWithoutDuplicates()
    {
        var k = Enumerable.Range(0, 5).Select(_ => Make<TexturingBlock>()).ToArray();
        var c = new BlockClusterer();
        c.AddToSameCluster(k[0], k[1]);
        c.AddToSameCluster(k[1], k[2]);
        c.AddToSameCluster(k[3], k[0]);
        // Adding two blocks already in one cluster, or creating a cluster for a clustered block,
        // adds no duplicates. That leaves one cluster of 4 and one of k4.
        c.AddToSameCluster(k[2], k[0]);
        c.CreateCluster(k[1]);
        c.CreateCluster(k[4]);
        Assert.Equal(new[] { 4, 1 }, c.Clusters.Select(l => l.Count));
        // Joining k4 with k2 fuses both clusters into one, with k4's cluster first.
        c.AddToSameCluster(k[4], k[2]);
        Assert.Equal(new[] { k[4], k[0], k[1], k[2], k[3] }, c.Clusters.Single());
    }
}
