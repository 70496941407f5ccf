/*
 * Plays one randomly chosen clip, then destroys the object once the particle system's start
 * lifetime has passed.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour {

    public AudioClip[] clips;
	
	// Use this for initialization
	void Start () {
        // The int overload of Random.Range never returns its maximum, so the index stays below
        // clips.Length. An empty array leaves no valid index.
        int randomClipNum = Random.Range(0, clips.Length);

        AudioSource audioSource = transform.GetComponent<AudioSource>();
        audioSource.PlayOneShot(clips[randomClipNum]);

        ParticleSystem ps = GetComponent<ParticleSystem>();
		Destroy(gameObject, ps.startLifetime);
	}
}
