/*
 * Plays a timed teleport for the ship found through Shotby.ShotbyObject, driven by one Teleport
 * coroutine started in Start. The ship shrinks along PlayerScale while the ParSys particle shape
 * radius, its SphereCollider radius and particle lifetime follow their curves. It is then held
 * kinematic, moved Warplenght along its up direction, made dynamic again and grown back. After
 * that, the particles run their curves once more, emission stops, and this object destroys itself
 * two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Warp : MonoBehaviour
{
    public float Warplenght;
    public float CircleRadius;
    public Vector3 StartPos;
    public GameObject ParSys;
    public AnimationCurve PlayerScale;
    public AnimationCurve Lifetime;
    public AnimationCurve SpawnerRadius;
    public AnimationCurve ColliderRadius;
    public float TpTime;
    public float AbsentFrames;
    private Vector3 PrimalScale;
    public float EmitScale;

    // Use this for initialization
    void Start()
    {
        // The ship's starting scale is kept so the curves scale relative to it, and so it can be
        // restored exactly after regrowing.
        PrimalScale = GetComponent<Shotby>().ShotbyObject.transform.localScale;
        StartCoroutine("Teleport");
    }

    void OnDrawGizmos()
    {
        // Shows the last computed target and its clearance circle in the editor.
        Gizmos.DrawWireSphere(StartPos, CircleRadius);
    }

    IEnumerator Teleport()
    {
        float TpTimeHolder = TpTime;
        var Shape = ParSys.GetComponent<ParticleSystem>().shape;
        var Main = ParSys.GetComponent<ParticleSystem>().main;
        var Emission = ParSys.GetComponent<ParticleSystem>().emission;
        Emission.rateOverTime = EmitScale;

        do
        {
            TpTimeHolder -= Time.deltaTime;
            // GotTajm falls from 1 to 0 over TpTime seconds, so the curves are read from 0 to 1.
            float GotTajm = TpTimeHolder / TpTime;
            GetComponent<Shotby>().ShotbyObject.transform.localScale = PrimalScale * PlayerScale.Evaluate(1 - GotTajm);
            Shape.radius = SpawnerRadius.Evaluate(1 - GotTajm);
            ParSys.GetComponent<SphereCollider>().radius = ColliderRadius.Evaluate(1 - GotTajm);
            Main.startLifetime = Lifetime.Evaluate(1 - GotTajm);
            yield return null;
        } while (TpTimeHolder > 0);

        // While kinematic, for AbsentFrames seconds, the ship is not moved by forces or gravity.
        GetComponent<Shotby>().ShotbyObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        yield return new WaitForSeconds(AbsentFrames);

        StartPos = GetComponent<Shotby>().ShotbyObject.transform.position + GetComponent<Shotby>().ShotbyObject.transform.TransformDirection(Vector3.up) * Warplenght;
        // The jump goes straight to the target only when no collider overlaps a CircleRadius
        // circle there.
        if (Physics2D.OverlapCircle(StartPos, CircleRadius) == null)
        {
            GetComponent<Shotby>().ShotbyObject.transform.position = StartPos;
        }
        else
        {
            // If the target is blocked, the ship is put at the first collider along its up
            // direction, or at the target when the ray passes beside the blocker, and explodes.
            RaycastHit2D GotHit = Physics2D.Raycast(GetComponent<Shotby>().ShotbyObject.transform.position, GetComponent<Shotby>().ShotbyObject.transform.TransformDirection(Vector3.up), Mathf.Infinity);
            Debug.DrawRay(GetComponent<Shotby>().ShotbyObject.transform.position, GetComponent<Shotby>().ShotbyObject.transform.TransformDirection(Vector3.up), Color.red, 5);
            GetComponent<Shotby>().ShotbyObject.transform.position = GotHit ? (Vector3)GotHit.point : StartPos;
            GetComponent<Shotby>().ShotbyObject.GetComponent<ExpMoveScript>().Boom();
        }



        // The particle system is moved to the arrival point so the rest of the effect plays there.
        ParSys.transform.position = GetComponent<Shotby>().ShotbyObject.transform.position;
        GetComponent<Shotby>().ShotbyObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        TpTimeHolder = TpTime;

        do
        {
            // Halving deltaTime makes this loop and the next one last 2 × TpTime each. With TpTime
            // 0.5, the shrink takes 0.5 s, regrowing takes 1 s and the particle tail takes 1 s.
            TpTimeHolder -= Time.deltaTime / 2;
            float GotTajm = TpTimeHolder / TpTime;
            GetComponent<Shotby>().ShotbyObject.transform.localScale = PrimalScale * PlayerScale.Evaluate(GotTajm);
            Shape.radius = SpawnerRadius.Evaluate(GotTajm);
            ParSys.GetComponent<SphereCollider>().radius = ColliderRadius.Evaluate(GotTajm);
            Main.startLifetime = Lifetime.Evaluate(GotTajm);
            yield return null;
        } while (TpTimeHolder > 0);

        GetComponent<Shotby>().ShotbyObject.transform.localScale = PrimalScale;
        TpTimeHolder = TpTime;

        do
        {
            TpTimeHolder -= Time.deltaTime / 2;
            float GotTajm = TpTimeHolder / TpTime;
            Shape.radius = SpawnerRadius.Evaluate(1 - GotTajm);
            ParSys.GetComponent<SphereCollider>().radius = ColliderRadius.Evaluate(1 - GotTajm);
            Main.startLifetime = Lifetime.Evaluate(1 - GotTajm);
            yield return null;
        } while (TpTimeHolder > 0);

        Emission.rateOverTime = 0;
        yield return new WaitForSeconds(2);

        Destroy(gameObject);
    }
}
