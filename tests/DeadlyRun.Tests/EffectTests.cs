using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.UI.Components;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace DeadlyRun.Tests;

public class EffectTests : EngineTest
{
    /// <summary>
    /// Runs frames until the given game seconds have passed.
    /// </summary>
    private static void Run(float seconds) => Engine.RunSeconds(seconds);

    private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");

    private static GameObject Prefab(string name, params Type[] types)
    {
        // Made inside CreateAssets, as a prefab rather than a scene object.
        using (Engine.CreateAssets()) return new GameObject(name, types);
    }

    private static Transform MainCamera(Vector3 position)
    {
        var camera = Make<Camera>();
        (camera.tag, camera.transform.position) = ("MainCamera", position);
        return camera.transform;
    }

    [Fact]
    public void BoosterApplyEffectShowsAnEffectTintedByBoosterAtItsOrigin()
    {
        var prefab = Prefab("Effect", typeof(ParticleSystem));
        prefab.SetActive(false);
        var booster = Set(Make<BoosterApplyEffect>(), "effect", prefab);
        booster.transform.position = new Vector3(3, 4);
        var colors = new[] { Color.red, Color.green, Color.black, Color.yellow };
        (booster.SpeedBoostColor, booster.AccelerationBoostColor, booster.JumpBoostColor, booster.CooldownBoostColor) = (colors[0], colors[1], colors[2], colors[3]);
        // One Show per booster type in enum order; the colors are expected in that order.
        foreach (var type in Enum.GetValues<BoosterType>()) booster.Show(type);
        var effects = booster.GetComponentsInChildren<ParticleSystem>();
        Assert.Equal(colors, effects.Select(e => e.startColor));
        Assert.All(effects, e => Near(new Vector3(3, 4), e.transform.position));
    }

    [Fact]
    public void BrainInHandShrinksTheBrainAwayAndIgnoresEatsMeanwhile()
    {
        BrainInHand hand;
        var brain = new GameObject("Brain").transform;
        brain.localScale = new Vector3(2, 2, 2);
        brain.gameObject.SetActive(false);
        // Built as part of a scene, so the brain counts as placed when the scene loads.
        using (Engine.BuildScene()) brain.SetParent((hand = Set(Make<BrainInHand>(), "brain", brain)).transform);
        hand.Eat();
        Run(0.5f);
        Assert.True(brain.gameObject.activeSelf);
        // Eaten mid-shrink at 0.5 s: ignored, so by 1.7 s the first shrink is done.
        hand.Eat();
        Run(1.2f);
        Assert.False(brain.gameObject.activeSelf);
        Near(Vector3.zero, brain.localScale);
        hand.Eat();
        // Eating after the shrink starts again from the full scale.
        Near(new Vector3(2, 2, 2), brain.localScale);
    }

    [Fact]
    public void PowPutsItsEffectHalfAUnitToTheRight()
    {
        var pow = Set(Make<Pow>(), "powGameObject", Prefab("PowEffect"));
        pow.transform.position = new Vector3(1, 2);
        pow.Action();
        Near(new Vector3(1.5f, 2), GameObject.Find("PowEffect(Clone)").transform.position);
    }

    [Fact]
    public void RotateTurnsByTimeAndToolsRotateByFrame()
    {
        var timed = Make<Rotate>();
        timed.transform.eulerAngles = new Vector3(0, 0, 30);
        var framed = Make<DeadlyRun.Assets.Source.Tools.Rotate>();
        framed.Speed = 2;
        // 30 frames at 1/60 s and 30 at 1/30 s: 60 frames, 1.5 s in all.
        Engine.RunFrames(30, 1 / 60f);
        Engine.RunFrames(30, 1 / 30f);
        // By time: 100 degrees a second over 1.5 s turns y from 0 to 150.
        Near(Quaternion.Euler(0, 150, 30) * Vector3.right, timed.transform.rotation * Vector3.right);
        // By frame: 2 degrees a frame over 60 frames turns z to 120.
        Near(Quaternion.Euler(0, 0, 120) * Vector3.right, framed.transform.rotation * Vector3.right);
    }

    [Fact]
    public void ArrowJumperAndLineWonderSwingBackAndForthForever()
    {
        var arrow = Make<ArrowJumper>().transform;
        arrow.localPosition = new Vector3(5, 100);
        var line = Set(Set(Make<LineWonder>(), "offset", 300), "duration", 0.5f).transform;
        line.localPosition = new Vector3(50, 7);
        for (var i = 0; i < 6; i++)
        {
            Run(0.5f);
            // The arrow swings 20 units down and back each half second; the line moves offset 300
            // over duration 0.5.
            Near(new Vector3(5, i % 2 == 0 ? 80 : 100), arrow.localPosition, 0.5f);
            Near(new Vector3(i % 2 == 0 ? 350 : 50, 7), line.localPosition, 1);
        }
    }

