/*
 * Turns "m:ss.mmm" timestamps into milliseconds or seconds. ToMs and ToS log parse errors and
 * treat the failed part as zero, while TryToS returns false on any malformed part.
 */
using System;
using UnityEngine;

public static class Utils
{
	public static float ToMs(string auditionTimestamp)
	{
		string[] minSec = auditionTimestamp.Split(':');
		string[] secMs = minSec[1].Split('.');
		int val;

		if (!int.TryParse(minSec[0], out val)) { Debug.LogError("Could not parse timestamp: " + auditionTimestamp); }
		// For "1:23.456": 1 * 60000 + 23 * 1000 + 456 gives 83456 ms, which ToS turns into 83.456
		// s.
		float ms = val * 60 * 1000;

		if (!int.TryParse(secMs[0], out val)) { Debug.LogError("Could not parse timestamp: " + auditionTimestamp); }
		ms += val * 1000;

		if (!int.TryParse(secMs[1], out val)) { Debug.LogError("Could not parse timestamp: " + auditionTimestamp); }
		ms += val;

		return ms;
	}

	public static float ToS(string auditionTimestamp)
	{
		float ms = Utils.ToMs(auditionTimestamp);
		return ms * 0.001f;
	}

	public static bool TryToS(string auditionTimestamp, out float seconds)
	{
		seconds = 0;
		string [] minSec = auditionTimestamp.Split(':');
		// Checking the part counts before indexing lets lyric text lines be rejected without
		// throwing.
		if (minSec.Length < 2) return false;
		string[] secMs = minSec[1].Split('.');
    	int val;
    
    	if(!int.TryParse(minSec[0], out val)) return false;
    	float ms = val * 60 * 1000;
    
    	if (!int.TryParse(secMs[0], out val)) return false;
    	ms += val * 1000;
    
    	if (secMs.Length < 2) return false;
    	if (!int.TryParse(secMs[1], out val)) return false;
    
    	ms += val;
    	seconds = ms * 0.001f;
    
    	return true;
	}
}
