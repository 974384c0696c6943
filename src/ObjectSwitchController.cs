/*
 * Shows either GameObjectA or GameObjectB and flips between them at each listed audio timestamp,
 * and also every AutoSwitchInterval seconds when AutoSwitch is on.
 */
using UnityEngine;

public class ObjectSwitchController : MonoBehaviour
{
	public AudioSource TimingSource;
	public GameObject GameObjectA;
	public GameObject GameObjectB;
	public string[] SwitchTimes;
	public bool AutoSwitch;
	public float AutoSwitchInterval = 0.5f;

	float countdown;
	/// <summary>
	/// false shows A, true shows B.
	/// </summary>
	bool  state;
	int   timeIdx;

	void Start()
    {
		countdown = AutoSwitchInterval;
    }

	void Update ()
	{
		float currentTime = TimingSource.time;

		if (timeIdx < SwitchTimes.Length) {
			// The timestamps must be in ascending order, and at most one is consumed per frame.
			float switchTime = Utils.ToS(SwitchTimes[timeIdx]);
			if (currentTime >= switchTime) {
				state = !state;
				timeIdx++;
			}
		}

		if (AutoSwitch) {
			countdown -= Time.deltaTime;
			if (countdown <= 0) {
				countdown = AutoSwitchInterval;
				state = !state;
			}
		}

		GameObjectA.SetActive(!state);
		GameObjectB.SetActive(state);
	}
}
