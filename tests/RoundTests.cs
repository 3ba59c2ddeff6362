/*
 * Plays out the Ice_1 round that RoundTest builds: the camera intro, firing and recoil, ammo
 * recharge, dodging, turning, hits, collisions, the end of a battle and camera following. Keys
 * passed to Host.Keys stay held until Host.Keys() releases them. Player 1 fires with W and turns
 * with A and D.
 */
using UnityEngine;
using Xunit;

public class RoundTests : RoundTest
{
    [Fact]
    public void SceneManaHidesTheButtonsPlaysTheIntroThenEndsTheBattleOnce3sAfterAShipIsGone()
    {
        Assert.All(round.Mana.playerButtons, b => Assert.False(b.gameObject.activeSelf));
        Assert.Same(round.Mana.gameObject, ScoreCounter.Manager);
        Assert.Equal(round.Ship2.signatureColor, round.P2.SignatureColor);
        Assert.Same(round.Ship1.overrideController, round.P1.GetComponent<Animator>().runtimeAnimatorController);

        // One second in, the intro holds the game at time scale 0 with the camera zoomed to 0.35.
        // By 3.6 s play has resumed, the buttons are shown and the camera rig is at (0, 0, −1).
        Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.35f, round.Camera.GetComponent<Camera>().orthographicSize);
        Run(2.6f);
        Assert.Equal(1, Time.timeScale);
        Assert.All(round.Mana.playerButtons, b => Assert.True(b.gameObject.activeSelf));
        Assert.Equal(new Vector3(0, 0, -1), round.Camera.transform.parent.position);

