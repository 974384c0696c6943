/*
 * Sets the rotation each frame from game time, not by adding to it: each axis swings as a sine
 * with its own frequency and its own amplitude in degrees.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour
{
	public float SpeedX;
	public float IntensityX;

	public float SpeedY;
	public float IntensityY;

	public float SpeedZ;
	public float IntensityZ;
	
	void Update ()
	{
		float time = Time.time;
		gameObject.transform.rotation = Quaternion.Euler(Mathf.Sin(time * SpeedX) * IntensityX,
		                                                 Mathf.Sin(time * SpeedY) * IntensityY,
		                                                 Mathf.Sin(time * SpeedZ) * IntensityZ);
	}
}
