// Part of the start (see README.md): the round's scene that the engine would load.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A round's scene, built from the game's classes as a scene load would build it: every object
/// inactive, its fields filled, then activated in order. Player 1 sits on the left facing player 2
/// on the right.
/// </summary>
public class Round
{
    public SceneMana Mana;
    public BattleEndManager End;
    public ExpMoveScript P1, P2;
    public GameObject Camera, Bullet, Explosion;
    public Ship Ship1, Ship2;

    /// <summary>
    /// Objects that Build switches on, kept in the order Fill made them; an object made with show
    /// false stays off this list and so stays inactive after Build, for the game's own code to
    /// switch on.
    /// </summary>
    readonly List<GameObject> shown = new List<GameObject>();

    GameObject Obj(string name, Transform parent = null, bool show = true)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        if (parent) g.transform.SetParent(parent);
        if (show) shown.Add(g);
        return g;
    }

    /// <summary>
    /// Each ship gets its own new sprite and override controller objects, and the colour passed in
    /// is what sets the two ships apart.
    /// </summary>
    public static Ship NewShip(Color color)
    {
        var ship = ScriptableObject.CreateInstance<Ship>();
        ship.signatureColor = color;
        ship.signatureSprite = new Sprite();
        ship.overrideController = new AnimatorOverrideController();
        return ship;
    }

    /// <summary>
    /// Both colour and alpha have one key at 0 and one at 1, so the gradient is a straight blend:
    /// with Gradient.Evaluate's linear mix, Fade(Color.white, Color.red) at 0.5 gives (1, 0.5, 0.5,
    /// 1).
    /// </summary>
    public static Gradient Fade(Color from, Color to)
    {
        var g = new Gradient();
        g.SetKeys(new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) }, new[] { new GradientAlphaKey(from.a, 0), new GradientAlphaKey(to.a, 1) });
        return g;
    }

    /// <summary>
    /// Activation follows the order Fill created the objects in: camera holder and camera, then
    /// each player's ship with its buttons, ammo and trail objects, then the manager object and the
    /// screens' objects.
    /// </summary>
    public static Round Build(string level)
    {
        var round = new Round();
        round.Fill(level);
        foreach (var g in round.shown) g.SetActive(true);
        return round;
    }

    void Fill(string level)
    {
        // These two prefabs come from Host.Prefab rather than Obj, so they are not on the
        // activation list; the bullet holds the explosion prefab, and both players are handed the
        // same two prefabs.
        Explosion = Host.Prefab("Explosion");
        Explosion.AddComponent<ParticleSystem>();
        Explosion.AddComponent<DestroyInSeconds>().Delay = 1;
        Bullet = Host.Prefab("Bullet");
        Bullet.AddComponent<Rigidbody2D>();
        Bullet.AddComponent<CircleCollider2D>().radius = 0.05f;
        Bullet.AddComponent<BletScript>().Boom = Explosion;

        Ship1 = NewShip(new Color(0.2f, 0.6f, 1));
        Ship2 = NewShip(new Color(1, 0.4f, 0.2f));
        // The ships go into static fields of ScoreCounter, so the references outlive this Round
        // object.
        ScoreCounter.P1Ship = Ship1;
        ScoreCounter.P2Ship = Ship2;

        var holder = Obj("Camera holder");
        Camera = Obj("Main Camera", holder.transform);
        Camera.AddComponent<Camera>();
        Camera.AddComponent<Animator>();
        var control = holder.AddComponent<CameraControl>();

        // NewButton adds to this list in creation order: P1 left, right and shoot, then the same
        // three for P2; SceneMana receives it as playerButtons.
        var buttons = new List<Button>();
        // Facing is a rotation about z: -90 turns the ship's up vector (0, 1) into (1, 0), so
        // player 1 at x = -3 points at player 2 at x = 3, and 90 turns it into (-1, 0) for player
        // 2.
        P1 = NewPlayer(ExpMoveScript.Player.P1, new Vector3(-3, 0), -90, buttons);
        P2 = NewPlayer(ExpMoveScript.Player.P2, new Vector3(3, 0), 90, buttons);
        control.P1 = P1.gameObject;
        control.P2 = P2.gameObject;
        control.Camera = Camera;
        control.MinDistance = 2;
        control.MinZoom = 3;
        control.MaxDistance = 10;
        control.MaxZoom = 7;
        control.Drag = 1;

        var mana = Obj("Mana");
        mana.AddComponent<Animator>();
        var pause = mana.AddComponent<PauseScreen>();
        pause.ControllerScreen = Obj("Controls");
        // Made with show false, like the end and win canvases, so it is still inactive when Build
        // returns.
        pause.PauseCanvas = Obj("Pause canvas", null, false);
        End = mana.AddComponent<BattleEndManager>();
        // Must stay inactive after Build: Program runs frames only while this canvas is off, so
        // switching it on early would end the round loop before the first frame.
        End.EndCanvas = Obj("End canvas", null, false);
        // The flame and shield images are children of the hidden end canvas, so Build switches
        // them on but they are not active in the hierarchy until the canvas itself is.
        End.P1Image = NewUI<RawImage>("P1 flame", End.EndCanvas);
        End.P1Image.gameObject.AddComponent<ParticleSystem>();
        End.P2Image = NewUI<RawImage>("P2 flame", End.EndCanvas);
        End.P2Image.gameObject.AddComponent<ParticleSystem>();
        End.FlameGradient = Fade(Color.white, Color.red);
        End.segSprite = new Sprite();
        End.shield1 = NewUI<Image>("P1 shield", End.EndCanvas);
        End.shield2 = NewUI<Image>("P2 shield", End.EndCanvas);
        End.shieldBarLenght = 300;
        End.shieldSpacing = 30;
        End.shieldBarOffset = 20;
        End.shieldBarWidth = 16;
        End.shieldGradient = Fade(Color.green, Color.red);
        End.shieldIconGradient = Fade(Color.white, Color.red);
        End.winMana = Obj("Win");
        End.winMana.AddComponent<Animator>();
        End.winCanvas = Obj("Win canvas", null, false).AddComponent<Canvas>();
        End.playerImage = NewUI<Image>("Winner", End.winCanvas.gameObject);
        End.trail = NewUI<Image>("Winner trail", End.winCanvas.gameObject);
        End.playerType = NewUI<Image>("Winner type", End.winCanvas.gameObject);
        End.p1Type = new Sprite();
        End.p2Type = new Sprite();
        Mana = mana.AddComponent<SceneMana>();
        Mana.P1 = P1.gameObject;
        Mana.P2 = P2.gameObject;
        Mana.Camera = Camera;
        Mana.BattleEndMana = End;
        Mana.ThisName = level;
        Mana.playerButtons = buttons;
    }

    /// <summary>
    /// Attaching the Graphic swaps the child's plain Transform for a RectTransform, which UI
    /// objects are placed by.
    /// </summary>
    T NewUI<T>(string name, GameObject parent) where T : Graphic, new() => Obj(name, parent.transform).AddComponent<T>();

    ExpMoveScript NewPlayer(ExpMoveScript.Player player, Vector3 position, float facing, List<Button> buttons)
    {
        // The object takes the enum member's name, so the ships are "P1" and "P2" and their
        // buttons "P1 left", "P2 shoot" and so on.
        var ship = Obj(player.ToString());
        ship.tag = "Player";
        ship.transform.SetPositionAndRotation(position, Quaternion.Euler(0, 0, facing));
        // With drag 1, each fixed physics step scales the body's velocity by 1 / (1 + dt).
        ship.AddComponent<Rigidbody2D>().drag = 1;
        ship.AddComponent<CircleCollider2D>().radius = 0.3f;
        ship.AddComponent<Animator>();
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<ParticleSystem>();
        var move = ship.AddComponent<ExpMoveScript>();
        var sprites = ship.AddComponent<SpriteAnimator>();
        sprites.Sprites = new List<Sprite> { new Sprite(), new Sprite() };
        sprites.InfSprites = new List<Sprite> { new Sprite() };
        sprites.ChangeTime = 0.1f;

        move.Players = player;
        move.Active = true;
        // Left and right keep only their ButtPress component, while Shoot keeps the Button itself
        // and also gets a ButtPress added to its object.
        move.GoLeft = NewButton(player + " left", buttons).gameObject.AddComponent<ButtPress>();
        move.GoRight = NewButton(player + " right", buttons).gameObject.AddComponent<ButtPress>();
        move.Shoot = NewButton(player + " shoot", buttons);
        move.Shoot.gameObject.AddComponent<ButtPress>();
        move.Bullet = Bullet;
        move.Xplosion = Explosion;
        move.Speed = 0.5f;
        move.RotationSpeed = 180;
        move.BurstSpeed = 3;
        move.EmitCount = 20;
        // The magazine starts full, at three rounds out of three.
        move.MaxAmmo = move.Ammo = 3;
        move.Recoil = 0.2f;
        move.InfRecover = 3;
        move.InvincibilityTime = 2;
        move.NoOfFlashes = 8;
        move.Center = Obj(player + " ammo");
        move.CenterRotation = 90;
        move.Bullets = new List<GameObject>();
        // One child object per round goes under Center, named Round 0 to Round 2, so Bullets has
        // MaxAmmo entries; this loop has to come after MaxAmmo is set.
        for (int i = 0; i < move.MaxAmmo; i++) move.Bullets.Add(Obj("Round " + i, move.Center.transform));
        // The trail is parented to the ship so it follows it, whereas Center was made with no
        // parent.
        move.Emmis = Obj(player + " trail", ship.transform);
        move.Emmis.AddComponent<ParticleSystem>();
        return move;
    }

    Button NewButton(string name, List<Button> buttons)
    {
        var button = Obj(name).AddComponent<Button>();
        buttons.Add(button);
        return button;
    }
}
