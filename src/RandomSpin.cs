/*
 * Every frame sets the start rotation to a random whole number from −180 to 179, so particles
 * emitted in different frames start differently.
 */
using UnityEngine;

public class RandomSpin : MonoBehaviour {
    public float RandomSpina;
	void Update () {

        ParticleSystem.MainModule particle =  GetComponent<ParticleSystem>().main;
        RandomSpina = Random.Range(-180, 180);
        particle.startRotation = RandomSpina;
    }
}
