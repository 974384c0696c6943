/*
 * At SwitchTime on the audio clock, activates GameObjectA and deactivates GameObjectDeactivate,
 * each only if it is set, and does this only once.
 */
using UnityEngine;

public class ObjectActivateController : MonoBehaviour
{
	public AudioSource TimingSource;
	public GameObject  GameObjectA;
	public GameObject GameObjectDeactivate;
	public string      SwitchTime;

	bool  done;

	void Update ()
	{
		if (done) { return; }
		float currentTime = TimingSource.time;
		float switchTime  = Utils.ToS(SwitchTime);
		if (currentTime >= switchTime) {
			if (GameObjectA != null) {
				GameObjectA.SetActive(true);
			}
			done = true;

			if (GameObjectDeactivate != null) {
				GameObjectDeactivate.SetActive(false);
			}
		}
	}
}
