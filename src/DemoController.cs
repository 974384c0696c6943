/*
 * Runs a sequence of scenes timed by the music's playback position. Each frame it picks the
 * current and next SceneController, fades a black overlay over the end of one scene and the start
 * of the next, and moves the main camera along the current scene's start-to-end path. Scene
 * changes happen only when the music time passes the next scene's start time. The app quits on
 * Escape, or once the music has stopped after at least ten seconds.
 */
using System;
using UnityEngine;


public class DemoController : MonoBehaviour
{
	public SceneController[] Scenes;
	public AudioClip[] MusicClips;

	public int DefaultMusicIdx;
	public ulong InitialDelayS = 1;
	public GameObject BlackOut;
	public Camera MainCam;
	public float DebugStartTimeS;

	AudioSource musicSource;
	/// <summary>
	/// Only ever increases, by one scene at most per frame.
	/// </summary>
	int currentSceneIdx;

	void Awake()
	{
		// In built players the debug seek is always cleared, so playback starts at the beginning.
		if (!Application.isEditor) {
			DebugStartTimeS = 0;
			UnityEngine.Cursor.visible = false;
		}

		int musicIdx = DefaultMusicIdx;

		// args[0] is the executable, so the first user argument picks the clip; only 0, 1 or 2 are
		// accepted, and anything else keeps DefaultMusicIdx.
		string[] args = Environment.GetCommandLineArgs();
		if (args.Length > 1) {
			int val;
			if (int.TryParse(args[1], out val)) {
				if (val >= 0 && val < 3) {
					musicIdx = val;
					Debug.Log("You have discovered +" + val + " charisma.");
				}
			} else {
				Debug.Log("Your command line arguments suck.");
			}
		}

		musicSource = GetComponent<AudioSource>();
		musicSource.clip = MusicClips[musicIdx];

		BlackOut.SetActive(true);
		// Activating each scene lets its Awake run, which computes startTimeS before Update reads
		// it.
		for (int i = 0; i < Scenes.Length; i++) {
			Scenes[i].gameObject.SetActive(true);
		}
	}

	void Start()
	{	
		// The delay lets the first frames pass before the music clock starts moving.
		musicSource.PlayDelayed(InitialDelayS);
		if (DebugStartTimeS > 0.0f) {
			musicSource.time = DebugStartTimeS;
		}
		
		for (int i = 0; i < Scenes.Length; i++) {
			Scenes[i].gameObject.SetActive(false);
		}
	}
	
	void Update ()
	{
		float currentTime = musicSource.time;
		SceneController currentScene = Scenes[currentSceneIdx];
		SceneController nextScene;
		
		bool lastScene = false;
		// On the last scene, nextScene is set to the current scene and the fade-out branch is
		// skipped.
		if (currentSceneIdx < Scenes.Length - 1) {
			nextScene = Scenes[currentSceneIdx + 1];
		} else {
			nextScene = currentScene;
			lastScene = true;
		}

		// Fade-out window: with the next scene at 10 s and FadeOutTimeS 0.5, the overlay's alpha
		// runs from 0 at 9.5 s to 1 at 10 s, giving 0.5 at 9.75 s.
		if (!lastScene && currentTime > nextScene.startTimeS - currentScene.FadeOutTimeS) {
			if (currentTime < nextScene.startTimeS) {
				float alpha = currentTime - (nextScene.startTimeS - currentScene.FadeOutTimeS);
				alpha /= currentScene.FadeOutTimeS;
				float val = Mathf.SmoothStep(0.0f, 1.0f, alpha);
				BlackOut.GetComponent<Renderer>().material.color = new Color(0, 0, 0, val);
				BlackOut.SetActive(true);
			} else {
				// Once the next start time is reached, the overlay stays fully black for the frame
				// in which the scene is swapped.
				BlackOut.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 1.0f);
				currentScene.gameObject.SetActive(false);
				currentScene = nextScene;
				currentSceneIdx += 1;
				BlackOut.SetActive(true);
				MainCam.transform.position = currentScene.CameraStart;
			}
		} else if (currentTime < currentScene.startTimeS + currentScene.FadeInTimeS) {

			// Fade-in covers the first FadeInTimeS seconds of the current scene, taking alpha from
			// 1 down to 0.
			float alpha = currentTime - currentScene.startTimeS;
			alpha /= currentScene.FadeInTimeS;
			float val = Mathf.SmoothStep(1.0f, 0.0f, alpha);
			BlackOut.GetComponent<Renderer>().material.color = new Color(0, 0, 0, val);
			BlackOut.SetActive(true);

		} else { BlackOut.SetActive(false);}

		currentScene.gameObject.SetActive(true);

		// Right after a swap, currentScene equals nextScene, so the camera is held at CameraStart
		// for that frame.
		if (lastScene || currentScene != nextScene) {
			float lerpDurationS = currentTime - currentScene.startTimeS;
			// The camera path spans the time until the next scene starts, or a fixed 303 s for the
			// last scene; Vector3.Lerp clamps alpha, so the camera rests at CameraEnd after that.
			float lerpSpanS = lastScene ? 303 : (nextScene.startTimeS - currentScene.startTimeS);
			float lerpAlpha = lerpDurationS / lerpSpanS;
			Vector3 newCameraPosition = Vector3.Lerp(currentScene.CameraStart, currentScene.CameraEnd, lerpAlpha);
			MainCam.transform.position = newCameraPosition;
		} else {
			MainCam.transform.position = currentScene.CameraStart;
		}

		// The time check stops the app from quitting while the music is still waiting out its
		// initial delay.
		if (Input.GetKeyDown(KeyCode.Escape) || (!musicSource.isPlaying && Time.timeSinceLevelLoad > 10)) {
			Application.Quit();
		}
	}
}
