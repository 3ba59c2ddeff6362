/*
 * Homing rocket. It coasts at DeploySpeed with OffDrag, then after Activation seconds Gotcha picks
 * a target, lights the trail and switches to OnDrag. From then on, Update turns it smoothly toward
 * the target, and FixedUpdate thrusts along its local right and clamps speed between MinSpeed and
 * MaxSpeed. Any collision spawns Explosion, shakes the camera and destroys the rocket, after
 * hitting the other object if it takes damage.
 */
using UnityEngine;


public class Rocket : MonoBehaviour
{
    GameObject P1;
    GameObject P2;
    bool Activated;
    GameObject ClosestOne;
    public float Speed;
    public float StartSpeed;
    public float MaxSpeed;
    public float MinSpeed;
    public float Activation;
    public GameObject Explosion;
    public float DeploySpeed;
    public float OffDrag;
    public float OnDrag;

    public GameObject Manager;

    void Awake()
    {

        // The manager is found by the object name "Mana" and must carry SceneMana, since Start
        // reads both players from it.
        Manager = GameObject.Find("Mana");

    }

    private void Start()
    {
       
        // Velocity is set along local up before the 90° turn below; that turn brings local right,
        // the thrust axis, onto the launch direction.
        GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.up) * DeploySpeed;
        P1 = Manager.GetComponent<SceneMana>().P1;
        P2 = Manager.GetComponent<SceneMana>().P2;
        
        Invoke("Gotcha", Activation);
        Manager = GameObject.Find("Mana");

        GetComponent<Rigidbody2D>().drag = OffDrag;
        transform.Rotate(0, 0, 90);
        
    }

    public float smoothRot; // Draší -> Hladší
    float vel;

    void Update()
    {
       
        Vector3 dir = GetComponent<Rigidbody2D>().velocity;
        float angleToLerpTo = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        // A destroyed target compares as false, so the rocket stops steering but keeps thrusting.
        if (ClosestOne)
        {
            Vector2 lookat = (Vector2)ClosestOne.transform.position - (Vector2)transform.position;
            float angle = Mathf.Atan2(lookat.y, lookat.x) * Mathf.Rad2Deg;
            Debug.Log("From " + transform.eulerAngles.z + " to " + angle);
            

            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.SmoothDampAngle(transform.eulerAngles.z, angle, ref vel, smoothRot));

             
            

        }

    }

    void FixedUpdate()
    {
        if (Activated)
        {
            gameObject.GetComponent<Rigidbody2D>().AddForce(transform.TransformDirection(Vector3.right) * Speed);
        }
       
        if (Activated)
        {
            // For example, with MaxSpeed 10 a speed of 12 is scaled to 10 in the same direction; a
            // zero velocity stays zero because its normalized vector is zero.
            if (GetComponent<Rigidbody2D>().velocity.magnitude > MaxSpeed)
            {
                GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * MaxSpeed;
            }
            if (GetComponent<Rigidbody2D>().velocity.magnitude < MinSpeed)
            {
                GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * MinSpeed;
            }
            
        }

    }


    void Gotcha()
    {

            // Targets whichever player is nearer at activation and keeps it; a destroyed player
            // is passed over, and ties go to P1.
            if (P1 == null || P2 != null && Vector3.Distance(P1.transform.position, gameObject.transform.position) > Vector3.Distance(P2.transform.position, gameObject.transform.position))
            {
                ClosestOne = P2;
            }
            else
            {
                ClosestOne = P1;
            }
        

        Activated = true;
        GetComponent<TrailRenderer>().emitting = true;
        if (GetComponent<Rigidbody2D>())
        {
            GetComponent<Rigidbody2D>().drag = OnDrag;
        }
     
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Needs a Shotby component whose Manager holds a SceneMana with an animated Camera.
        GetComponent<Shotby>().Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>().Play("Shake");

        DamagedInterface Inteface = collision.gameObject.GetComponent<DamagedInterface>();
        if (Inteface != null)
        {
           
            // Both branches spawn Explosion and destroy the rocket; they differ only in this
            // damage call.
            Inteface.Hit();
            
            Instantiate(Explosion, transform.position, transform.rotation);
            GetComponent<Shotby>().Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>().Play("Shake");
            Destroy(gameObject);
        }
        else
        {
            Instantiate(Explosion, transform.position, transform.rotation);
            GetComponent<Shotby>().Manager.GetComponent<SceneMana>().Camera.GetComponent<Animator>().Play("Shake");
            Destroy(gameObject);
        }
        

        


    }
}
