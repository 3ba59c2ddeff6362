/*
 * Exercises each special shot in a running round: pickups that hand a shot to a ship, knockback
 * and self-immunity, homing rockets, mines, player-steered drones, warps, red matter
 * singularities, bouncy shots, flame bursts and ice shards. Each test gives a prefab the component
 * under test and its tuning fields, fires it from a ship, then advances time with Run or
 * Host.Frame. It then checks positions, velocities, animations, damage and destruction. The tests
 * treat Inferior turning true as the sign that a ship was damaged. Checks such as "shot == null"
 * rely on Unity's overloaded equality to detect a destroyed object.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpecialShotsTests : RoundTest
{
    /// <summary>
    /// A constant curve at 1, used where a field needs a curve that never changes the value.
    /// </summary>
    static readonly AnimationCurve One = new AnimationCurve(new Keyframe(0, 1));
    /// <summary>
    /// Goes from 1 at time 0 to 0 at time 1; the warp uses it as PlayerScale to shrink the ship.
    /// </summary>
    static readonly AnimationCurve Shrink = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));

    /// <summary>
    /// Builds a bouncy shot with Speed 3 on a body with drag 1, so a speed that holds at 3 shows
    /// BouncyShot countering drag rather than the body coasting. The SpriteRenderer lets a test
    /// check that the shot is hidden once out of bounces.
    /// </summary>
    static GameObject Bouncy(int bounces)
    {
        var shot = Shot("Bouncy", 0.5f, 1);
        shot.GetComponent<Rigidbody2D>().drag = 1;
        shot.AddComponent<SpriteRenderer>();
        var bouncy = shot.AddComponent<BouncyShot>();
        bouncy.Bounces = bounces;
        bouncy.Speed = 3;
        return shot;
    }

    [Fact]
    public void ACollectablePulsesAndGivesTheShipThatTouchesItItsShot()
    {
        Fight();
        var shot = Shot("Rocket");
        var pickup = Make<Collectable>(c =>
        {
            c.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            c.Contains = shot;
            c.Glow = new GameObject("Glow");
            c.SinusoidHeight = 0.5f;
            c.SinusoidFrequency = Mathf.PI;
            c.transform.position = new Vector3(0, 5);
        });
        Host.Frame(0.5f);
        // The expected 1.5 equals 1 + 0.5 · sin(π · 0.5), from SinusoidHeight 0.5 and
        // SinusoidFrequency π after half a second.
        Assert.Equal(1.5f, pickup.Glow.transform.localScale.x, 3);
        Assert.Null(round.P2.AlternativeBullet);

        // Moving the pickup onto P2 makes its trigger touch the ship; P2 then holds the very same
        // prefab as AlternativeBullet, and the pickup is destroyed.
        pickup.transform.position = round.P2.transform.position;
        Run(0.1f);
        Assert.Same(shot, round.P2.AlternativeBullet);
        Assert.True(pickup == null);
    }

    [Fact]
    public void ASpecialShotIgnoresItsShooterForIgnoreForAndItsKnockbackPushesTheShip()
    {
        Fight();
        Stop(round.P1);
        // Firing a plain prefab gives the shooter no alternative bullet.
        Fire(round.P1, Host.Prefab("Plain"));
        Assert.Null(round.P1.AlternativeBullet);
        Host.Frame();
        // Knockback from the bouncy shot drives the stopped P1 to an x velocity of -1, and firing
        // the special shot leaves Ammo unchanged.
        int ammo = round.P1.Ammo;
        var shot = Fire(round.P1, Bouncy(5));
        Assert.Equal(-1, round.P1.GetComponent<Rigidbody2D>().velocity.x, 1);
        Assert.Null(round.P1.AlternativeBullet);
        Assert.Equal(ammo, round.P1.Ammo);
        // At 0.4 s the shot still ignores its shooter, so P1 is unhurt; by 0.65 s in all, P1
        // placed on the shot is damaged.
        Run(0.4f);
        Assert.False(round.P1.Inferior);
        Assert.True(shot.GetComponent<Shotby>().Ignoring);

        Run(0.2f);
        round.P1.transform.position = shot.transform.position;
        Run(0.05f);
        Assert.True(round.P1.Inferior);
    }

    [Fact]
    public void ARocketHomesOnTheNearerPlayerWithinItsSpeedLimitsAndExplodesOnHim()
    {
        Fight();
        Stop(round.P2);
        // P2 sits 2.5 units from P1 (2 right, 1.5 up), the target the rocket must reach.
        round.P2.transform.position = round.P1.transform.position + new Vector3(2, 1.5f);
        // With Activation 1 and DeploySpeed 2, the rocket flies at 2 with its trail off for the
        // first second. After that its speed stays between MinSpeed 1 and MaxSpeed 3, checked with
        // 0.1 of slack, even though Speed is 8.
        var prefab = Shot("Rocket", 1, 0.5f);
        prefab.AddComponent<TrailRenderer>();
        var rocket = prefab.AddComponent<Rocket>();
        rocket.Speed = 8;
        rocket.DeploySpeed = 2;
        rocket.MaxSpeed = 3;
        rocket.MinSpeed = 1;
        rocket.Activation = 1;
        rocket.Explosion = round.Explosion;
        rocket.OnDrag = 3;
        rocket.smoothRot = 0.1f;
        var shot = Fire(round.P1, prefab);
        round.P1.Active = false;
        Run(0.95f);
        Assert.False(shot.GetComponent<TrailRenderer>().emitting);
        Assert.Equal(2, shot.GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        Run(0.1f);
        Assert.True(shot.GetComponent<TrailRenderer>().emitting);
        // Allows up to 120 frames for the rocket to disappear; it must explode on P2, not its
        // shooter, and leave an explosion clone and a camera shake.
        for (int i = 0; i < 120 && shot != null; i++)
        {
            Host.Frame();
            if (shot != null) Assert.InRange(shot.GetComponent<Rigidbody2D>().velocity.magnitude, 0.9f, 3.1f);
        }
        Assert.True(shot == null);
        Assert.True(round.P2.Inferior);
        Assert.False(round.P1.Inferior);
        Assert.NotNull(Find("Explosion(Clone)"));
        Assert.True(Plays(round.Camera.transform, "Shake"));
    }

    [Fact]
    public void AMineArmedByTheOtherShipSpinsUpThenIsDeadlyForHalfItsBlast()
    {
        Fight();
        Stop(round.P1, round.P2);
        var prefab = Shot("Mine");
        // The trigger circle senses ships; once the mine is triggered, its radius must grow to
        // BlastRange.
        prefab.GetComponent<CircleCollider2D>().isTrigger = true;
        prefab.AddComponent<CapsuleCollider2D>();
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Animator>().Play("Idle");
        var mine = prefab.AddComponent<Mine>();
        mine.Flash = new GameObject("Flash");
        mine.Flash.AddComponent<SpriteRenderer>();
        mine.Flash.transform.SetParent(prefab.transform);
        mine.BoomBác = mine.Flash.GetComponent<SpriteRenderer>();
        mine.BlastDuration = 1;
        mine.RotateStart = 0.2f;
        mine.RotateDuration = 0.5f;
        mine.RotateSpeed = 5;
        mine.BlastRange = 1.5f;
        mine.FlahScale = One;
        mine.FlahAlpha = mine.ExplosionClr = Fade(Color.white, Color.red);
        var shot = Fire(round.P1, prefab);
        Run(1.5f);
        Assert.True(Plays(shot.transform, "Idle"));
        // P1 is moved 5 away so that only P2 sets the mine off.
        round.P1.transform.position = shot.transform.position + new Vector3(0, -5);

        // P2 at 0.3 away triggers the mine, and the trigger radius becomes BlastRange 1.5.
        round.P2.transform.position = shot.transform.position + new Vector3(0.3f, 0);
        Run(0.1f);
        Assert.True(Plays(shot.transform, "Triggered"));
        Assert.Equal(1.5f, shot.GetComponent<CircleCollider2D>().radius);
        // Moved 3 away, outside the 1.5 range, P2 stays unhurt through the 0.5 s spin-up, and the
        // mine sprite is still shown.
        round.P2.transform.position = shot.transform.position + new Vector3(0, 3);
        Run(0.5f);
        Assert.True(shot.GetComponent<SpriteRenderer>().enabled);
        Assert.False(round.P2.Inferior);

        // At 1 unit, inside the range, P2 is destroyed once the blast fires, and the mine sprite
        // is hidden.
        round.P2.transform.position = shot.transform.position + new Vector3(0, 1);
        Run(0.4f);
        Assert.False(shot.GetComponent<SpriteRenderer>().enabled);
        Assert.True(round.P2 == null);
        Assert.True(Plays(round.Camera.transform, "Shake"));
        // P1 stepping onto the mine later in the blast is not hurt, matching the test name's rule
        // that only the first half of BlastDuration 1 is deadly. The mine itself is gone 0.5 s
        // after that.
        Run(0.35f);
        round.P1.transform.position = shot.transform.position;
        Run(0.15f);
        Assert.False(round.P1.Inferior);
        Run(0.5f);
        Assert.True(shot == null);
    }

    [Fact]
    public void ADroneTakesTheShipsControlsTurnsWithThemAndBlowsUpOnFireOrContact()
    {
        Fight();
        var prefab = Shot("Drone");
        var drone = prefab.AddComponent<Drone>();
        drone.Explosion = round.Explosion;
        drone.Speed = 2;
        drone.speedCap = 2;
        var shot = Fire(round.P1, prefab);
        // After one frame the ship has handed its controls to the drone, so P1 is no longer
        // Active.
        Host.Frame();
        Assert.False(round.P1.Active);
        float heading = shot.transform.eulerAngles.z;
        // Holding D for 0.25 s turns the drone by -70 degrees. The comparison uses modulo 360
        // because eulerAngles.z stays in [0, 360).
        Host.Keys(KeyCode.D);
        Run(0.25f);
        Assert.Equal(Mathf.Repeat(heading - 70, 360), shot.transform.eulerAngles.z, 0);
        // Pressing and releasing W sets the drone off without spawning a bullet and returns
        // control to P1.
        Host.Keys(KeyCode.W);
        Host.Frame();
        Host.Keys();
        Host.Frame();
        Assert.True(shot == null);
        Assert.Null(Find("Bullet(Clone)"));
        Assert.True(round.P1.Active);

        // Rotated to -90 degrees and left alone for 3.5 s, the drone blows up, and P2 is damaged.
        round.P1.transform.rotation = Quaternion.Euler(0, 0, -90);
        shot = Fire(round.P1, prefab);
        Run(3.5f);
        Assert.True(shot == null);
        Assert.True(round.P2.Inferior);
        Assert.True(round.P1.Active);
    }

    /// <summary>
    /// Builds a warp prefab whose jump, as the first warp test expects, carries the ship 2 units
    /// ahead; PlayerScale Shrink scales the ship down from 1.
    /// </summary>
    GameObject Warp()
    {
        var prefab = Host.Prefab("Warp");
        prefab.AddComponent<Shotby>();
        var warp = prefab.AddComponent<Warp>();
        warp.Warplenght = 2;
        warp.CircleRadius = 0.5f;
        warp.ParSys = new GameObject("Particles");
        warp.ParSys.AddComponent<ParticleSystem>();
        warp.ParSys.AddComponent<SphereCollider>();
        warp.ParSys.transform.SetParent(prefab.transform);
        warp.PlayerScale = Shrink;
        warp.Lifetime = warp.SpawnerRadius = warp.ColliderRadius = One;
        warp.TpTime = 0.3f;
        warp.AbsentFrames = 0.2f;
        warp.EmitScale = 10;
        return prefab;
    }

    [Fact]
    public void AWarpShrinksItsShipJumpsItAheadWhenFreeElseIntoWhatBlocksItAndGoesAway()
    {
        Fight();
        Stop(round.P1, round.P2);
        var prefab = Warp();
        Vector3 from = round.P1.transform.position;
        var shot = Fire(round.P1, prefab);
        // Mid-warp the scale lies in (0.1, 0.9). By 0.6 s the ship stands 2 further in x, by 1.3 s
        // it has full scale and a dynamic body again, and by 4 s the warp object is gone.
        Run(0.2f);
        Assert.InRange(round.P1.transform.localScale.x, 0.1f, 0.9f);
        Run(0.4f);
        Assert.Equal(from.x + 2, round.P1.transform.position.x, 1);
        Run(0.7f);
        Assert.Equal(Vector3.one, round.P1.transform.localScale);
        Assert.Equal(RigidbodyType2D.Dynamic, round.P1.GetComponent<Rigidbody2D>().bodyType);
        Run(2.7f);
        Assert.True(shot == null);
        Assert.False(round.P1.Inferior);

        // With P2 2.2 ahead, inside the jump, P1 lands 0.3 short of P2's x and is damaged.
        round.P2.transform.position = round.P1.transform.position + new Vector3(2.2f, 0);
        Fire(round.P1, prefab);
        Run(0.6f);
        Assert.Equal(round.P2.transform.position.x - 0.3f, round.P1.transform.position.x, 2);
        Assert.True(round.P1.Inferior);

        // A rock of radius 0.3, offset 0.6 sideways in P2's frame, does not stop P2 from landing
        // exactly 2 along its up direction.
        Transform p2 = round.P2.transform;
        var rock = new GameObject("Rock").AddComponent<CircleCollider2D>();
        rock.radius = 0.3f;
        rock.transform.position = p2.position + p2.TransformDirection(new Vector3(0.6f, 2));
        Vector3 target = p2.position + p2.TransformDirection(Vector3.up) * 2;
        Fire(round.P2, prefab);
        Run(0.6f);
        Assert.Equal(target, p2.position);
        Assert.True(round.P2.Inferior);
    }

    /// <summary>
    /// Builds red matter whose singularity prefab is a kinematic trigger. As the tests' timings
    /// show, spawnSing is when the shot turns into the singularity and lifetime is how long the
    /// singularity lasts.
    /// </summary>
    GameObject RedMatter(float spawnSing, float lifetime)
    {
        var singularity = Prefab("Singularity", 0.2f).AddComponent<Singularity>();
        singularity.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        singularity.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        // Affected must exist up front; the tests read it to see which bodies are being pulled.
        singularity.Affected = new List<GameObject>();
        singularity.Pull = 2;
        singularity.Radius = 1;
        singularity.Lifetime = lifetime;
        singularity.Scale = One;
        singularity.TargetScale = 2;
        var prefab = Shot("Red matter");
        var red = prefab.AddComponent<RedMatter>();
        red.DeploySpeed = 1;
        red.SpawnSing = spawnSing;
        red.Singularity = singularity.gameObject;
        return prefab;
    }

    [Fact]
    public void RedMatterBecomesASingularityThatPullsBodiesInDamagesWhatTouchesItAndEnds()
    {
        Fight();
        Stop(round.P1, round.P2);
        var shot = Fire(round.P1, RedMatter(1, 3));
        Stop(round.P1);
        // With SpawnSing 1, the shot still exists at 0.95 s. By 1.05 s it has been replaced by a
        // singularity within 0.15 of its last x, scaled to TargetScale 2.
        Run(0.95f);
        Vector3 at = shot.transform.position;
        Run(0.1f);
        var hole = Find("Singularity(Clone)");
        Assert.True(shot == null);
        Assert.Equal(at.x, hole.transform.position.x, 0.15);
        Assert.Equal(2, hole.transform.localScale.x);
        Run(0.2f);
        // P1, nearby, joins Affected and is pulled forward (positive x), then is destroyed by
        // touching the singularity while P2 is spared. About 3 s later the singularity ends.
        Assert.Contains(round.P1.gameObject, hole.GetComponent<Singularity>().Affected);
        Assert.True(round.P1.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.False(round.P1.Inferior);
        Run(1.5f);
        Assert.True(round.P1 == null);
        Assert.False(round.P2.Inferior);
        Run(1.5f);
        Assert.True(hole == null);
    }

    [Fact]
    public void RedMatterBecomesASingularityAtOnceWhenHitOrOnTouchingADynamicBody()
    {
        Fight();
        Stop(round.P1, round.P2);
        // SpawnSing 10 rules out the timed spawn, so each singularity counted here comes from a
        // hit or a touch.
        var prefab = RedMatter(10, 10);
        // A loose singularity for the shot to meet; within 3 s the shot turns into a second one.
        Object.Instantiate(prefab.GetComponent<RedMatter>().Singularity);
        var shot = Fire(round.P2, prefab);
        Run(3);
        Assert.True(shot == null);
        Assert.Equal(2, All("Singularity(Clone)").Count);

        shot = Fire(round.P2, prefab);
        Run(1.1f);
        // Placing P1 0.35 behind the shot makes them touch, and the shot turns into a third
        // singularity at once.
        round.P1.transform.position = shot.transform.position + new Vector3(-0.35f, 0);
        Run(0.05f);
        Assert.True(shot == null);
        Assert.Equal(3, All("Singularity(Clone)").Count);
    }

    [Fact]
    public void ABouncyShotKeepsItsSpeedDamagesWhatItMeetsAndHidesAndStopsWhenOutOfBounces()
    {
        Fight();
        Stop(round.P1, round.P2);
        // With one bounce, the speed stays at 3 despite drag. The hit on P2 uses up that bounce,
        // leaving Bounces at 0.
        var shot = Fire(round.P1, Bouncy(1));
        Run(0.5f);
        Assert.Equal(3, shot.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Run(1.5f);
        Assert.True(round.P2.Inferior);
        Assert.Equal(0, shot.GetComponent<BouncyShot>().Bounces);

        // The wall 1 ahead is met with no bounces left. The shot hides, turns Static with zero
        // velocity, and no longer damages P1 standing on it.
        var wall = new GameObject("Wall");
        wall.AddComponent<CircleCollider2D>();
        wall.transform.position = shot.transform.position + new Vector3(1, 0);
        Run(0.5f);
        Assert.False(shot.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(RigidbodyType2D.Static, shot.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(Vector2.zero, shot.GetComponent<Rigidbody2D>().velocity);
        round.P1.transform.position = shot.transform.position;
        Run(0.3f);
        Assert.False(round.P1.Inferior);
    }

    [Fact]
    public void AFlameBurstDamagesWhatStaysInItWhileItsColliderIsOnAndCanBeRemoved()
    {
        Fight();
        Stop(round.P2);
        var prefab = Host.Prefab("Flame");
        var flame = prefab.AddComponent<FlameBurst>();
        flame.col = prefab.AddComponent<CircleCollider2D>();
        flame.col.isTrigger = true;
        // The burst is placed at P2 and ActivateCollider is called twice. After the first call P2
        // is unhurt for 0.5 s; within 0.1 s of the second, P2 is destroyed. 死ぬ removes the burst
        // within a frame.
        flame = Object.Instantiate(prefab, round.P2.transform.position, Quaternion.identity).GetComponent<FlameBurst>();
        flame.ActivateCollider();
        Run(0.5f);
        Assert.False(round.P2.Inferior);
        flame.ActivateCollider();
        Run(0.1f);
        Assert.True(round.P2 == null);
        flame.死ぬ();
        Host.Frame();
        Assert.True(flame == null);
    }

    [Fact]
    public void AHitIceBurstsIntoShardsThatFlyIgnoreEachOtherAndBreakOnAnythingElse()
    {
        Fight();
        Stop(round.P2);
        // The shard prefab is on layer 8 and its ChargedFragment has Speed 2.
        var shard = Prefab("Shard", 0.1f);
        shard.layer = 8;
        shard.AddComponent<Animator>();
        shard.AddComponent<ChargedFragment>().Speed = 2;
        var ice = Make<ChargedIce>(i =>
        {
            i.gameObject.AddComponent<Rigidbody2D>();
            i.gameObject.AddComponent<CircleCollider2D>();
            i.gameObject.AddComponent<SpriteRenderer>();
            i.Shard = shard;
            i.ShardCount = 4;
            i.transform.position = new Vector3(0, 4);
        });
        // The ice is placed 1.5 ahead of P1 so that P1's shot hits it. Within 60 frames it must
        // burst into ShardCount 4 shards, each flying at 2, none of them breaking.
        ice.transform.position = round.P1.transform.position + round.P1.transform.up * 1.5f;
        Press(round.P1);
        for (int i = 0; i < 60 && ice != null; i++) Host.Frame();
        Host.Frame();
        Assert.True(ice == null);
        var shards = All("Shard(Clone)");
        Assert.Equal(4, shards.Count);
        Assert.All(shards, s => Assert.Equal(2, s.GetComponent<Rigidbody2D>().velocity.magnitude, 3));
        Assert.All(shards, s => Assert.False(Plays(s.transform, "Break")));

        // A shard touching P2 damages it, plays Break, disables its collider and turns Static;
        // Death then destroys the shard.
        var one = shards[0].GetComponent<ChargedFragment>();
        round.P2.transform.position = one.transform.position;
        Run(0.05f);
        Assert.True(round.P2.Inferior && Plays(one, "Break"));
        Assert.False(one.GetComponent<Collider2D>().enabled);
        Assert.Equal(RigidbodyType2D.Static, one.GetComponent<Rigidbody2D>().bodyType);
        one.Death();
        Host.Frame();
        Assert.True(one == null);
    }
}
