using UnityEngine;

public class PlaySound : MonoBehaviour
{
	public AudioClip[] clips;

	public void PlayRandom()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clips[Random.Range(0, clips.Length)];
		source.Play();
	}
}
