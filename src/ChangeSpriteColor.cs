using UnityEngine;

public class ChangeSpriteColor : MonoBehaviour
{
    public Gradient Color;
    public float Tajme;
    float InitTime;
    // Start is called before the first frame update
    void Start()
    {
        InitTime = Tajme;
    }

    // Update is called once per frame
    void Update()
    {
        Tajme -= Time.deltaTime;

        if(Tajme < 0)
        {
            Destroy(GetComponent<ChangeSpriteColor>());
        }

        // Gradient position runs from 1 down to 0 over the initial Tajme seconds, after which this
        // component removes itself.
        GetComponent<SpriteRenderer>().color = Color.Evaluate(Tajme / InitTime);
    }
}
