/*
 * Makes the object wander around its starting position by moving in straight lines to random
 * targets, reaching each one in 1/Speed seconds.
 */
using System;
using UnityEngine;

public class CarController : MonoBehaviour
{
	Vector3 init = new Vector3(0, 0, 0);
	Vector3 start = new Vector3(0, 0, 0);
	Vector3 target = new Vector3(0, 0, 0);

	public float Speed = 1.0f;
	public float Intensity = 1.0f;

	float phase;

	void Start()
	{
		init = start = target = transform.position;
		// Starting at 1 makes the first Update choose a target right away instead of lerping
		// between two equal points.
		phase = 1;
	}

	void Update ()
	{
		phase += Time.deltaTime * Speed;
		transform.position = Vector3.Lerp(start, target, phase);
		if (phase >= 1.0f) {
			phase = 0;
			start = target;
			// The offset stays within ±Intensity of the initial x and y; z always keeps its
			// initial value.
			target = new Vector3(init.x + UnityEngine.Random.Range(-Intensity, Intensity), init.y + UnityEngine.Random.Range(-Intensity, Intensity), init.z);
		}
	}
}
