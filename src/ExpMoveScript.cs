/*
 * Controls a player ship from either a keyboard or on-screen buttons. Update recharges ammo,
 * refreshes the ammo indicators, handles double-tap dodges and shooting, and shrinks the collider
 * while the ship is Inferior. FixedUpdate smooths the steering input into dir and thrusts the ship
 * forward. One ammo pool pays for both shots and dodges. The first hit makes the ship Inferior: it
 * is small, cannot shoot or thrust, and has its ammo refilled. A coroutine later restores it and
 * gives it a flashing invincibility window. A hit while Inferior destroys the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ExpMoveScript : MonoBehaviour, DamagedInterface
{

    public enum Player
    {
        P1,
        P2
    }
    public bool Active;
    public ButtPress GoRight;
    public ButtPress GoLeft;
    public Button Shoot;
    public GameObject ShootyHole;
    public GameObject Bullet;
    public GameObject AlternativeBullet;
    public float Speed;
    public float RotationSpeed;
    public Player Players;
    public Canvas Cananavas;
    /// <summary>
    /// Left double-tap window, in seconds: a first tap sets it to DoubleTap and Update counts it
    /// down each frame.
    /// </summary>
    public float LDoubleTap;
    /// <summary>
    /// The same countdown for the right side.
    /// </summary>
    public float RDoubleTap;
    public float BurstSpeed;
    public int EmitCount;
    public GameObject Center;
    public float CenterRotation;
    public int Ammo;
    public int MaxAmmo;
    /// <summary>
    /// Indicator objects around Center; the first Ammo entries are shown and the rest are hidden.
    /// </summary>
    public List<GameObject> Bullets;
    public float Recoil;
    public GameObject Xplosion;
    private float BigRadius;
    /// <summary>
    /// Collider radius used while Inferior, set in Start as BigRadius / 1.4.
    /// </summary>
    private float SmallRadius;
    private float BulletSpeed = 2.5f;
    private float DoubleTap = .3f;
    /// <summary>
    /// Seconds needed to regain one ammo; the time is 1.5 times longer while Inferior.
    /// </summary>
    private float ChargeTime = 1.6f;
    /// <summary>
    /// Countdown toward the next ammo point, shared by both recharge rates.
    /// </summary>
    private float CurrentChTime = 1.6f;
    public bool Inferior;
    public bool Invincible;
    public float InfRecover;
    public float InvincibilityTime;
    public float NoOfFlashes;
    public Color SignatureColor;
    public GameObject Emmis;


    [Space(0.5f)]
    [Header("Contol modifiers")]
    public float turnIncrement = 1.5f; //The amount by which rotation gets chnaged
    public float fallback = 1.5f; //The amount by which rotation falls back

    public KeyCode Shoopt, left, right;
    public string Axis;
    /// <summary>
    /// Steering value kept within -1..1; a positive value turns counterclockwise in FixedUpdate.
    /// </summary>
    public float dir;

    /// <summary>
    /// Adds num to dir and clamps the sum: dir 0.98 plus 0.03 becomes 1, and -0.99 minus 0.05
    /// becomes -1.
    /// </summary>
    public void SetDir(float num)
    {
        float dirPlus = dir;
        dirPlus += num;
        //Clamping values
        if (dirPlus > 1) { dir = 1f; }
        else if (dirPlus < -1) { dir = -1f; }
        else { dir = dirPlus; }
    }


    public void Awake()
    {
        // Picks the keys from the player slot before Start, so both ships can share one keyboard
        // without overlap.
        if (Players == Player.P1)
        {
            left = KeyCode.A;
            right = KeyCode.D;
            Shoopt = KeyCode.W;
            Axis = "Horizontal_P1";
        }
        else
        {
            left = KeyCode.LeftArrow;
            right = KeyCode.RightArrow;
            Shoopt = KeyCode.UpArrow;
            Axis = "Horizontal_P2";
        }
    }

    void Start()
    {

        // Shifts the trail particles' start color 65% of the way toward the ship's SignatureColor.
        var Main = Emmis.GetComponent<ParticleSystem>().main;
        Main.startColor = Color.Lerp(Main.startColor.color,SignatureColor,0.65f);

        BigRadius = GetComponent<CircleCollider2D>().radius;
        // A collider radius of 0.5 gives a small radius of about 0.357.
        SmallRadius = BigRadius / 1.4f;
    }

    /// <summary>
    /// Puts player one at the canvas's top-left corner facing right, and player two at the
    /// bottom-right corner facing left, using the pixel rect scaled by the canvas transform.
    /// </summary>
    void DontWantThis()
    {
        if (Players == Player.P1)
        {

            transform.position = new Vector3(Cananavas.transform.position.x - (Cananavas.pixelRect.width / 2 * Cananavas.transform.localScale.x), (Cananavas.transform.position.y + (Cananavas.pixelRect.height / 2 * Cananavas.transform.localScale.y)), transform.position.z);
            transform.rotation = Quaternion.Euler(0, 0, -90);

        }

        if (Players == Player.P2)
        {

            transform.position = new Vector3(Cananavas.transform.position.x + (Cananavas.pixelRect.width / 2 * Cananavas.transform.localScale.x), (Cananavas.transform.position.y - (Cananavas.pixelRect.height / 2 * Cananavas.transform.localScale.y)), transform.position.z);
            transform.rotation = Quaternion.Euler(0, 0, 90);

        }


    }

    void Update()
    {
        // Recharge runs before BulletVisuals so the indicators show this frame's ammo count.
        Recharge();
        BulletVisuals();
        var EmisModule = Emmis.GetComponent<ParticleSystem>().emission;

        if (Inferior)
        {
            // While Inferior the collider shrinks and the distance-based trail is switched off;
            // otherwise both are restored every frame.
            GetComponent<CircleCollider2D>().radius = SmallRadius;
            EmisModule.rateOverDistance = new ParticleSystem.MinMaxCurve(0);
        }
        else
        {
            GetComponent<CircleCollider2D>().radius = BigRadius;
            EmisModule.rateOverDistance = new ParticleSystem.MinMaxCurve(15);
        }

        if (Active)
        {
            // Dodging is still allowed while Inferior; only shooting and thrust are blocked.
            Dodge();
        }

        // These countdowns run after Dodge, so a window opened this frame already loses this
        // frame's deltaTime.
        LDoubleTap -= Time.deltaTime;
        RDoubleTap -= Time.deltaTime;

        if (Active && !Inferior)
        {
            ShootBullet();
        }

    }

    void Dodge()
    {
        // A first tap opens the window; a second tap inside it spends one ammo on a dodge. If a
        // second tap comes with no ammo, nothing happens and the window keeps running.
        if (GoLeft.Clicked == true || Input.GetKeyDown(left))
        {
            if (LDoubleTap <= 0)
            {
                LDoubleTap = DoubleTap;
            }
            else if ((GoLeft.Clicked == true || Input.GetKeyDown(left)) && LDoubleTap > 0 && Ammo > 0)
            {
                Ammo--;
                if (Inferior == true)
                {
                    // Turns the ship 75 degrees counterclockwise, or 90 while Inferior, before
                    // launching it along its new facing.
                    transform.Rotate(0, 0, 90);
                }
                else
                {
                    transform.Rotate(0, 0, 75);
                }
                // Velocity is cleared and then overwritten, so the dodge speed does not depend on
                // earlier motion; Inferior ships burst 1.2 times faster.
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                if (Inferior == true)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(transform.TransformDirection(Vector2.up).x * BurstSpeed * 1.2f, transform.TransformDirection(Vector2.up).y * BurstSpeed * 1.2f);
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(transform.TransformDirection(Vector2.up).x * BurstSpeed, transform.TransformDirection(Vector2.up).y * BurstSpeed);
                }

                // Closing the window means a third tap starts a new pair instead of dodging again.
                LDoubleTap = 0;
                GetComponent<ParticleSystem>().Emit(EmitCount);
            }
        }

        if (GoRight.Clicked == true || Input.GetKeyDown(right))
        {
            if (RDoubleTap <= 0)
            {
                RDoubleTap = DoubleTap;
            }
            else if ((GoRight.Clicked == true || Input.GetKeyDown(right)) && RDoubleTap > 0 && Ammo > 0)
            {
                Ammo--;
                if (Inferior == true)
                {
                    // The mirror of the left dodge: it turns clockwise by the same angles.
                    transform.Rotate(0, 0, -90);
                }
                else
                {
                    transform.Rotate(0, 0, -75);
                }
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                if (Inferior == true)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(transform.TransformDirection(Vector2.up).x * BurstSpeed * 1.2f, transform.TransformDirection(Vector2.up).y * BurstSpeed * 1.2f);
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(transform.TransformDirection(Vector2.up).x * BurstSpeed, transform.TransformDirection(Vector2.up).y * BurstSpeed);
                }
                RDoubleTap = 0;
                GetComponent<ParticleSystem>().Emit(EmitCount);
            }
        }
    }

    void ShootBullet()
    {
        // A held special shot takes priority over normal fire, costs no ammo and is fired only
        // once before being cleared.
        if (AlternativeBullet != null)
        {
            // Shoot must carry a ButtPress component; its one-frame Clicked flag or the key press
            // triggers the shot.
            if (Shoot.GetComponent<ButtPress>().Clicked == true || Input.GetKeyDown(Shoopt))
            {

                GameObject _bullet = Instantiate(AlternativeBullet, transform.position, transform.rotation);
                if (_bullet.GetComponent<Shotby>())
                {
                    _bullet.GetComponent<Shotby>().ShotbyObject = this.gameObject;
                    // Shotby's Knockback is added to the ship's velocity along its local down,
                    // pushing it backward.
                    gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2(transform.TransformDirection(Vector2.down).x * _bullet.GetComponent<Shotby>().Knockback, transform.TransformDirection(Vector2.down).y * _bullet.GetComponent<Shotby>().Knockback);
                }
                AlternativeBullet = null;
            }
        }
        else if(Shoot.GetComponent<ButtPress>().Clicked == true || Input.GetKeyDown(Shoopt))
        {
            if(Ammo > 0)
            {
                GameObject _bullet = Instantiate(Bullet, transform.position, transform.rotation);
                // These values are set right after Instantiate, before the bullet's Start runs, so
                // it knows which ship to ignore and what speed to hold.
                _bullet.GetComponent<BletScript>().SpawnedBy = this.gameObject;
                _bullet.GetComponent<BletScript>().MaitainSpeed = BulletSpeed;
                _bullet.transform.parent = null;
                _bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.TransformDirection(Vector2.up).x * BulletSpeed, transform.TransformDirection(Vector2.up).y * BulletSpeed);
                // Recoil pushes the ship opposite to the shot.
                gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2(transform.TransformDirection(Vector2.down).x * Recoil, transform.TransformDirection(Vector2.down).y * Recoil);
                Ammo--;
            }
        }
    }

    void FixedUpdate()
    {
        // Steering input is always processed, so dir keeps building up or decaying even while the
        // ship is inactive or Inferior.
        SetRotSpeed();
        if (Active && !Inferior)
        {
            // Constant forward thrust; the ship turns at dir * RotationSpeed degrees per second.
            GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * Speed);
            transform.Rotate(0f, 0f, dir * RotationSpeed * Time.fixedDeltaTime);
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Touching another Player while Inferior counts as a hit on this ship, found through the
        // DamagedInterface on this same object, which leads to its destruction unless it is
        // invincible.
        if (collision.gameObject.CompareTag("Player"))
        {
            if (Inferior == true)
            {
                DamagedInterface dmg = GetComponent<DamagedInterface>();
                if (dmg != null)
                {
                    dmg.Hit();
                }
            }
        }
    }

    public void Hit()
    {
        Boom();
    }

    public void Boom()
    {
        // Hits are ignored entirely during the invincibility window.
        if (Invincible == false)
        {
            if (Inferior == false)
            {
                Inferior = true;
                GetComponent<Animator>().Play("Small");
                // Ammo is refilled so the small ship can still dodge at once.
                Ammo = MaxAmmo;
                StartCoroutine(InferiorityNope());
                Instantiate(Xplosion, transform.position, transform.rotation);

                // The camera shake is played only if the camera has an Animator.
                if (ScoreCounter.Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>())
                {
                    ScoreCounter.Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>().Play("Shake");
                }
            }
            else
            {
                GameObject Boom = Instantiate(Xplosion, transform.position, transform.rotation);
                // The destruction blast is scaled down by 1.6 and its children by 1.2, and each
                // particle system is tinted halfway toward SignatureColor.
                Boom.transform.localScale = Boom.transform.localScale / 1.6f;
                ParticleSystem System = Boom.GetComponent<ParticleSystem>();
                var Main = System.main;
                Main.startColor = Color.Lerp(SignatureColor, Main.startColor.color, .5f);

                foreach (Transform T in Boom.transform)
                {
                    T.localScale = T.localScale / 1.2f;
                    if (T.gameObject.GetComponent<ParticleSystem>())
                    {
                        var Systema = T.gameObject.GetComponent<ParticleSystem>();
                        var Maina = Systema.main;
                        Maina.startColor = Color.Lerp(SignatureColor, Maina.startColor.color, .5f);
                    }
                }

                ScoreCounter.Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>().Play("Shake");
                // Center is a separate object, so it is destroyed on its own; destroying this
                // object also stops the recovery coroutine.
                Destroy(Center);
                Destroy(this.gameObject);
            }

        }
    }

    void Recharge()
    {
        if (Inferior == false)
        {
            // At full ammo the timer is held at its full length, so the next recharge after a
            // spend takes the whole interval.
            if (Ammo >= MaxAmmo)
            {
                CurrentChTime = ChargeTime;
            }
            else
            {
                CurrentChTime -= Time.deltaTime;
            }

            // With MaxAmmo 3 and Ammo 2, a normal ship gets its third point after 1.6 s.
            if (CurrentChTime <= 0)
            {
                CurrentChTime = ChargeTime;
                Ammo++;
            }
        }
        else
        {
            if (Ammo >= MaxAmmo)
            {
                // While Inferior, the same logic uses 2.4 s per point. The timer carries over when
                // the state changes, so the first point after a switch can come early or late.
                CurrentChTime = ChargeTime*1.5f;
            }
            else
            {
                CurrentChTime -= Time.deltaTime;
            }

            if (CurrentChTime <= 0)
            {
                CurrentChTime = ChargeTime*1.5f;
                Ammo++;
            }
        }
    }

    void BulletVisuals()
    {
        // Center follows the ship and spins at CenterRotation degrees per second.
        Center.transform.position = this.gameObject.transform.position;
        Center.transform.Rotate(0, 0, CenterRotation * Time.deltaTime);
        for (int i = 0; i < Bullets.Count; i++)
        {
            // Shows index i only when i < Ammo: with Ammo 2, entries 0 and 1 are shown and the
            // rest are hidden.
            if (i <= Ammo - 1)
            {
                Bullets[i].SetActive(true);
            }
            else
            {
                Bullets[i].SetActive(false);
            }
        }
    }
    IEnumerator InferiorityNope()
    {
        // After InfRecover seconds the ship returns to full size and becomes invincible.
        yield return new WaitForSeconds(InfRecover);
        Inferior = false;
        this.GetComponent<Animator>().Play("Big");
        Invincible = true;
        // Toggles the sprite NoOfFlashes times over InvincibilityTime: 6 flashes over 1.2 s toggle
        // every 0.2 s. With zero flashes the invincibility ends at once.
        for (int i = 0; i < NoOfFlashes; i++)
        {
            GetComponent<SpriteRenderer>().enabled = !GetComponent<SpriteRenderer>().enabled;
            yield return new WaitForSeconds(InvincibilityTime / NoOfFlashes);
        }
        // Forces the sprite visible at the end, even after an odd number of toggles.
        GetComponent<SpriteRenderer>().enabled = true;
        Invincible = false;
    }


    public void SetRotSpeed()
    {

        // Right takes priority over left when both are held. Each fixed step moves dir by
        // turnIncrement * fixedDeltaTime, so dir changes by turnIncrement per second.
        if (GoRight.buttonPressed == true || Input.GetKey(right))
        {
            SetDir(-turnIncrement * Time.fixedDeltaTime);
        }
        else if (GoLeft.buttonPressed == true || Input.GetKey(left))
        {
            SetDir(turnIncrement * Time.fixedDeltaTime);
        }
        else if (dir != 0)
        {
            if (dir > 0)
            {
                float dirPlus = dir;
                dirPlus -= fallback * Time.fixedDeltaTime;
                if (dirPlus < 0) { dir = 0; }
                else { dir = dirPlus; }
            }
            else
            {
                float dirPlus = dir;
                dirPlus += fallback * Time.fixedDeltaTime;
                if (dirPlus > 0) { dir = 0; }
                else { dir = dirPlus; }

            }
        }
    }
}
