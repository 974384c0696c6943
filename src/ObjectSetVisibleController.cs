/*
 * Hides GameObjectA without deactivating it: Awake parks it far off at (-10000, -10000, 0), and it
 * goes back to its saved position once the audio reaches SwitchTime.
 */
using UnityEngine;

public class ObjectSetVisibleController : MonoBehaviour
{
	public AudioSource TimingSource;
	public GameObject  GameObjectA;
	public string      SwitchTime;

	bool  done;
	Vector3 originalPosition;

	void Awake() {
		originalPosition = GameObjectA.transform.position;
		GameObjectA.transform.position = new Vector3(-10000, -10000, 0);
	}

	void Update ()
	{
		if (done) { return; }
		float currentTime = TimingSource.time;
		float switchTime  = Utils.ToS(SwitchTime);
		if (currentTime >= switchTime) {
			GameObjectA.transform.position = originalPosition;
			done = true;
		}
	}
}
