/*
 * Runs a tutorial dialogue that types each startText line one character per frame. Inline markup
 * in a line changes the face animation, the hologram sprite, pauses and the skip target.
 * ThoughtTranslator types a line and starts the Skip coroutine alongside it; a tap during typing
 * lets Skip stop the typing and show the whole line at once. Either coroutine then waits for
 * another tap before starting the next line. TT and skipC hold the running pair so later calls can
 * stop them. Finishing the last line, or CloseTed, saves a Tutorial flag of 1, which keeps the
 * panel hidden on later runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Teddy : MonoBehaviour
{
    public GameObject tedFace;

    public Image tedsHologram;
    public Sprite[] tedsArsenal;
    public Text tedsTalk;

    public string[] startText; //all lines that will be displayed

    public Button skipTalk;
    /// <summary>
    /// The Skip coroutine paired with the current line; ThoughtTranslator stops it once typing
    /// finishes.
    /// </summary>
    IEnumerator skipC;

    /// <summary>
    /// The ThoughtTranslator coroutine for the current line, replaced each time a new line starts.
    /// </summary>
    IEnumerator TT;

    /// <summary>
    /// Line index that Skip() jumps to, set by a "§n§" marker; a marker that isn't a number also
    /// resets it to 0 through TryParse.
    /// </summary>
    int skipVar = 0;

    /// <summary>
    /// Maps the one-letter code after a "/" marker to an Animator state name; a letter missing from
    /// the table throws when it is looked up.
    /// </summary>
    public Dictionary<string, string> tedFacialExpressions = new Dictionary<string, string>();

    private void Awake()
    {
        tedFacialExpressions.Add("H", "TedHappy");
        tedFacialExpressions.Add("N", "TedNormal");
        tedFacialExpressions.Add("L", "TedLaughing");
        tedFacialExpressions.Add("S", "TedSerious");
        // The first line starts even if the tutorial was already seen. Its first step runs at once
        // and sets skipC, and deactivating the object below ends both coroutines.
        TT = ThoughtTranslator(startText[0], 0);
        StartCoroutine(TT);
        int tutorial = PlayerPrefs.GetInt("Tutorial", 0);
        if (tutorial == 0)
            return;
        else
            gameObject.SetActive(false);
    }

    private void Start()
    {

    }

    public void RepeatTutorial()
    {
        StopCoroutine(TT);
        StopCoroutine(skipC);
        TT = ThoughtTranslator(startText[0], 0);
        StartCoroutine(TT);
    }

    IEnumerator Skip(char[] thought, int textInt)
    {
        // Skip starts in the same frame as its line, so waiting one frame keeps the input check
        // from seeing a press in that frame.
        yield return null;
        // With a touch down, waits until the newest touch has just begun; with no touch, waits for
        // a left mouse press in this frame.
        while (Input.touchCount > 0 ? Input.GetTouch(Input.touchCount - 1).phase != TouchPhase.Began : !Input.GetKeyDown(KeyCode.Mouse0))
        {
            yield return null;
        }

        // Typing is stopped before the line is rebuilt, so the two coroutines never append to the
        // text together.
        StopCoroutine(TT);

        Debug.Log("TT Was Stopped");

        tedsTalk.text = null;

        for (int i = 0; i < thought.Length; i++)
        {
            // Same markup rules as ThoughtTranslator, but the whole line is applied in one frame,
            // and "ô...ô" pauses are dropped instead of waited.
            switch (thought[i].ToString())
            {
                case "/":
                    Debug.Log(thought[i + 1] + " was put in dictionary");
                    tedFace.GetComponent<Animator>().Play(tedFacialExpressions[thought[i + 1].ToString()]);
                    // i += 2 plus the loop's i++ drops three characters: "/H Hi" plays TedHappy
                    // and prints "Hi".
                    i += 2;
                    continue;
                case "ô":
                    // Jumps to the closing "ô" so the pause value is never printed; "A ô1.5ô B"
                    // shows "A  B".
                    for (int i2 = i + 1; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "ô")
                        {
                            i = i2;
                            break;
                        }
                    }
                    continue;
                case "<":
                    string takeout = string.Empty;
                    // Copies from the "<" itself up to, but not including, the next "+", which is
                    // dropped; "<b>x+" adds "<b>x" in one step.
                    for (int i2 = i; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "+")
                        {
                            i = i2;
                            break;
                        }
                        else
                            takeout += thought[i2].ToString();
                    }
                    tedsTalk.text += takeout;
                    continue;
                case "§":
                    string takeoutSkip = string.Empty;
                    for (int i2 = i + 1; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "§")
                        {
                            i = i2;
                            break;
                        }
                        else
                            takeoutSkip += thought[i2].ToString();
                    }
                    // A number shows the skip button and stores the jump target; anything else
                    // hides the button.
                    if (int.TryParse(takeoutSkip, out skipVar))
                        skipTalk.gameObject.SetActive(true);
                    else
                        skipTalk.gameObject.SetActive(false);
                    continue;
                case "_":
                    string holo = string.Empty;
                    for (int i2 = i + 1; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "_")
                        {
                            i = i2;
                            break;
                        }
                        else
                            holo += thought[i2].ToString();
                    }
                    int parseInt;
                    if(int.TryParse(holo, out parseInt))
                    {
                        tedsHologram.enabled = true;
                        // The number indexes tedsArsenal, so it must be below that array's length;
                        // a non-number hides the hologram instead.
                        tedsHologram.sprite = tedsArsenal[parseInt];
                    }
                    else
                        tedsHologram.enabled = false;
                    continue;
                default:
                    break;
            }

                tedsTalk.text += thought[i];
        }

        yield return null;

        while (Input.touchCount > 0 ? Input.GetTouch(Input.touchCount - 1).phase != TouchPhase.Began : !Input.GetKeyDown(KeyCode.Mouse0))
        {
            yield return null;
        }

        // The extra frame keeps one tap from both closing this line and satisfying the next line's
        // wait.
        yield return null;

        // If lines remain, the next one starts; otherwise the tutorial is marked done and the
        // panel is hidden, which also ends these coroutines.
        if (textInt + 1 < startText.Length)
        {
            TT = ThoughtTranslator(startText[(textInt) + 1], (textInt) + 1);
            StartCoroutine(TT);
        }
        else
        {
            if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
                PlayerPrefs.SetInt("Tutorial", 1);
            gameObject.SetActive(false);

            Debug.Log("Skipped");
        }
    }

    /// <summary>
    /// Types one line: clears the text, starts its Skip partner, then handles markup and yields a
    /// frame before each plain character, so typing speed follows the frame rate.
    /// </summary>
    IEnumerator ThoughtTranslator(string text, int textInt)
    {
        tedsTalk.text = null;
        char[] thought = text.ToCharArray();

        skipC = Skip(thought, textInt);
        StartCoroutine(skipC);

        for (int i = 0; i < thought.Length; i++)
        {
            switch (thought[i].ToString())
            {
                case "/":
                    Debug.Log(thought[i+1] + " was put in dictionary");
                    tedFace.GetComponent<Animator>().Play(tedFacialExpressions[thought[i + 1].ToString()]);
                    // Consumes three characters as in Skip; "/S Go" plays TedSerious and types
                    // "Go".
                    i += 2;
                    continue;
                case "ô":
                    string intToParse = string.Empty;
                    for (int i2 = i + 1; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "ô")
                        {
                            i = i2;
                            break;
                        }
                        else
                            intToParse += thought[i2].ToString();
                    }
                    // The text between the two "ô" is read as seconds, with a "." on any locale;
                    // realtime waiting keeps pauses running when timeScale is 0. A non-number throws here.
                    yield return new WaitForSecondsRealtime(float.Parse(intToParse, System.Globalization.CultureInfo.InvariantCulture));
                    continue;
                case "§":
                    string takeoutSkip = string.Empty;
                    for (int i2 = i + 1; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "§")
                        {
                            i = i2;
                            break;
                        }
                        else
                            takeoutSkip += thought[i2].ToString();
                    }
                    if (int.TryParse(takeoutSkip, out skipVar))
                        skipTalk.gameObject.SetActive(true);
                    else
                        skipTalk.gameObject.SetActive(false);
                    continue;
                // Tag-like text between "<" and "+" appears in one step rather than one character
                // per frame.
                case "<":
                    string takeout = string.Empty;
                    for (int i2 = i; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "+")
                        {
                            i = i2;
                            break;
                        }
                        else
                            takeout += thought[i2].ToString();
                    }
                    tedsTalk.text += takeout;
                    continue;
                case "_":
                    string holo = string.Empty;
                    for (int i2 = i + 1; i2 < thought.Length; i2++)
                    {
                        if (thought[i2].ToString() == "_")
                        {
                            i = i2;
                            break;
                        }
                        else
                            holo += thought[i2].ToString();
                    }
                    int parseInt;
                    if (int.TryParse(holo, out parseInt))
                    {
                        tedsHologram.enabled = true;
                        tedsHologram.sprite = tedsArsenal[parseInt];
                    }
                    else
                        tedsHologram.enabled = false;
                    continue;
                default:
                    break;
            }

            yield return null;
            tedsTalk.text += thought[i];
        }

        // Once the whole line is shown, the skip partner is stopped so that the next tap only
        // advances.
        StopCoroutine(skipC);

        // Waits for the tap that advances, using the same touch-or-mouse test as Skip.
        while (Input.touchCount > 0 ? Input.GetTouch(Input.touchCount - 1).phase != TouchPhase.Began : !Input.GetKeyDown(KeyCode.Mouse0))
        {
            yield return null;
        }

        // One frame gap so that the new line's input checks don't see the same press.
        yield return null;

        if (textInt + 1 < startText.Length)
        {
            TT = ThoughtTranslator(startText[(textInt) + 1], (textInt) + 1);
            StartCoroutine(TT);
        }
        else
        {
            // Saving 1 makes Awake hide the panel on later launches.
            if(PlayerPrefs.GetInt("Tutorial", 0) == 0)
                PlayerPrefs.SetInt("Tutorial", 1);
            gameObject.SetActive(false);

            Debug.Log("ThoughtTranslator");
        }
    }

    /// <summary>
    /// Ends the tutorial early, with the same flag and hide step as finishing the last line.
    /// </summary>
    public void CloseTed()
    {
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
            PlayerPrefs.SetInt("Tutorial", 1);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Button handler, distinct from the Skip coroutine: restarts typing at line skipVar. After
    /// "§4§" it starts startText[4] and continues from there, so skipVar must be a valid index.
    /// </summary>
    public void Skip()
    {
        StopCoroutine(TT);
        StopCoroutine(skipC);

        TT = ThoughtTranslator(startText[skipVar], skipVar);
        StartCoroutine(TT);
    }
}
