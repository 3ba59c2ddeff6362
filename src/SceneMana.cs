/*
 * Runs one match scene. Awake registers this object as ScoreCounter.Manager, hides the player
 * buttons and applies each chosen ship to P1 and P2. Start plays an intro with time frozen that
 * tours both players, then enables the buttons and restores time. Update watches for a destroyed
 * player and, once per scene, starts UpdateScore, which waits three seconds and then tells
 * BattleEndMana who is still alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneMana : MonoBehaviour
{
    /// <summary>
    /// A destroyed player compares equal to null, which is how Update detects a death.
    /// </summary>
    public GameObject P1;
    public GameObject P2;
    public GameObject Camera;
    GameObject CameraHolder;
	/// <summary>
	/// Scales the intro: with Countdown 3, the phases last 1, 0.5, 1, 0.5 and 0.5 unscaled seconds,
	/// 3.5 s in all.
	/// </summary>
	public float Countdown = 3;
    public BattleEndManager BattleEndMana;
    public string ThisName;
    /// <summary>
    /// Latch that lets the first death start UpdateScore only once, even when both players die.
    /// </summary>
    public bool SomeoneDied;
    public List<Button> playerButtons;
	
    void Awake()
    {
        // Camera must have a parent; the intro moves and turns that parent, while this code sets
        // only the camera's orthographic size.
        CameraHolder = Camera.transform.parent.gameObject;
        foreach (Button b in playerButtons)
        {
            b.gameObject.SetActive(false);
        }
        // Set in Awake so that objects reading ScoreCounter.Manager in their Start, such as mines,
        // find it.
        ScoreCounter.Manager = gameObject;
        AssignPlayers();
    }

    void Start()
    {
        StartCoroutine(StartingCutscene());  
    }

    void Update()
    {

        if (P1 == null)
        {
            if (SomeoneDied == false)
            {
                StartCoroutine(nameof(UpdateScore));
            }
            SomeoneDied = true;
            Debug.Log("Player 2 Score:" + ScoreCounter.Score.p2Score);
        }
        if (P2 == null)
         {
             if (SomeoneDied == false)
             {
                 StartCoroutine(nameof(UpdateScore));
             }
             SomeoneDied = true;
             Debug.Log("Player 1 Score:" + ScoreCounter.Score.p1Score);
         }

        


    }

    void ReLoad ()
    {
        
        SceneManager.LoadScene(ThisName, LoadSceneMode.Single);

    }

    /// <summary>
    /// Freezes time for four unscaled seconds, counting only frames where PauseScreen is not
    /// paused, then shows the buttons and sets the time scale back to 1.
    /// </summary>
    IEnumerator StartScene ()
    {
        Time.timeScale = 0;
        float TimeLeft = 4;
       
        while (TimeLeft > 0)
        {
            if (!GetComponent<PauseScreen>().Paused)
            {
                TimeLeft -= Time.unscaledDeltaTime;
                Debug.Log(TimeLeft);
                yield return null;
            }
            else
            {
                yield return null;
            }
        }

        foreach (Button b in playerButtons)
        {
            b.gameObject.SetActive(true);
        }
        Time.timeScale = 1;
        



    }

    IEnumerator UpdateScore ()
    {
        // WaitForSeconds uses scaled time, so it only runs out while Time.timeScale is above zero.
        // A second death within these 3 s is reported as both players dead.
        yield return new WaitForSeconds(3);
        bool P1Alive;
        bool P2Alive;


		if (P1 == null) {
			P1Alive = false;

		} else {
			P1Alive = true;

		}


		if (P2 == null) {
			P2Alive = false;

		} else {
			P2Alive = true;

		}



        BattleEndMana.EndBattle(P1Alive, P2Alive);

    }

    void AssignPlayers ()
    {

        // A player's colour and animator are overridden only when it has ExpMoveScript and a ship
        // was chosen in ScoreCounter; otherwise the scene's setup stays.
        if (P1.GetComponent<ExpMoveScript>() && ScoreCounter.P1Ship)
        {
            P1.GetComponent<ExpMoveScript>().SignatureColor = ScoreCounter.P1Ship.signatureColor;
            P1.GetComponent<Animator>().runtimeAnimatorController = ScoreCounter.P1Ship.overrideController;
                    
        }
        if (P2.GetComponent<ExpMoveScript>() && ScoreCounter.P2Ship)
        {
            P2.GetComponent<ExpMoveScript>().SignatureColor = ScoreCounter.P2Ship.signatureColor;
            P2.GetComponent<Animator>().runtimeAnimatorController = ScoreCounter.P2Ship.overrideController;
        }


    }

    IEnumerator StartingCutscene()
    {
        // With time stopped, physics and scaled timers stand still during the intro, so every
        // timer below uses unscaled delta time.
        Time.timeScale = 0;
        float TF = Random.value;
        float NormalCamSize = Camera.GetComponent<Camera>().orthographicSize;
        Camera.GetComponent<Camera>().orthographicSize = 0.35f;
        // A coin flip picks the order: above 0.5 the tour visits P1 then P2, otherwise P2 then P1.
        if (TF > 0.5f ) // First Start at 1
        {
            float rotRot2;
            float rotRot1 = Random.value * 360;
            float TimeLeft = Countdown/3;
            CameraHolder.transform.rotation = Quaternion.Euler(0, 0, rotRot1);
            Camera.GetComponent<Camera>().orthographicSize = 0.35f;
            // (Random.value − 1)·100 lies between −100 and 0, so the spin always turns the same
            // way, at up to 100 degrees per second.
            float RotateAngle = (Random.value - 1) * 100;
            while (TimeLeft > 0)
            {
                Camera.GetComponent<Camera>().orthographicSize = 0.35f;
                CameraHolder.transform.localPosition = P1.transform.position + Vector3.back;
                CameraHolder.transform.Rotate(Vector3.forward, RotateAngle * Time.unscaledDeltaTime);
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }

            // The angle the spin ended on becomes the starting angle of the pan.
            rotRot1 = CameraHolder.transform.rotation.eulerAngles.z;

            rotRot2 = Random.value * 360;

            TimeLeft = Countdown / 6;
            while (TimeLeft > 0)
            {
                // Position uses 1 − t and rotation uses t with its ends swapped, so both move from
                // the first player's view to the second's as TimeLeft runs down; halfway, both sit
                // at their midpoints.
                CameraHolder.transform.position = Vector3.Lerp(P1.transform.position + Vector3.back, P2.transform.position + Vector3.back, 1 - (TimeLeft / (Countdown / 6)));
                CameraHolder.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(rotRot2, rotRot1, TimeLeft / (Countdown / 6)));
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }

            //Second
            TimeLeft = Countdown / 3;

            CameraHolder.transform.localPosition = P2.transform.position + Vector3.back;
            // Snaps to the second player and rotRot2, because the pan loop's last frame can stop
            // just short of them.
            CameraHolder.transform.rotation = Quaternion.Euler(0, 0, rotRot2);
             RotateAngle = (Random.value - 1) * 100;
            while (TimeLeft > 0)
            {
                
                Camera.GetComponent<Camera>().orthographicSize = 0.35f;
                CameraHolder.transform.Rotate(Vector3.forward, RotateAngle * Time.unscaledDeltaTime);
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }

            TimeLeft = Countdown / 6;

            rotRot2 = CameraHolder.transform.rotation.eulerAngles.z;

            while (TimeLeft > 0)
            {
                // As t falls from 1 to 0, the size goes from 0.35 to NormalCamSize, the holder
                // moves from the second player to Vector3.back, and the angle goes to 0.
                Camera.GetComponent<Camera>().orthographicSize = Mathf.Lerp(NormalCamSize, 0.35f, TimeLeft / (Countdown / 6));
                CameraHolder.transform.position = Vector3.Lerp(Vector3.back, P2.transform.position + Vector3.back, TimeLeft / (Countdown / 6));
                CameraHolder.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, rotRot2, TimeLeft / (Countdown / 6)));
                TimeLeft -= Time.unscaledDeltaTime;
               
                yield return null;
            }

        }
        else
        {
            float rotRot2;
            float rotRot1 = Random.value * 360;
            float TimeLeft = Countdown / 3;
            CameraHolder.transform.rotation = Quaternion.Euler(0, 0, rotRot1);
            Camera.GetComponent<Camera>().orthographicSize = 0.35f;
            // Same sequence with the players swapped and a faster spin, between −300 and 0 degrees
            // per second.
            float RotateAngle = (Random.value - 1) * 300;
            while (TimeLeft > 0)
            {
                Camera.GetComponent<Camera>().orthographicSize = 0.35f;
                CameraHolder.transform.localPosition = P2.transform.position + Vector3.back;
                CameraHolder.transform.Rotate(Vector3.forward, RotateAngle * Time.unscaledDeltaTime);
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }

            rotRot1 = CameraHolder.transform.rotation.eulerAngles.z;

            rotRot2 = Random.value * 360;

            TimeLeft = Countdown / 6;
            while (TimeLeft > 0)
            {
                CameraHolder.transform.position = Vector3.Lerp(P2.transform.position + Vector3.back, P1.transform.position + Vector3.back, 1 - (TimeLeft / (Countdown / 6)));
                CameraHolder.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(rotRot2, rotRot1, TimeLeft / (Countdown / 6)));
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }

            //Second
            TimeLeft = Countdown / 3;

            CameraHolder.transform.localPosition = P1.transform.position + Vector3.back;
            CameraHolder.transform.rotation = Quaternion.Euler(0, 0, rotRot2);
            RotateAngle = (Random.value - 1) * 300;
            while (TimeLeft > 0)
            {

                Camera.GetComponent<Camera>().orthographicSize = 0.35f;
                CameraHolder.transform.Rotate(Vector3.forward, RotateAngle * Time.unscaledDeltaTime);
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }

            TimeLeft = Countdown / 6;

            rotRot2 = CameraHolder.transform.rotation.eulerAngles.z;

            while (TimeLeft > 0)
            {
                Camera.GetComponent<Camera>().orthographicSize = Mathf.Lerp(NormalCamSize, 0.35f, TimeLeft / (Countdown / 6));
                CameraHolder.transform.position = Vector3.Lerp(Vector3.back, P1.transform.position + Vector3.back, TimeLeft / (Countdown / 6));
                CameraHolder.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, rotRot2, TimeLeft / (Countdown / 6)));
                TimeLeft -= Time.unscaledDeltaTime;

                yield return null;
            }
        }

        

        {
            // Snaps to the normal framing, since the zoom-out loop can end just short of it, then
            // holds for Countdown/6.
            float TimeLeft = Countdown / 6;
            CameraHolder.transform.position = Vector3.back;
            CameraHolder.transform.rotation = Quaternion.Euler(0, 0, 0);
            Camera.GetComponent<Camera>().orthographicSize = NormalCamSize;
            while (TimeLeft > 0)
            {
                TimeLeft -= Time.unscaledDeltaTime;
                yield return null;
            }
        }
        
        // The buttons appear and time resumes only after the whole tour.
        foreach (Button b in playerButtons)
        {
            b.gameObject.SetActive(true);
        }
        Time.timeScale = 1;

    }

}
