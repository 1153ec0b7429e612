/*
 * The scene's music object: any script plays a one-shot sound through its AudioSource.
 */
using LANMETRA.Core;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Soundtrack : Singleton<Soundtrack> {

	public static void PlayOneShot (AudioClip clip)
	{
		Instance.audio.PlayOneShot (clip);
	}
}