    [Fact]
    public void LotteryForcePushesABallUpTiltedWithinItsRange()
    {
        var lottery = Make<LotteryForce>();
        var ball = Make<Rigidbody2D>("Ball");
        var collider = ball.gameObject.AddComponent<BoxCollider2D>();
        // A fixed seed keeps the 50 pushes repeatable.
        UnityEngine.Random.seed = 3;
        var angles = Enumerable.Range(0, 50).Select(_ =>
        {
            ball.velocity = Vector2.zero;
            lottery.OnTriggerEnter2D(collider);
            // The tilt from straight up in degrees; positive leans left.
            return Math.Atan2(-ball.velocity.x, ball.velocity.y) * 180 / Math.PI;
        }).ToList();
        Assert.InRange(angles.Min(), -15.01, -5);
        Assert.InRange(angles.Max(), 5, 15.01);
    }

    [Fact]
    public void ObjectToMouseFollowsThePointerAtDepth25()
    {
        MainCamera(new Vector3(1, 1, -10));
        var follower = Make<ObjectToMouse>();
        Input.mousePosition = new Vector3(1920, 1080);
        Engine.RunFrame();
        // The mouse at the top right corner of 1920x1080: the view is 5 units high each way and
        // 5*16/9 = 8.89 wide, so (1,1) becomes (9.89,6), at depth 25.
        Near(new Vector3(1 + 5 * 16 / 9f, 6, 25), follower.transform.position);
    }

    [Fact]
    public void SimpleParallaxScrollsSlowerThanItsTargetAndKeepsTheScreenCovered()
    {
        var camera = MainCamera(new Vector3(100, 0, -10));
        var first = Make<SimpleParallax>();
        first.transform.position = new Vector3(100, 0);
        first.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(4000, 1000), new Rect(0, 0, 4000, 1000), new Vector2(.5f, .5f));
        (first.target, first.xSpeed, first.ySpeed) = (camera, 0.5f, 1);
        Engine.RunFrame();
        var items = Object.FindObjectsOfType<SimpleParallax>().Select(p => p.transform).ToList();
        // 4000 px across makes 40 units, so a second copy is laid at 100 + 40 = 140.
        Assert.Equal(new[] { 100f, 140f }, items.Select(t => t.position.x));
        for (var i = 1; i <= 40; i++)
        {
            camera.position += new Vector3(4, 0);
            Engine.RunFrame();
            // At xSpeed 0.5 the camera's 4-unit step moves the layer 2: 100 to 102.
            if (i == 1) Assert.Equal(102, first.transform.position.x, 3);
            var xs = items.Select(t => t.position.x).OrderBy(x => x).ToList();
            Assert.InRange(xs[1] - xs[0], 37.9f, 40.01f);
            // Each copy covers 20 units each side of its centre; the view reaches 8.8 each side of
            // the camera.
            Assert.True(xs[0] - 20 <= camera.position.x - 8.8f && camera.position.x + 8.8f <= xs[1] + 20);
        }
    }

    [Fact]
    public void SideAppearSlidesItemsInAndOutWhilePausedAndHidesTheHero()
    {
        var side = Make<SideAppear>();
        side.transform.SetParent(new GameObject("Canvas").transform);
        var items = new[] { new GameObject("A").transform, new GameObject("B").transform, Make<TutorialHero>().transform };
        Array.ForEach(items, t => t.SetParent(side.transform));
        side.toAppear = items.Take(2).ToList();
        // Time stops; the slide must run on unscaled time.
        Time.timeScale = 0;
        Run(0.25f);
        Assert.InRange(items[0].localPosition.x, 1, 3839);
        // The second item has not started: items slide in one after another.
        Assert.Equal(3840, items[1].localPosition.x, 3);
        Run(1);
        Assert.All(items, t => Near(Vector3.zero, t.localPosition));
        side.Remove();
        Run(0.25f);
        // The panel is gone, its items moved to the Canvas and still sliding, the hero shrinking.
        Assert.True(side == null && items.All(t => t.parent.name == "Canvas") && items[0].localPosition.x > 1 && items[2].localScale.x < 1);
        Run(1);
        Assert.All(items, t => Assert.True(t == null));
    }

    [Fact]
    public void CheatPanelSwitcherFlipsItsCheatsTogetherAndIsGoneWhenCheatsAreOff()
    {
        CheatPanelSwitcher on, off;
        // A null entry must be skipped.
        var cheats = new List<GameObject> { new GameObject("On"), null, new GameObject("Off") };
        AppConfig.CheatsEnabled = true;
        using (Engine.BuildScene()) on = Set(Make<CheatPanelSwitcher>(), "cheats", cheats);
        AppConfig.CheatsEnabled = false;
        using (Engine.BuildScene()) off = Make<CheatPanelSwitcher>();
        // Mixed states: the first Switch turns both on, the next both off.
        cheats[2].SetActive(false);
        Engine.RunFrame();
        // With cheats off the switcher is gone after one frame.
        Assert.True(on != null && off == null);
        on.Switch();
        Assert.True(cheats[0].activeSelf && cheats[2].activeSelf);
        on.Switch();
        Assert.False(cheats[0].activeSelf || cheats[2].activeSelf);
    }

    [Fact]
    public void RefereeStartsTheCountdownAnimation()
    {
        var referee = Make<Referee>();
        var animator = referee.gameObject.AddComponent<Animator>();
        referee.Countdown();
        Assert.True(animator.GetBool("Start"));
    }
}
