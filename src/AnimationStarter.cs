/*
 * Holds the Animator frozen at speed zero until the audio source's playback time reaches When,
 * then gives it Speed once.
 */
using UnityEngine;

public class AnimationStarter : MonoBehaviour
{
	public AudioSource TimingSource;
	public Animator    Target;
	public float       When;
	public float       Speed;

	bool done;

	void Start()
	{
		Target.speed = 0;
	}

	void Update()
	{
		if (done) { return; }
		float currentTime = TimingSource.time;
		if (currentTime >= When) {
			Target.speed = Speed;
			done = true;
		}
	}
}
