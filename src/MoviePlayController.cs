/*
 * When the audio time reaches ActivateTime, activates the target, plays the MovieTexture on its
 * renderer's main texture and then stops checking.
 */
using UnityEngine;

public class MoviePlayController : MonoBehaviour
{
	public AudioSource TimingSource;
	public GameObject  TargetObject;
	public string      ActivateTime;

	bool done;

	void Update()
	{
		if (done) { return; }
		float currentTime  = TimingSource.time;
		float activateTime = Utils.ToS(ActivateTime);
		if (currentTime >= activateTime) {
			TargetObject.SetActive(true);
			var movie = (MovieTexture)TargetObject.GetComponent<Renderer>().material.mainTexture;
			movie.Play();
			done = true;

			Debug.Log("Starting video!");
		}
	}
}
