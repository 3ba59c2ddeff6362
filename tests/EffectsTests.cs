/*
 * Checks the small visual effect components one at a time. Make fills each component's fields on
 * an inactive object and then activates it. Host.Frame or Run then drives time, and the resulting
 * transforms, colours, texts and renderers are compared with worked values. The random checks
 * repeat because EngineTest seeds Random before each test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : EngineTest
{
    /// <summary>
    /// Fading from black to white makes red equal to the gradient position, so a red of 0.75 reads
    /// as position 0.75.
    /// </summary>
    static readonly Color Black = new Color(0, 0, 0);

    [Fact]
    public void AsteroidRotatorGivesEachChildOneOfItsSpritesAndTurnsWhilePaused()
    {
        Sprite[] sprites = { new Sprite(), new Sprite() };
        var rotator = Make<AsteroidRotator>(r =>
        {
            r.sprites = sprites;
            r.rotSpeed = 30;
            for (int i = 0; i < 3; i++) new GameObject().AddComponent<SpriteRenderer>().transform.SetParent(r.transform);
        });
        foreach (Transform child in rotator.transform) Assert.Contains(child.GetComponent<SpriteRenderer>().sprite, sprites);
        // At time scale 0, 60 frames of 1/60 s at rotSpeed 30 still give 30 degrees, so this turn
        // follows unscaled time.
        Time.timeScale = 0;
        Run(1);
        Assert.Equal(30, rotator.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void ChangeSpriteColorRunsItsGradientBackwardsThenRemovesItself()
    {
        var change = Make<ChangeSpriteColor>(c =>
        {
            c.gameObject.AddComponent<SpriteRenderer>();
            c.Color = Fade(Black, Color.white);
            c.Tajme = 1;
        });
        // After 0.25 s of a Tajme of 1, red 0.75 shows the gradient is read from its end back
        // towards its start.
        Run(0.25f);
        Assert.Equal(0.75f, change.GetComponent<SpriteRenderer>().color.r, 2);
        Run(0.8f);
        Assert.Null(change.gameObject.GetComponent<ChangeSpriteColor>());
    }

    [Fact]
    public void FlickerKeepsTheImageAlphaRandomWithinMinAndMax()
    {
        var image = Make<Flicker>(f => { f.gameObject.AddComponent<Image>(); f.min = 0.4f; f.max = 0.6f; }).GetComponent<Image>();
        var seen = new HashSet<float>();
        for (int i = 0; i < 60; i++)
        {
            Host.Frame();
            Assert.InRange(image.color.a, 0.4f, 0.6f);
            seen.Add(image.color.a);
        }
        // Both exact bounds must appear among the 60 alphas, and more than two distinct values
        // rule out a draw that only ever gives the bounds.
        Assert.Contains(0.4f, seen);
        Assert.Contains(0.6f, seen);
        Assert.True(seen.Count > 2);
    }

    [Fact]
    public void FramerateCounterShowsTheFrameRateOnceASecond()
    {
        var text = Make<FramerateCounter>(f => f.gameObject.AddComponent<Text>()).GetComponent<Text>();
        // Fifty frames of 0.02 s make one second and the text is still empty; within ten more
        // frames it shows the 50 frames counted.
        for (int i = 0; i < 50; i++) Host.Frame(1f / 50);
        Assert.Equal("", text.text);
        for (int i = 0; i < 10; i++) Host.Frame(1f / 50);
        Assert.Equal("50", text.text);
    }

    [Fact]
    public void LineRandomiserMovesItsPointsWithinBoundsAndListsThem()
    {
        var randomiser = Make<LineRandomiser>(l =>
        {
            l.gameObject.AddComponent<LineRenderer>().positionCount = 2;
            l.maxX = 1;
            l.maxY = 2;
            l.interval = 0.5f;
            l.output = Make<Text>();
        });
        // 27 frames, 0.45 s, stay short of the 0.5 s interval; six more frames pass it once.
        Run(0.45f);
        Assert.Equal("", randomiser.output.text);
        Run(0.1f);
        var line = randomiser.GetComponent<LineRenderer>();
        string listed = "";
        for (int i = 0; i < 2; i++)
        {
            Vector3 p = line.GetPosition(i);
            Assert.InRange(p.x, -1, 1);
            Assert.InRange(p.y, -2, 2);
            listed += p.x + "   " + p.y + "   ";
        }
        Assert.Equal(listed, randomiser.output.text);
        Run(0.5f);
        Assert.NotEqual(listed, randomiser.output.text);
    }

    [Fact]
    public void MeterRandomiserColoursItsSegmentsScrollsItsLineAndLightsSegmentsUpToTheNoise()
    {
        var meter = Make<MeterRandomiser>(m =>
        {
            m.segments = new List<Image> { Make<Image>(), Make<Image>(), Make<Image>() };
            m.gradient = Fade(Black, Color.white);
            m.frequency = 1;
            m.magnitude = 2;
            m.line = Make<LineRenderer>();
            m.line.positionCount = 4;
        });
        // The middle of three segments gets gradient position 0.5, so its red is 0.5.
        Assert.Equal(0.5f, meter.segments[1].color.r, 2);
        for (int step = 0; step < 20; step++)
        {
            float before = meter.line.GetPosition(0).y;
            Host.Frame(0.02f);
            // Point 1 takes the y that point 0 had before the frame, so the line scrolls one step
            // per frame.
            Assert.Equal(new Vector3(1, before), meter.line.GetPosition(1));
            // The newest y, mapped as y / 2 + 0.5, is the noise level; segment i must be lit
            // exactly when the noise reaches i / 2, so the thresholds are 0, 0.5 and 1.
            float noise = meter.line.GetPosition(0).y / 2 + 0.5f;
            for (int i = 0; i < 3; i++) Assert.Equal(noise >= i / 2f, meter.segments[i].enabled);
        }
        for (int k = 0; k < 4; k++) Assert.Equal(k, meter.line.GetPosition(k).x);
    }

    [Fact]
    public void NormalSpriteAnimatorCyclesItsSpritesEveryChangeTime()
    {
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
        var renderer = Make<NormalSpriteAnimator>(a =>
        {
            a.gameObject.AddComponent<SpriteRenderer>();
            a.Sprites = new List<Sprite>(sprites);
            a.ChangeTime = 0.1f;
        }).GetComponent<SpriteRenderer>();
        // With frames of 0.05 s and a ChangeTime of 0.1, the sprite steps at 0.1, 0.2 and 0.3 s
        // and wraps after the last one.
        foreach (int expected in new[] { 0, 1, 1, 2, 2, 0 })
        {
            Host.Frame(0.05f);
            Assert.Same(sprites[expected], renderer.sprite);
        }
    }

    [Fact]
    public void PulsatingSwingsTheScaleOnEveryAxisWithPhysicsTime()
    {
        var pulse = Make<Pulsating>(p =>
        {
            p.SinusoidHeight = 0.5f;
            p.SinusoidFrequency = Mathf.PI;
            p.transform.localScale = new Vector3(1, 2, 1);
        });
        // After one 0.5 s frame, an offset of 0.5 × sin(π × 0.5) = 0.5 fits both checks, with the
        // same amount on every axis.
        Host.Frame(0.5f);
        Assert.Equal(1.5f, pulse.transform.localScale.x, 3);
        Assert.Equal(2.5f, pulse.transform.localScale.y, 3);
    }

    [Fact]
    public void RandomBabblerPrependsLinesAndCutsLongTextTo300()
    {
        var text = Make<RandomBabbler>(b =>
        {
            b.gameObject.AddComponent<Text>();
            b.lines = new[] { "ab" };
            b.intervalMin = b.intervalMax = 0.1f;
        }).GetComponent<Text>();
        Run(0.15f);
        Assert.Equal("ab", text.text);
        // Prepending "ab" to these 349 characters gives 351; the result must be 300 long and begin
        // with the new line, so the cut falls at the end.
        text.text = "x" + new string('y', 348);
        Run(0.1f);
        Assert.Equal(300, text.text.Length);
        Assert.StartsWith("abx", text.text);
    }

    [Fact]
    public void RandomSpinGivesTheParticlesAWholeRandomStartRotationEachFrame()
    {
        var particles = Make<RandomSpin>(s => s.gameObject.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
        var seen = new HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            Host.Frame();
            float r = particles.main.startRotation.constant;
            // Angles must be whole degrees from −180 to 179, and more than one value over 20
            // frames means a new draw each frame.
            Assert.InRange(r, -180, 179);
            Assert.Equal(Math.Floor(r), r);
            seen.Add(r);
        }
        Assert.True(seen.Count > 1);
    }

    [Fact]
    public void RandomZRotTurnsEachObjectToARandomAngleOnce()
    {
        var a = Make<RandomZRot>();
        var b = Make<RandomZRot>();
        Host.Frame();
        float angle = a.transform.eulerAngles.z;
        Assert.NotEqual(angle, b.transform.eulerAngles.z);
        Run(0.5f);
        Assert.Equal(angle, a.transform.eulerAngles.z);
    }

    [Fact]
    public void RotationTurnsAtItsSpeedInScaledTime()
    {
        var rotation = Make<Rotation>(r => r.RotateSpeed = 90);
        Run(1);
        Assert.Equal(90, rotation.transform.eulerAngles.z, 1);
        // Unlike AsteroidRotator, this turn stops at time scale 0, so it follows scaled time.
        Time.timeScale = 0;
        Run(1);
        Assert.Equal(90, rotation.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void SquareGlowSpreadsItsSquaresOverTheLoopAndWrapsThem()
    {
        var glow = Make<Square_Glow>(g =>
        {
            g.squares = new[] { Make<Image>(), Make<Image>(), Make<Image>(), Make<Image>() };
            g.rotate = true;
            g.size = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            g.alpha = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        });
        // A zero-length frame shows the starting spread: square i of 4 sits at loop position i /
        // 4. Square 2, at 0.5, has scale 0.5 and alpha 0.5, and square 3 is turned 3/4 of 360
        // degrees.
        Host.Frame(0);
        Assert.Equal(0.5f, glow.squares[2].rectTransform.localScale.x);
        Assert.Equal(0.5f, glow.squares[2].color.a);
        Assert.Equal(270, glow.squares[3].rectTransform.eulerAngles.z, 2);
        // Half a second moves each position by 0.5: square 3 goes from 0.75 to 1.25 and wraps to
        // 0.25, while square 2 reaches 1.
        Host.Frame(0.5f);
        Assert.Equal(0.25f, glow.squares[3].rectTransform.localScale.x, 3);
        Assert.Equal(1, glow.squares[2].rectTransform.localScale.x, 3);
    }

    [Fact]
    public void DestroyInSecondsDestroysItsObjectAfterDelay()
    {
        var doomed = Make<DestroyInSeconds>(d => d.Delay = 0.5f).gameObject;
        Run(0.45f);
        Assert.True(doomed != null);
        Run(0.1f);
        // 33 frames, 0.55 s, pass the 0.5 s Delay, and == null is true for a destroyed object.
        Assert.True(doomed == null);
    }
}