        // After a ship is destroyed, the score waits about 3 s: it has not changed at 2.9 s but
        // has by 3.1 s.
        Object.Destroy(round.P2.gameObject);
        Run(2.9f);
        Assert.Equal(0, ScoreCounter.Score.p1Score);
        Run(0.2f);
        Assert.Equal(1, ScoreCounter.Score.p1Score);
        Assert.True(Plays(round.End, "P1Win"));
        // Four more seconds at normal speed add nothing, so a battle is scored once.
        Time.timeScale = 1;
        Run(4);
        Assert.Equal(1, ScoreCounter.Score.p1Score);
    }

    [Fact]
    public void ShipFiresAMovingBulletAtTheCostOfAmmoAndIsPushedBack()
    {
        Fight();
        Vector2 before = round.P1.GetComponent<Rigidbody2D>().velocity;
        Host.Keys(KeyCode.W);
        // With a zero-length frame, velocity x drops by exactly the 0.2 recoil, and the shot costs
        // one of the 3 rounds.
        Host.Frame(0);
        Host.Keys();
        var bullet = Find("Bullet(Clone)");
        Assert.Same(round.P1.gameObject, bullet.GetComponent<BletScript>().SpawnedBy);
        Assert.Equal(2, round.P1.Ammo);
        Assert.Equal(before.x - 0.2f, round.P1.GetComponent<Rigidbody2D>().velocity.x, 3);
        Vector3 start = bullet.transform.position;
        Run(0.5f);
        // Half a second later the bullet is 1.25 further along x, which is 2.5 units per second.
        Assert.Equal(start.x + 1.25f, bullet.transform.position.x, 1);
        Assert.False(round.P1.Inferior);
        Assert.False(round.P1.Center.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(round.P1.Center.transform.GetChild(1).gameObject.activeSelf);

        bullet.name = "First";
        var button = round.P1.Shoot.GetComponent<ButtPress>();
        // A click on the shoot button fires on the next frame, costs a round and clears Clicked.
        button.OnPointerClick(null);
        Host.Frame();
        Assert.Equal(1, round.P1.Ammo);
        Assert.False(button.Clicked);
        Find("Bullet(Clone)").name = "Second";
        // With no ammo, W fires nothing; the earlier bullets were renamed so Find would see only a
        // new one.
        round.P1.Ammo = 0;
        Host.Keys(KeyCode.W);
        Host.Frame();
        Assert.Null(Find("Bullet(Clone)"));
    }

    [Fact]
    public void FirstHitMakesTheShipSmallWithFullAmmoUntilItRecoversFlashing_SecondHitDestroysIt()
    {
        Fight();
        round.P1.Active = false;
        var p2 = round.P2;
        p2.Ammo = 1;
        p2.NoOfFlashes = 5;
        // A first hit makes the ship small, refills ammo to 3, spawns an explosion and shakes the
        // camera. A frame later its collider shrinks from 0.3 to 0.3 / 1.4.
        p2.Hit();
        Assert.True(p2.Inferior && Plays(p2, "Small"));
        Assert.Equal(3, p2.Ammo);
        Assert.NotNull(Find("Explosion(Clone)"));
        Assert.True(Plays(round.Camera.transform, "Shake"));
        Host.Frame();
        Assert.Equal(0.3f / 1.4f, p2.GetComponent<CircleCollider2D>().radius, 4);
        var sprites = p2.GetComponent<SpriteAnimator>();
        Assert.Contains(p2.GetComponent<SpriteRenderer>().sprite, sprites.InfSprites);

        // After 3.1 s the ship is big and invincible again, and a hit then changes nothing. About
        // 2 s later the invincibility is over and the sprite is shown.
        Run(3.1f);
        Assert.False(p2.Inferior);
        Assert.True(p2.Invincible && Plays(p2, "Big"));
        Assert.Equal(0.3f, p2.GetComponent<CircleCollider2D>().radius, 4);
        Assert.Contains(p2.GetComponent<SpriteRenderer>().sprite, sprites.Sprites);
        p2.Hit();
        Assert.False(p2.Inferior);
        Run(2.1f);
        Assert.False(p2.Invincible);
        Assert.True(p2.GetComponent<SpriteRenderer>().enabled);

        // The first of two hits makes the ship small and the second destroys it, together with its
        // Center object, after a frame.
        p2.Hit();
        p2.Hit();
        Host.Frame();
        Assert.True(p2 == null && p2.Center == null);
    }

    [Fact]
    public void ADoubleTapDodgesSidewaysAtTheCostOfAmmo()
    {
        Fight();
        var p1 = round.P1;
        // A press, a release and a second press make a double tap. Only the second press costs a
        // round, turning the ship to 345 degrees and sending it along its up axis at speed 3 with
        // 20 particles.
        Host.Keys(KeyCode.A);
        Host.Frame();
        Host.Keys();
        Host.Frame();
        Assert.Equal(3, p1.Ammo);
        Host.Keys(KeyCode.A);
        Host.Frame();
        Assert.Equal(2, p1.Ammo);
        Assert.Equal(345, p1.transform.eulerAngles.z, 0);
        Vector2 expected = p1.transform.up * 3;
        Assert.Equal(expected.x, p1.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(expected.y, p1.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Equal(20, p1.GetComponent<ParticleSystem>().particleCount);
    }

    [Fact]
    public void AmmoRechargesOneRoundEvery1_6sOrEvery2_4sWhenSmall()
    {
        Fight();
        round.P1.Active = round.P2.Active = false;
        round.P2.InfRecover = 10;
        round.P2.Hit();
        Host.Frame();
        round.P1.Ammo = 1;
        round.P2.Ammo = 0;
        // Counting from when the ammo is set, player 1 gains a round between 1.55 and 1.65 s, a
        // 1.6 s step. Small player 2 gains one between 2.35 and 2.45 s, a 2.4 s step.
        Run(1.55f);
        Assert.Equal(1, round.P1.Ammo);
        Run(0.1f);
        Assert.Equal(2, round.P1.Ammo);
        Assert.Equal(0, round.P2.Ammo);
        Run(0.7f);
        Assert.Equal(0, round.P2.Ammo);
        Run(0.1f);
        Assert.Equal(1, round.P2.Ammo);
        // At 4.75 s player 1 has reached 3 and player 2 is still at 1; player 2's second round
        // comes by 4.85 s, past 2 × 2.4.
        Run(2.3f);
        Assert.Equal(3, round.P1.Ammo);
        Assert.Equal(1, round.P2.Ammo);
        Run(0.1f);
        Assert.Equal(2, round.P2.Ammo);
    }

    [Fact]
    public void TurningRampsUpToFullAndFallsBackToStraightWithoutCrossingIt()
    {
        Fight();
        var p1 = round.P1;
        Assert.True(p1.GetComponent<Rigidbody2D>().velocity.x > 0);
        Host.Keys(KeyCode.D);
        // The turn ramps at 1.5 per second: 0.2 s gives −0.3, and one more second clamps it at −1.
        Host.Frame(0.2f);
        Assert.Equal(-0.3f, p1.dir, 3);
        Host.Frame(1);
        Assert.Equal(-1, p1.dir);
        Host.Keys();
        // Once released, the turn falls back at the same rate. 0.5 s leaves −0.25, and 0.18 s more
        // would pass 0 by 0.02 but stops at 0.
        Host.Frame(0.5f);
        Assert.Equal(-0.25f, p1.dir, 3);
        Host.Frame(0.18f);
        Assert.Equal(0, p1.dir);
        Assert.True(p1.transform.eulerAngles.z < 260);
    }

    [Fact]
    public void ASmallShipTouchingAPlayerHitsItself()
    {
        Fight();
        round.P2.Hit();
        Host.Frame();
        // Small player 2 touching player 1 hits only itself, which destroys it.
        round.P2.transform.position = round.P1.transform.position;
        Run(0.1f);
        Assert.True(round.P2 == null);
        Assert.False(round.P1.Inferior);
    }

    [Fact]
    public void ABulletThatReachesTheOtherShipHitsIt_OneThatMeetsAPlainColliderJustExplodes()
    {
        Fight();
        var bullet = Press(round.P1);
        Run(3);
        Assert.True(bullet == null);
        Assert.True(round.P2.Inferior);
        Assert.False(round.P1.Inferior);

        var wall = new GameObject("Wall");
        wall.AddComponent<CircleCollider2D>();
        // A plain collider 1.5 along player 1's up axis stops the bullet: the bullet goes, while
        // the wall and player 2 stay.
        wall.transform.position = round.P1.transform.position + round.P1.transform.up * 1.5f;
        bullet = Press(round.P1);
        Run(0.6f);
        Assert.True(bullet == null);
        Assert.True(wall != null && round.P2 != null);
    }

    [Fact]
    public void BattleEndScoresTheLoneSurvivorBuildsTheShieldsBlinksOffASegmentAndStartsAnother()
    {
        ScoreCounter.Score.p2Score = 2;
        var end = round.End;
        // Player 1 wins with p2Score at 2 and MaxScore at 5: the score becomes 1, the time scale
        // 0, and the end canvas shows player 2's ship texture.
        end.EndBattle(true, false);
        Assert.Equal(1, ScoreCounter.Score.p1Score);
        Assert.True(Plays(end, "P1Win"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(end.EndCanvas.activeSelf);
        Assert.Same(round.Ship2.signatureSprite.texture, end.P2Image.texture);
        Assert.Equal(0.6f, end.P1Image.GetComponent<ParticleSystem>().main.startColor.color.g, 3);
        Assert.Equal(Color.white, end.P2Image.GetComponent<ParticleSystem>().main.startColor.color);

        Transform shield1 = end.shield1.transform, shield2 = end.shield2.transform;
        // Shield 1 has 3 segments and shield 2 has 5. Segment 4 sits at −20 − 66 × 4 = −284, sized
        // 60 by 16, in red.
        Assert.Equal(3, shield1.childCount);
        Assert.Equal(5, shield2.childCount);
        var last = (RectTransform)shield2.GetChild(4);
        Assert.Equal(new Vector2(-20 - 66 * 4, 0), last.anchoredPosition);
        Assert.Equal(new Vector2(60, 16), last.sizeDelta);
        Assert.Equal(Color.red, last.GetComponent<UnityEngine.UI.Image>().color);

        // The blink still runs at time scale 0: the segment is gone somewhere between 0.8 s and
        // 1.0 s.
        end.p1Damaged();
        Run(0.8f);
        Assert.Equal(3, shield1.childCount);
        Run(0.2f);
        Assert.Equal(2, shield1.childCount);

        end.StartAnother();
        Host.Frame();
        Assert.Contains(loaded, ScoreCounter.levels);
    }

    [Fact]
    public void BattleEndPlaysTheFinalWinWithoutScoringAndTheDraw_AndShowsTheWinner()
    {
        var end = round.End;
        ScoreCounter.Score.p2Score = 5;
        // A side already at MaxScore 5 plays the final win without scoring, and a draw scores no
        // one; below the maximum, the winner gains a point.
        end.EndBattle(false, true);
        Assert.True(Plays(end, "P2Won"));
        end.EndBattle(false, false);
        Assert.True(Plays(end, "Draw"));
        Assert.Equal(5, ScoreCounter.Score.p2Score);
        ScoreCounter.Score.p2Score = 1;
        end.EndBattle(false, true);
        Assert.True(Plays(end, "P2Win"));
        Assert.Equal(2, ScoreCounter.Score.p2Score);
        ScoreCounter.Score.p1Score = 5;
        end.EndBattle(true, false);
        Assert.True(Plays(end, "P1Won"));
        Assert.Equal(5, ScoreCounter.Score.p1Score);

        // WinnerP2 shows the win canvas with player 2's type, colour and sprite.
        end.WinnerP2();
        Assert.True(end.winCanvas.gameObject.activeSelf && Plays(end.winMana.transform, "Win"));
        Assert.Same(end.p2Type, end.playerType.sprite);
        Assert.Equal(round.Ship2.signatureColor, end.trail.color);
        Assert.Same(round.Ship2.signatureSprite, end.playerImage.sprite);
    }

    [Fact]
    public void CameraControlZoomsFromTheShipsDistanceAndMovesToTheirMidpoint_ShakeShakesIt()
    {
        var camera = round.Camera.GetComponent<Camera>();
        Fight();
        Stop(round.P1, round.P2);
        round.P1.transform.position = new Vector3(-2, 1);
        round.P2.transform.position = new Vector3(6, 1);
        // With the ships 8 apart at (−2, 1) and (6, 1), after 12 s the camera size settles at 6
        // and the rig at their midpoint (2, 1), with z at −1.
        Run(12);
        Assert.Equal(6, camera.orthographicSize, 2);
        Vector3 at = round.Camera.transform.parent.position;
        Assert.Equal(2, at.x, 2);
        Assert.Equal(1, at.y, 2);
        Assert.Equal(-1, at.z, 2);

        ScoreCounter.Shake();
        Assert.True(Plays(camera, "Shake"));
    }
}
