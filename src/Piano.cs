/*
 * Plays one randomly chosen piano sample and spawns a ping effect at height 2 over the piano, but
 * only when no sample is already playing.
 */
using UnityEngine;

public class Piano : InteractionObject
{
    public AudioClip[] pianoSamples;
    public GameObject ping;

	public override void Interaction (Player player)
	{
        if (!audio.isPlaying)
        {
            audio.PlayOneShot(pianoSamples[Random.Range(0, pianoSamples.Length)]);
            Instantiate(ping, new Vector3(transform.position.x, 2.0f, transform.position.z), Quaternion.Euler(new Vector3(-90, 0, 0)));
        }
	}
}
