/*
 * Checks shared helpers: localized labels and text, random strings, list and Hashtable extensions,
 * Facebook graph parsing, camera lookup, aspect-ratio classes and the on-screen log reporter.
 * InRussian wraps tests that need a translated language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Assets.Source.Localization;
using DeadlyRun.Assets.Source.Tools;
using DeadlyRun.Tools;
using DeadlyRun.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = System.Collections.Hashtable;

namespace DeadlyRun.Tests;

public class ToolsTests : EngineTest
{
    /// <summary>
    /// A graph result stub that carries only the raw JSON.
    /// </summary>
    private sealed class Graph : Facebook.Unity.IGraphResult { public string RawResult { get; set; } }

    private static void InRussian(Action act)
    {
        L10n.CurrentLanguage = Language.Russian;
        // English is restored even when the action throws, so later tests are not left in Russian.
        try { act(); } finally { L10n.CurrentLanguage = Language.English; }
    }

    [Theory]
    [InlineData("Next", false, "Далее")]
    [InlineData("Next", true, "ДАЛЕЕ")]
    [InlineData("Play", true, "[Play]")]
    public void LocalizedLabelTranslatesOnAwake(string key, bool caps, string shown) => InRussian(() =>
    {
        Text text;
        // The key is placed while the scene is being built, so the label translates it when it
        // wakes.
        using (Engine.BuildScene()) (text = Set(Make<LocalizedLabel>(), "capitalized", caps).GetComponent<Text>()).text = key;
        Assert.Equal(shown, text.text);
    });

    [Fact]
    public void SetLocalizedTextTranslatesAndFormats() => InRussian(() =>
    {
        var text = Make<Text>();
        text.SetLocalizedText("Claim");
        Assert.Equal("Забрать", text.text);
        // The translated format string is filled with the arguments: "Lv. {0}" with 7 becomes "Ур.
        // 7".
        text.SetLocalizedText("Lv. {0}", 7);
        Assert.Equal("Ур. 7", text.text);
    });

    [Fact]
    public void RandomStringIsCapitalLetters()
    {
        var s = Tools.Tools.RandomString(1000);
        Assert.Matches("^[A-Z]{1000}$", s);
        // All 26 letters appear in 1000 characters. Two calls differ, and a length of 0 gives an
        // empty string.
        Assert.Equal(26, s.Distinct().Count());
        Assert.NotEqual(s, Tools.Tools.RandomString(1000));
        Assert.Equal("", Tools.Tools.RandomString(0));
    }

    [Fact]
    public void AsStringListsItems()
    {
        // Empty lists print as "[]", and a null list as "null".
        Assert.Equal("[1, 2, 3] [] null [a, b] []", string.Join(" ", new List<int> { 1, 2, 3 }.AsString(), new List<int>().AsString(),
            ((List<int>)null).AsString(), new[] { "a", "b" }.AsString(), new string[0].AsString()));
    }

    [Fact]
    public void MergeAndStripKeysWithNullValues()
    {
        var t = new Hashtable { ["a"] = 1, ["b"] = 2 };
        // Merge overwrites "b" with 3 and adds key 5. Merging null or the table into itself
        // changes nothing.
        t.Merge(new Hashtable { ["b"] = 3, [5] = "x" });
        t.Merge(null);
        t.Merge(t);
        // MergeStringKeys copies "c" but drops the non-string key 6.
        t.MergeStringKeys(new Hashtable { ["c"] = 4, [6] = "y" });
        Assert.Equal(new Hashtable { ["a"] = 1, ["b"] = 3, [5] = "x", ["c"] = 4 }, t);
        var n = new Hashtable { ["a"] = null, ["b"] = 1, ["c"] = null };
        n.StripKeysWithNullValues();
        Assert.Equal(new Hashtable { ["b"] = 1 }, n);
    }

    [Fact]
    public void ListAndGraphExtensions()
    {
        var list = new List<int> { 1, 2, 3, 4 };
        // Asking for 2 gives 2 distinct members of the list. Asking for more than 4 gives all of
        // them, and a null list throws.
        Assert.Equal(2, list.RandomElementsOrDefault(2).Distinct().Intersect(list).Count());
        Assert.Equal(list, list.RandomElementsOrDefault(9).OrderBy(i => i));
        Assert.Throws<ArgumentNullException>(() => ((List<int>)null).RandomElementsOrDefault(1));
        var arr = Enumerable.Range(0, 20).ToArray();
        // A shuffle of 20 items leaves the same items in a new order.
        arr.Shuffle();
        Assert.NotEqual(Enumerable.Range(0, 20), arr);
        Assert.Equal(Enumerable.Range(0, 20), arr.OrderBy(i => i));
        // Pop removes and returns the first element.
        Assert.Equal(1, list.Pop());
        Assert.Equal(new[] { 2, 3, 4 }, list);
        // JSON numbers come back as long, and a top-level array gives null.
        Assert.Equal(2L, new Graph { RawResult = "{\"n\":2}" }.AsDictionary()["n"]);
        Assert.Null(new Graph { RawResult = "[1]" }.AsDictionary());
    }

    [Fact]
    public void UIToolsFindCamerasAndSizes()
    {
        Camera def = Make<Camera>(), ui = Make<Camera>();
        (def.cullingMask, ui.cullingMask, ui.aspect) = (1, 1 << 5, 2);
        // The inactive third camera is left out of FindActive.
        Make<Camera>().gameObject.SetActive(false);
        Assert.Equal(new[] { def, ui }, UITools.FindActive<Camera>());
        Assert.Equal((ui, def, (Camera)null), (UITools.FindCameraForLayer(5), UITools.FindCameraForLayer(0), UITools.FindCameraForLayer(8)));
        // The layer-5 camera has aspect 2, so its world width is twice its height.
        Assert.Equal(new Vector2(20, 10), UITools.GetCameraWorldSize(5));
        AndroidJavaObject.MaxTextureSize = 2048;
        // The finally restores the default size for other tests.
        try { Assert.Equal(2048, UITools.GetMaxTextureSize()); } finally { AndroidJavaObject.MaxTextureSize = 4096; }
    }

    [Theory]
    [InlineData(1.7f, AspectRatio._16x9, true)]
    [InlineData(1.69f, AspectRatio._16x10, true)]
    [InlineData(1.6f, AspectRatio._16x10, true)]
    [InlineData(1.59f, AspectRatio._3x2, true)]
    [InlineData(1.5f, AspectRatio._3x2, true)]
    [InlineData(1.49f, AspectRatio._4x3, false)]
    public void ScreenUtilsAspectThresholds(float aspect, AspectRatio ratio, bool tall)
    {
        var cam = Make<Camera>();
        (cam.tag, cam.aspect) = ("MainCamera", aspect);
        Assert.Equal((ratio, tall), (ScreenUtils.AspectRatio, ScreenUtils.TallScreen));
    }

    [Fact]
    public void ReporterGUIDrawsTheLog()
    {
        var reporter = new GameObject("Reporter", typeof(Reporter), typeof(ReporterGUI)).GetComponent<Reporter>();
        Debug.Log("hello");
        // A log line shows up only after a frame has run.
        Assert.Equal("", reporter.Shown);
        Engine.RunFrame();
        Assert.Contains("[Log] hello", reporter.Shown);
    }
}
