using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Every test builds its own scene on the engine stand-in and runs it frame by frame.
public class ScriptTests
{
	/// <summary>
	/// 1/64 is exact in binary floating point, so summed frame times carry no rounding drift and 64
	/// frames make exactly one second.
	/// </summary>
	const float Step = 1 / 64f;

	public ScriptTests()
	{
		// Engine.objects and Time are static, so without this reset objects from earlier tests
		// would keep updating and the clock would not start at 0.
		Engine.Reset();
	}

	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static AudioSource Music()
	{
		AudioSource music = Add<AudioSource>("Music");
		music.clip = new AudioClip(60);
		// With a delay of 0 the first frame only flips isPlaying, and time grows from the second
		// frame on: after n frames music.time is (n - 1)/64.
		music.PlayDelayed(0);
		return music;
	}

	static void Until(AudioSource music, float seconds)
	{
		// The assert fails the test instead of looping forever if the demo quits or the music
		// never reaches the time within 100 s of engine time.
		while (music.time < seconds) {
			Assert.True(Engine.Frame(Step) && Time.time < 100);
		}
	}

	static SceneController Scene(string start, Vector3 cameraStart, Vector3 cameraEnd)
	{
		SceneController scene = Add<SceneController>("Scene " + start);
		scene.SceneStartTimeAudition = start;
		scene.CameraStart = cameraStart;
		scene.CameraEnd = cameraEnd;
		// Scenes start inactive here, unlike in the example, so the check after the first frame
		// tests that the demo itself turns the first scene on.
		scene.gameObject.SetActive(false);
		return scene;
	}

	static DemoController Demo()
	{
		SceneController[] scenes = {
			Scene("0:00.000", new Vector3(0, 0, 0), new Vector3(10, 0, 0)),
			Scene("0:05.000", new Vector3(0, 10, 0), new Vector3(303, 10, 0))
		};
		DemoController demo = Add<DemoController>("Demo");
		demo.Scenes = scenes;
		demo.gameObject.AddComponent<AudioSource>();
		demo.MusicClips = new[] { new AudioClip(8), new AudioClip(8), new AudioClip(8) };
		demo.BlackOut = new GameObject("Black-out");
		demo.BlackOut.AddComponent<Renderer>();
		demo.MainCam = Add<Camera>("Camera");
		return demo;
	}

	static float Alpha(DemoController demo)
	{
		return demo.BlackOut.GetComponent<Renderer>().material.color.a;
	}

	[Fact]
	public void TimestampsReadAsSeconds()
	{
		float seconds;
		// "1:02.500" is 1 minute plus 2.5 s, so 62.5; forms without the minutes or without the
		// milliseconds are rejected.
		Assert.Equal(62.5f, Utils.ToS("1:02.500"), 0.0001f);
		Assert.True(Utils.TryToS("1:02.500", out seconds));
		Assert.Equal(62.5f, seconds, 0.0001f);
		Assert.False(Utils.TryToS("62.500", out seconds));
		Assert.False(Utils.TryToS("1:02", out seconds));
	}

	[Fact]
	public void DemoShowsItsScenesInTurnAndQuitsAfterTheSong()
	{
		DemoController demo = Demo();
		AudioSource music = demo.GetComponent<AudioSource>();
		GameObject first = demo.Scenes[0].gameObject;
		GameObject second = demo.Scenes[1].gameObject;

		Engine.Frame(Step);
		Assert.True(first.activeSelf);
		Assert.False(second.activeSelf);
		Assert.Equal(1, Alpha(demo));
		Until(music, 0.25f);
		Assert.InRange(Alpha(demo), 0.1f, 0.9f);
		Until(music, 2.5f);
		Assert.False(demo.BlackOut.activeSelf);
		// 5 is halfway from x 0 to x 10 at 2.5 s, the midpoint of a scene that runs from 0 to 5 s.
		Assert.Equal(5, demo.MainCam.transform.position.x, 0.01f);
		Until(music, 4.75f);
		Assert.True(demo.BlackOut.activeSelf);
		Assert.InRange(Alpha(demo), 0.1f, 0.9f);
		Until(music, 5.25f);
		Assert.False(first.activeSelf);
		Assert.True(second.activeSelf);
		Until(music, 6.5f);
		Assert.Equal(1.5f, demo.MainCam.transform.position.x, 0.01f);

		// The 30 s cap only keeps the loop finite; the test expects the demo to quit by itself
		// between 10 and 10.1 s of engine time.
		while (Engine.Frame(Step) && Time.time < 30) { }
		Assert.False(music.isPlaying);
		Assert.InRange(Time.time, 10, 10.1f);
	}

