/*
 * Explosive left by a ship. It goes off once: when any ExpMoveScript object other than its shooter
 * touches it while the animator is in Idle, or when Hit is called. Explosion widens the circle
 * trigger to BlastRange, plays Triggered and spins with a growing flash. It then hides the
 * sprites, shakes the camera and freezes the body. For the first half of BlastDuration, Deadly
 * stays true and every DamagedInterface in the trigger is hit on each trigger callback. After that
 * the object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mine : MonoBehaviour, DamagedInterface {
    public GameObject Flash;
    public SpriteRenderer BoomBác;
    public float BlastDuration;
    public float RotateStart;
    public float RotateDuration;
    public float RotateSpeed;
    public float BlastRange;
    public AnimationCurve FlahScale;
    public Gradient FlahAlpha;
    public Gradient ExplosionClr;

    bool Deadly;
    bool Exploding;
    // Use this for initialization
    void Start () {

        // Needs SceneMana.Awake to have stored ScoreCounter.Manager, and Shotby.ShotbyObject to be
        // a ship with ExpMoveScript, before this runs.
        GetComponent<Shotby>().Manager = ScoreCounter.Manager;

        // The flash takes the shooter's signature colour, moved 20% toward white.
        Flash.GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<Shotby>().ShotbyObject.GetComponent<ExpMoveScript>().SignatureColor, Color.white, 0.2f);

        Physics2D.IgnoreCollision(gameObject.GetComponent<CapsuleCollider2D> (), GetComponent<Shotby>().Manager.GetComponent<SceneMana>().P1.GetComponent<Collider2D>());
        Physics2D.IgnoreCollision(gameObject.GetComponent<CapsuleCollider2D>(), GetComponent<Shotby>().Manager.GetComponent<SceneMana>().P2.GetComponent<Collider2D>());
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ExpMoveScript>())
        {
            // Only the Idle state can trigger, and only before Exploding is set, so later contacts
            // do not start more explosions.
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") && !Exploding && collision.gameObject != GetComponent<Shotby>().ShotbyObject)
            {
                StartCoroutine(nameof(Explosion));
            }
        }
        // Deadly is true only during the blast phase of Explosion, so contacts before that damage
        // nothing.
        if (Deadly)
        {
            DamagedInterface inter = collision.gameObject.GetComponent<DamagedInterface>();
            if (inter != null)
            {
                inter.Hit();
            }
        }
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ExpMoveScript>())
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") && !Exploding && collision.gameObject != GetComponent<Shotby>().ShotbyObject)
            {
                StartCoroutine(nameof(Explosion));
            }        
        }
        if (Deadly)
        {
            DamagedInterface inter = collision.gameObject.GetComponent<DamagedInterface>();
            if (inter != null)
            {
                inter.Hit();
            }
        }
    }

    /// <summary>
    /// Exploding is set by the coroutine's first statement, which runs before StartCoroutine
    /// returns, so a second Hit cannot start another explosion.
    /// </summary>
    public void Hit()
    {
        if (!Exploding)
        {
            StartCoroutine(Explosion());
        }
        
    }

   IEnumerator Explosion ()
    {
        Exploding = true;
        Flash.GetComponent<SpriteRenderer>().color = FlahAlpha.Evaluate(0);
        gameObject.GetComponent<CircleCollider2D>().radius = BlastRange;
        GetComponent<Animator>().Play("Triggered");
        yield return new WaitForSeconds(RotateStart);
        float Timer = RotateDuration;
        Vector3 PrimalScale = Flash.transform.localScale;
        do
        {
            Timer -= Time.deltaTime;
            // The rotation per frame is RotateSpeed scaled by RotateDuration/Timer, so the spin
            // speeds up as Timer falls; for example, RotateDuration 2 and Timer 0.5 give
            // 4×RotateSpeed degrees this frame.
            gameObject.transform.Rotate(0, 0, RotateSpeed * (RotateDuration / Timer));
            // As the wind-up runs out, FlahScale is sampled from 1 toward 0 and FlahAlpha from 0
            // toward 1.
            Flash.transform.localScale = PrimalScale * FlahScale.Evaluate(Timer / RotateDuration);
            Flash.GetComponent<SpriteRenderer>().color = FlahAlpha.Evaluate(1 - (Timer / RotateDuration));
            

            yield return null;
        } while (Timer > 0);

        float BoomBlasterTimer = BlastDuration;

        gameObject.GetComponent<SpriteRenderer>().enabled = false;

        Flash.GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Shotby>().Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>().Play("Shake");
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

        do
        {
            BoomBlasterTimer -= Time.deltaTime;
            BoomBác.GetComponent<SpriteRenderer>().color = ExplosionClr.Evaluate(BoomBlasterTimer / BlastDuration);
            // ExplosionClr is sampled from 1 down to 0, and only the first half of that span is
            // deadly; for example, BlastDuration 1 damages for 0.5 s and then only fades.
            if (BoomBlasterTimer/BlastDuration >= 0.5f)
            {
                Deadly = true;
            }
            else
            {
                Deadly = false;
            }

                yield return null;
        } while (BoomBlasterTimer > 0);

        Destroy(gameObject);
    }
}
