/*
 * Frames both players with an orthographic camera. Each frame it works out a target size from
 * their distance and a target position at their midpoint, then eases toward both, at a rate set by
 * Drag.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{

    public GameObject P1;
    public GameObject P2;
    public GameObject Camera;
    public float MinDistance;
    public float MinZoom;
    public float MaxDistance;
    public float MaxZoom;

    private float CameraZoom;
    private float speed;
    private float GoalSize;
    public float Drag;
    private Vector3 PositionGoal;


    private void Awake()
    {
        // Publishes the camera object through the static ScoreCounter.Camera so other scripts can
        // reach it.
        ScoreCounter.Camera = Camera;
    }


    void Update()
    {
        CalculatePoint();
        // Easing pauses when the game is almost frozen. Time.deltaTime also shrinks with
        // timeScale, so slow motion slows the camera too.
        if(Time.timeScale > 0.02f)
        {
            // Closes a fraction deltaTime/Drag of the gap each frame: size 5, goal 8, Drag 0.5 and
            // deltaTime 0.02 give 5 + 3/0.5*0.02 = 5.12.
            Camera.GetComponent<Camera>().orthographicSize = Camera.GetComponent<Camera>().orthographicSize + ((GoalSize - Camera.GetComponent<Camera>().orthographicSize) / Drag * Time.deltaTime);
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, PositionGoal, (1 / Drag) * Time.deltaTime);
        }





    }

    void CalculatePoint()
    {


        // If either player is gone, the goals keep their last values and the camera settles there.
        if (P1 != null && P2 != null)
        {

            float distance = Vector3.Distance(P2.transform.position, P1.transform.position);

            if (distance < MaxDistance && distance > MinDistance)
            {
                // Maps distance linearly between the zoom limits: with MinDistance 2, MaxDistance
                // 10, MinZoom 4 and MaxZoom 8, a distance of 6 gives t = 0.5 and size 6.
                GoalSize = Mathf.Lerp(MinZoom, MaxZoom, (distance - MinDistance) / (MaxDistance - MinDistance));
            }
            else if (distance < MinDistance)
            {
                GoalSize = MinZoom;
            }
            else
            {
                GoalSize = MaxZoom;
            }

            // Midpoint of the two players in x and y; z ends up one unit below P1's z.
            PositionGoal = new Vector3(((P2.transform.position - P1.transform.position) / 2).x, ((P2.transform.position - P1.transform.position) / 2).y, -1) + P1.transform.position;

        }
    }
}
