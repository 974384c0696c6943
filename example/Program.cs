// The engine's part: builds the demo's scene in code, with blank placeholders for the art, and
// plays it frame by frame in real time until the demo quits. Escape in the terminal quits early.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

class Program
{
	/// <summary>
	/// Each frame advances the engine clock and the music by 0.02 s and then sleeps 20 ms, so the
	/// demo runs at roughly real time, a little slower by however long a frame itself takes.
	/// </summary>
	const float Step = 0.02f;

	/// <summary>
	/// Timestamps take the minutes:seconds.milliseconds form that the tests feed to Utils.ToS, so
	/// "0:10.000" means 10 s.
	/// </summary>
	static SceneController Scene(string name, string start, Vector3 cameraStart, Vector3 cameraEnd)
	{
		SceneController scene = new GameObject(name).AddComponent<SceneController>();
		scene.SceneStartTimeAudition = start;
		scene.CameraStart = cameraStart;
		scene.CameraEnd = cameraEnd;
		return scene;
	}

	static void Main()
	{
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		GameObject blackOut = new GameObject("Black-out");
		blackOut.AddComponent<Renderer>();
		Text text = new GameObject("Lyrics").AddComponent<Text>();

		DemoController demo = new GameObject("Demo").AddComponent<DemoController>();
		AudioSource music = demo.gameObject.AddComponent<AudioSource>();
		demo.MusicClips = new[] { new AudioClip(30), new AudioClip(35), new AudioClip(40) };
		demo.BlackOut = blackOut;
		demo.MainCam = camera;
		demo.Scenes = new[] {
			Scene("Street", "0:00.000", new Vector3(0, 2, -10), new Vector3(10, 2, -10)),
			Scene("Cinema", "0:10.000", new Vector3(0, 1, -5), new Vector3(0, 1, -2)),
			Scene("Party", "0:20.000", new Vector3(0, 5, -20), new Vector3(303, 5, -20))
		};
		GameObject street = demo.Scenes[0].gameObject;
		GameObject cinema = demo.Scenes[1].gameObject;
		GameObject party = demo.Scenes[2].gameObject;

		// The controllers below take these props by index (0 dancer, 1 and 2 lights, 3 screen, 4
		// sign, 5 crowd, 6 balloon), so reordering the names hands them the wrong objects.
		GameObject[] props = new[] { "Dancer", "Light A", "Light B", "Screen", "Sign", "Crowd", "Balloon" }.Select(name => new GameObject(name)).ToArray();

		// The stub's frame loop gives an inactive object's components no Start or Update, so each
		// controller placed on a scene object runs only while that scene is active.
		LyricsController lyrics = street.AddComponent<LyricsController>();
		lyrics.TimingSource = music;
		lyrics.TextTarget = text;
		// The doubled backslash leaves a literal backslash-r pair in the script, which the lyrics
		// test shows becoming a line break in the text.
		lyrics.MellaTroAwesomeWellFormattedLyricsScript = "0:01.000\nHello\n0:04.000\nthis is a demo\\rin three scenes\n0:08.000\n";
		AnimationStarter starter = street.AddComponent<AnimationStarter>();
		starter.TimingSource = music;
		starter.Target = props[0].AddComponent<Animator>();
		// When is plain seconds of music time, not a timestamp string.
		starter.When = 2;
		starter.Speed = 1;
		ObjectSwitchController lights = street.AddComponent<ObjectSwitchController>();
		lights.TimingSource = music;
		lights.GameObjectA = props[1];
		lights.GameObjectB = props[2];
		lights.SwitchTimes = new[] { "0:03.000", "0:06.000" };
		street.AddComponent<CarController>();

		MovieTexture movie = new MovieTexture();
		props[3].AddComponent<Renderer>().material.mainTexture = movie;
		// Screen and sign start hidden so the player and activator have something to switch on at
		// 12 s and 15 s.
		props[3].SetActive(false);
		props[4].SetActive(false);
		MoviePlayController player = cinema.AddComponent<MoviePlayController>();
		player.TimingSource = music;
		player.TargetObject = props[3];
		player.ActivateTime = "0:12.000";
		ObjectActivateController activator = cinema.AddComponent<ObjectActivateController>();
		activator.TimingSource = music;
		activator.GameObjectA = props[4];
		activator.GameObjectDeactivate = props[5];
		activator.SwitchTime = "0:15.000";

		ObjectSetVisibleController visible = party.AddComponent<ObjectSetVisibleController>();
		visible.TimingSource = music;
		visible.GameObjectA = props[6];
		visible.SwitchTime = "0:22.000";
		RandomRotator rotator = party.AddComponent<RandomRotator>();
		rotator.SpeedY = 1;
		rotator.IntensityY = 30;

		// -1 matches no whole second, so the first frame always prints; after that one line is
		// printed per whole second of music time.
		int second = -1;
		KeyCode key = KeyCode.None;
		// key holds what was read after the previous frame's sleep, so Escape reaches the engine
		// one frame late.
		while (Engine.Frame(Step, key)) {
			if ((int)music.time != second) {
				second = (int)music.time;
				SceneController shown = Array.Find(demo.Scenes, scene => scene.gameObject.activeSelf);
				float alpha = blackOut.activeSelf ? blackOut.GetComponent<Renderer>().material.color.a : 0;
				string active = string.Join(", ", props.Where(prop => prop.activeSelf).Select(prop => prop.name));
				Console.WriteLine(music.time.ToString("F1") + " s  " + shown.gameObject.name + "  camera " + camera.transform.position + "  black-out " + alpha.ToString("F2") + "  lyrics \"" + text.text?.Replace("\n", " / ") + "\"  active: " + active);
			}
			Thread.Sleep((int)(Step * 1000));
			// KeyAvailable is checked only when input isn't redirected, since .NET throws on it
			// otherwise; ReadKey(true) consumes the key without echo, and any key but Escape is
			// dropped.
			key = !Console.IsInputRedirected && Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape ? KeyCode.Escape : KeyCode.None;
		}
	}
}
