/*
 * Plays the Video movie full screen with controls hidden and aspect fit on Background, then loads
 * the TranscendTo scene, replacing all loaded scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ShowVideo : MonoBehaviour
{
    public string Video;
    public string TranscendTo;
    public Color Background;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Vid");
    }
    public IEnumerator Vid()
    {
        yield return Handheld.PlayFullScreenMovie(Video, Background, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        SceneManager.LoadScene(TranscendTo, LoadSceneMode.Single);
    }
}
