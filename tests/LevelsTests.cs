/*
 * Drives level hazards and props. LevelsTests runs each one inside a freshly built Ice_1 round
 * after the camera intro, letting bullets, rims, rays and portals act on the ships.
 * LevelObjectsTests builds objects on their own, with no round around them. A ship's Inferior flag
 * marks a first hit, and == null marks a destroyed object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class LevelsTests : RoundTest
{
    /// <summary>A level object ahead of player 1, hit by player 1's bullet.</summary>
    T ShotAt<T>(Action<T> fill) where T : Component, new()
    {
        // The camera intro runs first so the fight, and with it firing, has started.
        Fight();
        var target = Make<T>(t =>
        {
            t.gameObject.AddComponent<Rigidbody2D>();
            t.gameObject.AddComponent<CircleCollider2D>();
            // The target stands 1.5 units along x from player 1, the direction player 1's bullet
            // flies after the intro.
            t.transform.position = round.P1.transform.position + new Vector3(1.5f, 0);
            fill(t);
        });
        Press(round.P1);
        Run(1);
        return target;
    }

    [Fact]
    public void AnItemSteroidDriftsAndWhenHitDropsOneItemOfItsPoolAndExplodes()
    {
        var steroid = ShotAt<ItemSteroid>(s =>
        {
            s.StartSpeed = 0.2f;
            s.ItemPool = new List<GameObject> { Host.Prefab("Item") };
            s.Booom = round.Explosion;
        });
        // The shot destroys the steroid, its one-item pool yields exactly one item, and two
        // explosions are counted.
        Assert.True(steroid == null);
        Assert.Single(All("Item(Clone)"));
        Assert.Equal(2, All("Explosion(Clone)").Count);
    }

    [Fact]
    public void ABreakableLeavesItsBrokenReplacementWhenHit()
    {
        var crate = ShotAt<Utilities_Breakable>(b => b.replacement = Host.Prefab("Broken"));
        Assert.True(crate == null);
        Assert.Equal(round.P1.transform.position.x + 1.5f, Find("Broken(Clone)").transform.position.x, 0.3);
    }

    [Fact]
    public void AnEruptionEruptsOutwardOnItsRimAgainAndAgainAndDamagesWhatHitsIt()
    {
        Fight();
        var eruption = Make<Eruption>(e =>
        {
            e.gameObject.AddComponent<CircleCollider2D>().radius = 2;
            e.eruption = Host.Prefab("Erupt");
            e.eruptionRadius = 2;
            e.eruptionFrequency = 0.5f;
            e.transform.position = new Vector3(0, 5);
        });
        Host.Frame();
        // After one frame the first eruption is a child set on the rim, 2 from the centre, with
        // its up axis pointing outward.
        Transform first = eruption.transform.GetChild(0);
        Assert.Equal(2, first.localPosition.magnitude, 3);
        Assert.Equal(first.localPosition.normalized.x, first.up.x, 3);
        Assert.Equal(first.localPosition.normalized.y, first.up.y, 3);
        Run(1.1f);
        // 67 frames, about 1.12 s, with eruptions every 0.5 s leave three children by then.
        Assert.Equal(3, eruption.transform.childCount);

        // The point (0, 3) lies on the rim of the eruption at (0, 5) with its radius-2 collider,
        // so player 2 is hit there.
        round.P2.transform.position = new Vector3(0, 3);
        Run(0.1f);
        Assert.True(round.P2.Inferior);
    }

    [Fact]
    public void AThunderArcChargesTwoCrystalsThenItsLineDamagesWhatTheRayHits()
    {
        Fight();
        // Player 2 is stopped on the line between the crystals at (−2, 3) and (2, 3).
        Stop(round.P2);
        round.P2.transform.position = new Vector3(0, 3);
        var arc = Make<ThunderArc>(a =>
        {
            a.gameObject.AddComponent<LineRenderer>();
            a.crystals = new GameObject[2];
            a.glows = new SpriteRenderer[2];
            for (int i = 0; i < 2; i++)
            {
                a.crystals[i] = new GameObject("Crystal");
                a.crystals[i].AddComponent<ParticleSystem>();
                a.crystals[i].AddComponent<CircleCollider2D>();
                a.crystals[i].transform.position = new Vector3(i * 4 - 2, 3);
                a.glows[i] = new GameObject().AddComponent<SpriteRenderer>();
            }
            a.interval = 0.2f;
            a.chargeTime = 0.5f;
            a.activeFor = 0.5f;
            a.emitSpeed = 10;
            a.alphaCurve = a.glowCurve = new AnimationCurve(new Keyframe(0, 1));
        });
        // At 0.45 s the crystals are charging and nothing has been hit. Emission between 3 and 7
        // and glow alpha between 0.3 and 0.7 bracket half of emitSpeed 10 and half of full alpha.
        Run(0.45f);
        Assert.All(arc.crystals, c => Assert.InRange(c.GetComponent<ParticleSystem>().emission.rateOverTime.constant, 3, 7));
        Assert.InRange(arc.glows[1].color.a, 0.3f, 0.7f);
        Assert.False(round.P2.Inferior);
        Run(0.3f);
        var line = arc.GetComponent<LineRenderer>();
        // At 0.75 s the line spans the two crystals, 4 apart. Player 2 is destroyed rather than
        // just made small, so the ray hits it more than once while active.
        Assert.Equal(2, line.positionCount);
        Assert.Equal(4, Math.Abs(line.GetPosition(0).x - line.GetPosition(1).x), 3);
        Assert.True(round.P2 == null);
        Assert.True(Plays(round.Camera.transform, "Shake"));
    }

    [Fact]
    public void SpaceSwitchOpensTwoPortalsAndSwapsTheBodiesNearEachWithTheirVelocityTurned()
    {
        Fight();
        var arrow = new Sprite();
        // With frequency 0.2 and chargeTime 0.2, two portals exist by 0.3 s; they are new objects
        // with the default name, carrying the arrow sprite.
        Make<SpaceSwitch>(s =>
        {
            s.gameObject.AddComponent<ParticleSystem>();
            s.radius = 1;
            s.lenght = 3;
            s.frequency = 0.2f;
            s.chargeTime = 0.2f;
            s.arrow = arrow;
        });
        Run(0.3f);
        var portals = All("New Game Object");
        Assert.Equal(2, portals.Count);
        Assert.All(portals, p => Assert.Same(arrow, p.GetComponent<SpriteRenderer>().sprite));
        Transform one = portals[0].transform, two = portals[1].transform;
        Vector3 at1 = one.position, at2 = two.position;
        // Each ship is made inactive and drag-free on one portal, drifting upward at 0.1 so that
        // its velocity is not zero.
        foreach (var (ship, at) in new[] { (round.P1, at1), (round.P2, at2) })
        {
            ship.Active = false;
            ship.GetComponent<Rigidbody2D>().drag = 0;
            ship.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0.1f);
            ship.transform.position = at;
        }
        // This is the velocity in player 1's own frame before the switch. Finding it again in the
        // ship's frame afterwards means the velocity was turned along with the ship.
        Vector3 toNose = Quaternion.Inverse(round.P1.transform.rotation) * new Vector3(0, 0.1f);
        Run(0.7f);
        // After 0.7 s the ships have swapped places, within 0.1.
        Assert.Equal(at2.x, round.P1.transform.position.x, 0.1);
        Assert.Equal(at2.y, round.P1.transform.position.y, 0.1);
        Assert.Equal(at1.x, round.P2.transform.position.x, 0.1);
        Vector3 after = Quaternion.Inverse(round.P1.transform.rotation) * round.P1.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(toNose.x, after.x, 3);
        Assert.Equal(toNose.y, after.y, 3);
        Assert.Null(round.P1.transform.parent);
        Run(0.3f);
        Assert.True(one == null && two == null);
    }
}

public class LevelObjectsTests : EngineTest
{
    [Fact]
    public void BoomAsteroidFragmentsFlyApartByTheirOffsetAndAreSetFree()
    {
        var prefab = Host.Prefab("Boom");
        var boom = prefab.AddComponent<BoomAsteroid>();
        boom.BoomMin = 1;
        boom.BoomMax = 1;
        boom.Fragments = new List<Transform>();
        foreach (var offset in new[] { new Vector3(1, 0), new Vector3(0, -2) })
        {
            var fragment = new GameObject("Fragment");
            fragment.AddComponent<Rigidbody2D>();
            fragment.transform.SetParent(prefab.transform);
            fragment.transform.localPosition = offset;
            boom.Fragments.Add(fragment.transform);
        }
        // The copy's Fragments must be its own children: the prefab's first fragment still has
        // zero velocity at the end.
        var copy = Object.Instantiate(prefab, new Vector3(2, 1), Quaternion.identity).GetComponent<BoomAsteroid>();
        Host.Frame();
        // After one frame the fragments are unparented, and each flies along its offset. (1, 0)
        // gives an x speed from 1 to 2, and (0, −2) gives a y speed from −2 to −4.
        Assert.Equal(0, copy.transform.childCount);
        Vector2 v1 = copy.Fragments[0].GetComponent<Rigidbody2D>().velocity, v2 = copy.Fragments[1].GetComponent<Rigidbody2D>().velocity;
        Assert.True(v1.x >= 1 && v1.x <= 2 && v1.y == 0);
        Assert.True(v2.y <= -2 && v2.y >= -4 && v2.x == 0);
        Assert.Equal(Vector2.zero, boom.Fragments[0].GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void AFlatSpawnerTriesItsSpawnsAtFreeRandomPointsOfItsBoxEveryInterval()
    {
        var item = Host.Prefab("Spawned");
        item.AddComponent<CircleCollider2D>();
        // Spawned has a collider and a BoundingSphere of 0.5; Lone sets neither and spawns up to 2
        // each time.
        var spawn = new FlatSpawner.Spawn { SpawnedObject = item, ChanceToSpawn = 1, MaxSpawn = 3, BoundingSphere = 0.5f };
        var lone = new FlatSpawner.Spawn { SpawnedObject = Host.Prefab("Lone"), ChanceToSpawn = 1, MaxSpawn = 2 };
        var spawner = Make<FlatSpawner>(f =>
        {
            f.X = 3;
            f.Y = 2;
            f.SpawnInterval = 1;
            f.SpawnChance = new List<FlatSpawner.Spawn> { lone, spawn };
        });
        Host.Frame();
        int first = All("Spawned(Clone)").Count;
        // The first frame already spawns between one and MaxSpawn 3, inside the box of ±3 by ±2.
        Assert.InRange(first, 1, 3);
        Run(3);
        var spawned = All("Spawned(Clone)");
        // Three more intervals must add more than one Spawned and bring Lone to more than four.
        Assert.True(spawned.Count > first + 1);
        Assert.True(All("Lone(Clone)").Count > 4);
        foreach (var s in spawned)
        {
            Assert.InRange(s.transform.position.x, -3, 3);
            Assert.InRange(s.transform.position.y, -2, 2);
        }

        var cover = new GameObject("Cover");
        cover.AddComponent<CircleCollider2D>().radius = 10;
        // A radius-10 collider covers the whole box, so no point is free and no further Spawned
        // appears.
        Run(2);
        Assert.Equal(spawned.Count, All("Spawned(Clone)").Count);
    }

    [Fact]
    public void AnItemRotatorOrbitsHoldsItsObjectsAndRefillsADestroyedOneAfterItsTime()
    {
        var item = Host.Prefab("Held");
        item.AddComponent<Rigidbody2D>();
        var rotator = Make<ItemRotator>(r =>
        {
            r.setStatic = true;
            r.objectsToInstantiate = new[] { item };
            r.objectPositions = new[] { new Vector3(1, 0) };
            r.time = 1;
            r.objectList = new List<GameObject>();
            r.instantiatng = new List<bool>();
            r.speed = 1;
            r.sineMultiplier = r.cosineMultiplier = 2;
        });
        var held = rotator.objectList[0];
        Assert.Equal(RigidbodyType2D.Static, held.GetComponent<Rigidbody2D>().bodyType);
        Run(1);
        // With speed 1 and both multipliers at 2, the rotator sits at (2 cos t, 2 sin t) for
        // Time.time t, and the held object sits at offset (1, 0) from it.
        Assert.Equal(2 * Mathf.Cos(Time.time), rotator.transform.position.x, 3);
        Assert.Equal(2 * Mathf.Sin(Time.time), rotator.transform.position.y, 3);
        Assert.Equal(rotator.transform.position + new Vector3(1, 0), held.transform.position);

        Object.Destroy(held);
        // 0.9 s after the loss the slot is still empty. By 1.1 s, past a time of 1, a new copy
        // fills it at the same local offset under the rotator.
        Run(0.9f);
        Assert.True(rotator.objectList[0] == null);
        Run(0.2f);
        Assert.True(rotator.objectList[0] != null);
        Assert.Equal(new Vector3(1, 0), rotator.objectList[0].transform.localPosition);
        Assert.Same(rotator.transform, rotator.objectList[0].transform.parent);
    }

    [Fact]
    public void LightningGetsARandomWholeDegreeSpinAndSizeAndDieRemovesIt()
    {
        var lightning = Make<Lightning>(l => { l.min = 2; l.max = 3; });
        Host.Frame();
        Vector3 scale = lightning.transform.localScale;
        // The scale is uniform in [2, 3], and the angle is in whole degrees.
        Assert.InRange(scale.x, 2, 3);
        Assert.Equal(scale.x, scale.y);
        float z = lightning.transform.eulerAngles.z;
        Assert.Equal(Math.Round(z), z, 3);
        // Die is not public, so reflection calls it; the object is gone after the next frame.
        typeof(Lightning).GetMethod("Die", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lightning, null);
        Host.Frame();
        Assert.True(lightning == null);
    }

    [Fact]
    public void MaterialFactoryBuildsOneMaterialAShaderRefusesAnUnknownOneAndDisposesThemAll()
    {
        Host.Shaders("Hidden/Post FX/Blur", "Hidden/Post FX/Fog");
        var factory = new MaterialFactory();
        Material blur = factory.Get("Hidden/Post FX/Blur");
        // Get builds one material per shader name and returns the same one on repeat. Its name is
        // "PostFX - " plus the last part of the shader path, with DontSave.
        Assert.Same(blur, factory.Get("Hidden/Post FX/Blur"));
        Assert.Equal("PostFX - Blur", blur.name);
        Assert.Equal(HideFlags.DontSave, blur.hideFlags);
        Assert.NotSame(blur, factory.Get("Hidden/Post FX/Fog"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/No Such Shader"));

        // Dispose destroys the built materials; after a frame the old one is null and Get builds a
        // new one.
        factory.Dispose();
        Host.Frame();
        Assert.True(blur == null);
        Assert.NotSame(blur, factory.Get("Hidden/Post FX/Blur"));
    }

    [Fact]
    public void TheWheelSpinsWithTheArrowsAndShowsItsMotionCappedAtAQuarter()
    {
        int motion = Shader.PropertyToID("_MotionAmount");
        var wheel = Make<ExampleWheelController>(w =>
        {
            w.gameObject.AddComponent<Rigidbody>();
            w.acceleration = 5;
            w.motionVectorRenderer = w.gameObject.AddComponent<Renderer>();
        });
        var material = wheel.motionVectorRenderer.material;
        Host.Keys(KeyCode.UpArrow);
        Host.Frame();
        // One frame with the up arrow held gives a motion of 0.05. Held 0.5 s longer, it stops at
        // the 0.25 cap, with an angular velocity x of −100.
        Assert.Equal(0.05f, material.GetFloat(motion), 4);
        Run(0.5f);
        Assert.Equal(0.25f, material.GetFloat(motion));
        Assert.Equal(-100, wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
        Host.Keys(KeyCode.DownArrow);
        // Holding down for 0.6 s drives the motion to the −0.25 cap on the other side.
        Run(0.6f);
        Assert.Equal(-0.25f, material.GetFloat(motion));
    }
}