	[Fact]
	public void DemoQuitsOnEscape()
	{
		Demo();
		Assert.True(Engine.Frame(Step));
		// Escape is the pressed key for just this frame, and the test expects Frame to report the
		// quit in that same frame.
		Assert.False(Engine.Frame(Step, KeyCode.Escape));
	}

	[Fact]
	public void LyricsAppearAtTheirTimestamps()
	{
		AudioSource music = Music();
		LyricsController lyrics = Add<LyricsController>("Lyrics");
		lyrics.TimingSource = music;
		lyrics.TextTarget = Add<Text>("Text");
		// The line without a timestamp sits between two timed entries, and the asserts below
		// expect it never to be shown.
		lyrics.MellaTroAwesomeWellFormattedLyricsScript = "0:01.000\nOne\\rtwo\nno timestamp\n0:02.000\nThree";

		Until(music, 0.5f);
		Assert.Equal("", lyrics.TextTarget.text);
		Until(music, 1.5f);
		Assert.Equal("One\ntwo", lyrics.TextTarget.text);
		Until(music, 2.5f);
		Assert.Equal("Three", lyrics.TextTarget.text);
	}

	[Fact]
	public void AnimationStartsAtItsTime()
	{
		AnimationStarter starter = Add<AnimationStarter>("Starter");
		starter.TimingSource = Music();
		starter.Target = Add<Animator>("Dancer");
		starter.When = 1;
		starter.Speed = 2;

		Until(starter.TimingSource, 0.5f);
		Assert.Equal(0, starter.Target.speed);
		Until(starter.TimingSource, 1.5f);
		Assert.Equal(2, starter.Target.speed);
	}

	[Fact]
	public void MovieShowsAndPlaysAtItsTime()
	{
		MoviePlayController player = Add<MoviePlayController>("Player");
		player.TimingSource = Music();
		player.TargetObject = new GameObject("Screen");
		MovieTexture movie = new MovieTexture();
		player.TargetObject.AddComponent<Renderer>().material.mainTexture = movie;
		player.TargetObject.SetActive(false);
		player.ActivateTime = "0:01.000";

		Until(player.TimingSource, 0.5f);
		Assert.False(player.TargetObject.activeSelf || movie.isPlaying);
		Until(player.TimingSource, 1.5f);
		Assert.True(player.TargetObject.activeSelf && movie.isPlaying);
	}

	static ObjectActivateController Activator(AudioSource music, GameObject activate)
	{
		ObjectActivateController activator = Add<ObjectActivateController>("Activator");
		activator.TimingSource = music;
		activator.GameObjectA = activate;
		activator.GameObjectDeactivate = new GameObject("Shown");
		activator.SwitchTime = "0:01.000";
		return activator;
	}

	[Fact]
	public void ObjectsActivateAndDeactivateAtTheirTime()
	{
		AudioSource music = Music();
		GameObject hidden = new GameObject("Hidden");
		hidden.SetActive(false);
		ObjectActivateController both = Activator(music, hidden);
		// A null GameObjectA is expected to be tolerated, with the other object still deactivated.
		ObjectActivateController unset = Activator(music, null);

		Until(music, 0.5f);
		Assert.False(hidden.activeSelf);
		Assert.True(both.GameObjectDeactivate.activeSelf && unset.GameObjectDeactivate.activeSelf);
		Until(music, 1.5f);
		Assert.True(hidden.activeSelf);
		Assert.False(both.GameObjectDeactivate.activeSelf || unset.GameObjectDeactivate.activeSelf);
	}

