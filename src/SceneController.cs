/*
 * Holds one scene's camera path and fade durations; Awake turns the start timestamp into seconds
 * and deactivates the object.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
	public Vector3 CameraStart;
	public Vector3 CameraEnd;
	public string SceneStartTimeAudition = "0:00.000";
	public float FadeInTimeS = 0.5f;
	public float FadeOutTimeS = 0.5f;

	public float startTimeS { get; private set; }

	void Awake()
	{
		startTimeS = Utils.ToS(SceneStartTimeAudition);
		Debug.Log("Scene start time: " + startTimeS);
		gameObject.SetActive(false);
	}

	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
