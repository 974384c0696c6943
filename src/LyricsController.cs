/*
 * Shows timed lyrics from a multiline script whose lines alternate between a timestamp and the
 * text to show once the audio reaches that time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LyricsController : MonoBehaviour
{
	public AudioSource TimingSource;
	public Text TextTarget;

	[Multiline]
	public string MellaTroAwesomeWellFormattedLyricsScript;

	int textIndex;
	string[] textLines;

	void Awake()
	{
		textLines = MellaTroAwesomeWellFormattedLyricsScript.Split('\n');
		Debug.Log("Lyrics lines: " + textLines.Length);
	}

	void Start()
	{
		TextTarget.text = String.Empty;
	}

	void Update()
	{
		if (textIndex < textLines.Length) {
			float currentTime = TimingSource.time;
			
			float time;
			// A line that is not a timestamp is skipped one line at a time, one line per frame.
			if (!Utils.TryToS(textLines[textIndex], out time)) {
				textIndex++;
				return;
			}

			if (currentTime >= time && textIndex + 1 < textLines.Length) {
				// Literal \r sequences in the text become line breaks; the index then jumps past
				// both the timestamp and its lyric line.
				string lyrics = textLines[textIndex + 1].Replace("\\r", "\n");
				TextTarget.text = lyrics;
				textIndex += 2;
			}
		}
	}
}