	[Fact]
	public void ObjectIsParkedUntilItsTime()
	{
		ObjectSetVisibleController visible = Add<ObjectSetVisibleController>("Visible");
		visible.TimingSource = Music();
		visible.GameObjectA = new GameObject("Balloon");
		visible.GameObjectA.transform.position = new Vector3(1, 2, 3);
		visible.SwitchTime = "0:01.000";

		Until(visible.TimingSource, 0.5f);
		// Until its time the balloon is expected at (-10000, -10000, 0), and afterwards back at
		// its own position.
		Assert.Equal(new Vector3(-10000, -10000, 0), visible.GameObjectA.transform.position);
		Until(visible.TimingSource, 1.5f);
		Assert.Equal(new Vector3(1, 2, 3), visible.GameObjectA.transform.position);
	}

	static ObjectSwitchController Switch(AudioSource music, bool auto, params string[] times)
	{
		ObjectSwitchController switcher = Add<ObjectSwitchController>("Switch");
		switcher.TimingSource = music;
		switcher.GameObjectA = new GameObject("A");
		switcher.GameObjectB = new GameObject("B");
		switcher.SwitchTimes = times;
		switcher.AutoSwitch = auto;
		return switcher;
	}

	[Fact]
	public void ObjectsSwitchAtTheirTimesAndByThemselves()
	{
		AudioSource music = Music();
		ObjectSwitchController timed = Switch(music, false, "0:01.000", "0:02.000");
		ObjectSwitchController auto = Switch(music, true);

		foreach (float second in new[] { 0.25f, 0.75f, 1.25f, 1.75f, 2.25f }) {
			Until(music, second);
			Assert.Equal(second < 1 || second > 2, timed.GameObjectA.activeSelf);
			// With no times, auto switching keeps A on for the first half of each second: at 1.25
			// s, 1.25 % 1 = 0.25 gives A, and at 1.75 s it gives B.
			Assert.Equal(second % 1 < 0.5f, auto.GameObjectA.activeSelf);
			Assert.NotEqual(timed.GameObjectA.activeSelf, timed.GameObjectB.activeSelf);
			Assert.NotEqual(auto.GameObjectA.activeSelf, auto.GameObjectB.activeSelf);
		}
	}

	[Fact]
	public void CarDrivesAroundWhereItIsPlaced()
	{
		CarController car = Add<CarController>("Car");
		car.transform.position = new Vector3(50, 50, 3);
		Vector3 last = car.transform.position;

		for (int frame = 0; frame < 200; frame++) {
			Engine.Frame(Step);
			Vector3 position = car.transform.position;
			// The car must stay within 1 of its start in x and y, keep z at 3, and still have
			// moved at every 50th frame.
			Assert.InRange(position.x, 49, 51);
			Assert.InRange(position.y, 49, 51);
			Assert.Equal(3, position.z);
			if (frame % 50 == 49) {
				Assert.NotEqual(last, position);
				last = position;
			}
		}
	}

	[Fact]
	public void RotatorSwingsEachAxisByItsIntensity()
	{
		RandomRotator rotator = Add<RandomRotator>("Rotator");
		rotator.SpeedX = 2;
		rotator.IntensityX = 30;
		rotator.IntensityY = 45;
		rotator.SpeedZ = 1;
		rotator.IntensityZ = 10;

		// After one 0.5 s frame, x expects sin(2 * 0.5) * 30 (about 25.2) and z expects sin(1 *
		// 0.5) * 10 (about 4.79), while y stays 0 because SpeedY is left at 0 even though
		// IntensityY is 45.
		Engine.Frame(0.5f);
		Vector3 angles = rotator.transform.rotation.eulerAngles;
		Assert.Equal(Math.Sin(1) * 30, angles.x, 0.001);
		Assert.Equal(0, angles.y);
		Assert.Equal(Math.Sin(0.5) * 10, angles.z, 0.001);
	}
}
