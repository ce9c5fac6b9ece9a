using System;
using System.Linq;
using DeadlyRun.UI.Faders;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests;

public class FaderTests : EngineTest
{
    private static readonly Vector3 Rest = new Vector3(10, 20);

    private static void Run(float seconds) => Engine.RunSeconds(seconds);

    private static bool AtRest(Transform t) => (t.localPosition - Rest).magnitude < 0.01f && (t.localScale - Vector3.one).magnitude < 0.01f;

    private static (GuiFader, Transform[] parts) Build(string name)
    {
        var root = new GameObject(name);
        root.transform.SetParent(new GameObject("Canvas").transform);
        root.transform.localPosition = Rest;
        var fader = (GuiFader)root.AddComponent(Type.GetType($"DeadlyRun.UI.Faders.{name}, DeadlyRun"));
        Transform Part(string field, bool shown = false)
        {
            var part = new GameObject(field).transform;
            (part.parent, part.localPosition) = (root.transform, Rest);
            part.gameObject.SetActive(shown);
            if (field != "icon") Set(fader, field, field == "image" ? part.gameObject.AddComponent<Image>() : part.gameObject);
            return part.gameObject.transform;
        }
        switch (name)
        {
            case "AlphaFader": Set(fader, "Duration", 0.4f); break;
            case "ChestRoomFader": Part("skull", true); return (fader, new[] { Part("chests"), Part("keys") });
            case "CreateZombieFader":
                var parts = new[] { Part("rightPart"), Part("icon", true), Part("icon", true) };
                Set(fader, "icons", parts.Skip(1).Select(i => i.gameObject).ToList());
                return (fader, parts);
            case "SideFader": return (fader, new[] { Part("slideFromLeft"), Part("slideFromRight") });
            case "WeaponryFader": return (fader, new[] { Part("weaponry") });
            case "RewardFader":
                var image = Part("image", true);
                root.SetActive(false);
                return (fader, new[] { root.transform, image });
            case "PopUpFader": root.AddComponent<CanvasGroup>(); root.SetActive(false); break;
            case "ExitWindowFader": new GameObject("PauseButton").transform.position = new Vector3(500, -300); break;
        }
        return (fader, new[] { root.transform });
    }

    public static TheoryData<string> Faders => new() { "AlphaFader", "ChestRoomFader", "CreateZombieFader", "ExitWindowFader",
        "PopUpFader", "RewardFader", "SideFader", "SwapLeftFader", "WeaponryFader" };

    [Theory, MemberData(nameof(Faders))]
    public void FadeInBringsThePartsToRestAndFadeOutTakesThemAwayThenFinishes(string name)
    {
        var (fader, parts) = Build(name);
        var group = fader.GetComponent<CanvasGroup>();
        if (name == "ExitWindowFader") Time.timeScale = 0;
        Engine.RunFrame();
        for (var round = name == "ExitWindowFader" ? 1 : 0; round < 2; round++)
        {
            fader.FadeIn();
            Engine.RunFrame();
            Assert.True(group ? group.alpha < 0.99f : parts.Any(p => !AtRest(p)));
            Run(1.5f);
            Assert.All(parts, p => Assert.True(p.gameObject.activeInHierarchy && AtRest(p)));
            Assert.True(!group || group.alpha == 1);
            float start = Time.unscaledTime, finished = 0;
            fader.FadeOut(() => finished = finished > 0 ? -1 : Time.unscaledTime);
            Run(1.5f);
            Assert.InRange(finished - start, 0.09f, 1.5f);
            Assert.All(parts, p => Assert.True(p.gameObject.activeInHierarchy
                ? p.localScale.x < 0.01f || group && group.alpha < 0.01f || Mathf.Abs(p.localPosition.x - Rest.x) >= 1000
                : (p.localPosition - Rest).magnitude < 0.01f));
        }
    }

    [Theory, InlineData("SideFader"), InlineData("WeaponryFader")]
    public void FadeInDuringFadeOutSettlesAtRest(string name)
    {
        var (fader, parts) = Build(name);
        fader.FadeIn();
        Run(1);
        var finished = false;
        fader.FadeOut(() => finished = true);
        Run(0.1f);
        fader.FadeIn();
        Run(1);
        Assert.False(finished);
        Assert.All(parts, p => Assert.True(p.gameObject.activeSelf && AtRest(p)));
    }

    [Fact]
    public void ExitWindowFaderWithoutPauseButtonOnlyShrinks()
    {
        var (fader, _) = Build("ExitWindowFader");
        GameObject.Find("PauseButton").SetActive(false);
        fader.FadeIn();
        Engine.RunFrame();
        Assert.True(AtRest(fader.transform));
        var finished = false;
        fader.FadeOut(() => finished = true);
        Run(0.2f);
        Assert.True(finished && fader.transform.localPosition == Rest && fader.transform.localScale == Vector3.zero);
    }

    [Fact]
    public void RewardFaderWithoutSlideDropsOnlyTheImageAndFinishesAfterASecond()
    {
        var (fader, parts) = Build("RewardFader");
        Set(fader, "slide", false).gameObject.SetActive(true);
        fader.FadeIn();
        Engine.RunFrame();
        Assert.True(AtRest(parts[0]) && !AtRest(parts[1]));
        var finished = false;
        fader.FadeOut(() => finished = true);
        Run(0.9f);
        Assert.False(finished);
        Run(0.2f);
        Assert.True(finished && AtRest(parts[0]) && parts[0].gameObject.activeSelf);
    }

    [Fact]
    public void MessageShowsForItsTimeAndANewOneFadesOutThePrevious()
    {
        GameObject prefab;
        using (Engine.CreateAssets()) prefab = new GameObject("MessageText", typeof(CanvasGroup), typeof(Text), typeof(MessageText));
        Set(prefab.GetComponent<MessageText>(), "text", prefab.GetComponent<Text>());
        var board = Set(Make<Messages>(), "MessageText", prefab);
        board.Show("First");
        var first = board.GetComponentInChildren<MessageText>();
        Engine.RunFrame();
        Assert.InRange(first.transform.localScale.x, 0.7f, 0.75f);
        Run(2);
        var group = first.GetComponent<CanvasGroup>();
        Assert.True(first.transform.localScale == Vector3.one && group.alpha == 1);
        Assert.InRange(first.transform.localPosition.y, 2, 3);
        board.Show("Second");
        Run(0.2f);
        Assert.InRange(group.alpha, 0.01f, 0.99f);
        Run(0.3f);
        Assert.True(first == null);
        var second = board.GetComponentInChildren<MessageText>();
        Assert.Equal("Second", second.GetComponent<Text>().text);
        Run(3.4f);
        Assert.InRange(second.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Run(0.2f);
        Assert.True(second == null);
    }
}
