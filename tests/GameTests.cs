/*
 * Xunit tests that load a scene through Program.Start and drive it with Engine.Frame, checking
 * component fields, transforms and console output. Engine.Start clears objects, coroutines,
 * contacts, input axes and time, so each test begins from a fresh scene even though engine state
 * is static. The constructor sends Console output into a StringWriter and Dispose restores it, so
 * Debug.Log lines can be asserted exactly. Run advances frames with the input left as it is, while
 * Pump sets alternating pump axes before each frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads a scene of the start and drives it frame by frame, as the start does.
/// </summary>
public class GameTests : IDisposable
{
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Collects everything written to Console during one test, including Debug.Log and print
	/// output.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests() => Console.SetOut(log);

	public void Dispose() => Console.SetOut(console);

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	static void Pump(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			// The pattern alternates by frame parity: even frames give right 1 and left -0.5, odd
			// frames give right -0.5 and left 1. Engine.frame is read before Frame increments it.
			Input.axes["RightPlayerPump"] = Engine.frame % 2 == 0 ? 1 : -0.5f;
			Input.axes["LeftPlayerPump"] = Engine.frame % 2 == 0 ? -0.5f : 1;
			Engine.Frame();
		}
	}

	/// <summary>
	/// Single throws when no object or more than one object has the name, so it also catches
	/// duplicate clones. Unlike GameObject.Find, it includes inactive objects.
	/// </summary>
	static GameObject Named(string name) => Engine.objects.Single(o => o.name == name);

	static T Get<T>(string name) where T : Component => Named(name).GetComponent<T>();

	[Fact]
	public void MenuMusicPlaysIntroThenLoopAndIsKeptAcrossScenes()
	{
		Program.Start("Menu");
		// 300 frames at 0.02 seconds each are 6 seconds of game time, enough for the loop source
		// to start at 5.9255.
		Run(300);
		GameObject audioPlayer = Named("AudioPlayer");
		Assert.Equal(0, Get<AudioSource>("IntroSource").startTime);
		Assert.Equal(5.9255f, Get<AudioSource>("LoopSource").startTime);
		GameObject.Find("GuiManager").SendMessage("LoadLevel", "Game");
		Run(10);
		GameObject.Find("GameManager").SendMessage("GameOver");
		Run(10);
		Assert.Equal(0, Application.loadedLevel);
		// Same instance after two scene loads, so the AudioPlayer was kept rather than rebuilt.
		Assert.Same(audioPlayer, Named("AudioPlayer"));
	}

	[Fact]
	public void RestartGameReloadsTheSceneWithTimeRunning()
	{
		Program.Start("Game");
		Pump(10);
		// Time is frozen first, so the assertions show that the restart itself brings timeScale
		// back to 1.
		Time.timeScale = 0;
		GameObject.Find("GuiManager").SendMessage("RestartGame");
		Run(1);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Get<ProgressBarScript>("ProgressBar").distanceTraveled);
	}

	[Fact]
	public void AlternatePumpingGainsSpeed()
	{
		Program.Start("Game");
		Pump(100);
		Assert.Equal(30, Get<CartSpeed>("HandTrolley").speed, 1e-3f);
	}

	[Fact]
	public void PumpingOneWayStopsAtTheVectorCapAndSpeedStaysInRange()
	{
		Program.Start("Game");
		CartSpeed cart = Get<CartSpeed>("HandTrolley");
		Input.axes["RightPlayerPump"] = 1;
		Input.axes["LeftPlayerPump"] = -1;
		Run(1);
		// Holding the pumps one way gains 0.6 on the first frame with pumpVector at 2. Speed falls
		// to 0 on the next frame.
		Assert.Equal(0.6f, cart.speed, 1e-5f);
		Assert.Equal(2, cart.pumpVector);
		Run(1);
		Assert.Equal(0, cart.speed);
		cart.keyboardControls = true;
		Input.axes["RightPlayerPumpKey"] = 0.25f;
		Input.axes["LeftPlayerPumpKey"] = 0.5f;
		Run(1);
		Assert.Equal(-0.5f, cart.pumpSpeed);
		Program.Start("Game");
		cart = Get<CartSpeed>("HandTrolley");
		cart.maxSpeed = 1;
		// A second Start rebuilds the scene, so this maxSpeed applies to a fresh cart.
		Pump(20);
		Assert.Equal(1, cart.speed);
	}

	[Fact]
	public void CartSpeedDrivesScrollProgressZoomAndTheTrain()
	{
		Program.Start("Game");
		while (Get<CartSpeed>("HandTrolley").speed <= 80)
			Pump(1);
		Assert.Equal(115, Get<ProgressBarScript>("ProgressBar").trainSpeed);
		// Pumps up to a total of 400 frames. If the loop above already passed 400, the count is
		// not positive and no frame runs.
		Pump(400 - Engine.frame);
		float best = Get<CartSpeed>("HandTrolley").speed;
		Input.axes.Clear();
		Run(20);
		float speed = Get<CartSpeed>("HandTrolley").speed;
		ProgressBarScript bar = Get<ProgressBarScript>("ProgressBar");
		Assert.Equal(speed / 10, Get<ParalaxingScript>("Paralax").minecartSpeed);
		Assert.Equal((bar.distanceTraveled - 400000) / 1000 + 200, bar.cartProgress, 1e-3f);
		Assert.Equal(bar.cartProgress / 100, Named("CartMarker").transform.position.x);
		// For example, a speed of 100 gives a scale of 1 - 0.4 * 0.75 = 0.7 and a minecartSpeed of
		// 10.
		Assert.Equal(1 - speed / 250 * 0.75f, Named("HandTrolley").transform.localScale.x, 1e-5f);
		Assert.Equal(Named("HandTrolley").transform.localScale, Named("Train").transform.localScale);
		Assert.Equal(-bar.distanceTraveled / 1000, Named("Train").transform.position.x, 1e-3f);
		Assert.Equal(best, bar.trainSpeed);
	}

	[Fact]
	public void TheTrainAppearsAtMinus150AndCatchingTheTrolleyLoses()
	{
		Program.Start("Game");
		ProgressBarScript bar = Get<ProgressBarScript>("ProgressBar");
		while (bar.cartProgress < -150)
		{
			Assert.False(Named("Train").activeSelf);
			Pump(1);
		}
		Assert.True(Named("Train").activeSelf && Named("TrainMarker").activeSelf);
		Input.axes.Clear();
		// Waits, for at most 1500 frames, until the first log line appears.
		for (int i = 0; i < 1500 && log.ToString() == ""; i++)
			Run(1);
		Run(12);
		Assert.False(Named("Failure").activeSelf);
		// The failure screen stays hidden for 12 frames after the log line and shows on the 13th.
		Run(1);
		Assert.True(Named("Failure").activeSelf && Named("TitleButton").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Game Over" + Environment.NewLine, log.ToString());
	}

	[Fact]
	public void ReachingTheGoalWinsAndTheTrainCanNoLongerEndTheGame()
	{
		Program.Start("Game");
		Pump(2200);
		GameObject trolley = Named("HandTrolley");
		Assert.True(Named("Win").activeSelf && Named("TitleButton").activeSelf);
		Assert.True(trolley.GetComponent<TrolleyScript>().won);
		Assert.Equal(0, trolley.GetComponent<CartSpeed>().decelerationRate);
		Assert.Equal(-0.1f, trolley.GetComponent<Rigidbody2D>().gravityScale);
		ProgressBarScript bar = Get<ProgressBarScript>("ProgressBar");
		// Puts the train ahead of the cart. After a win this must neither end the game nor move
		// the train.
		bar.trainDistanceTraveled = bar.distanceTraveled + bar.trainSpeed;
		float angle = trolley.transform.eulerAngles.z;
		Run(20);
		// The trolley turns 100 degrees over 20 frames after the win.
		Assert.Equal(angle + 100, trolley.transform.eulerAngles.z);
		Assert.Equal(0, Named("Train").transform.position.x);
		Assert.False(Named("Failure").activeSelf);
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void ParallaxLayersScrollWithTheCartWrapAndKeepTheirSpacing()
	{
		Program.Start("Game");
		ParalaxingScript paralax = Get<ParalaxingScript>("Paralax");
		Transform first = Named("Hills1").transform, second = Named("Hills2").transform, signpost = Named("Signpost").transform;
		int wraps = 0;
		for (int i = 0; i < 400; i++)
		{
			float x = first.position.x, signpostX = signpost.position.x;
			Pump(1);
			// A rise in x means the sprite wrapped to the other side. Any other frame must move it
			// left by exactly minecartSpeed * deltaTime.
			if (first.position.x > x)
				wraps++;
			else
				Assert.Equal(x - paralax.minecartSpeed * Time.deltaTime, first.position.x, 1e-4f);
			// The spacing of 7 comes from Layer placing the second Hills sprite at 6 + 400 / 400.
			Assert.Equal(7, Mathf.Abs(second.position.x - first.position.x), 1e-4f);
			if (signpost.gameObject)
				Assert.Equal(signpostX - Time.deltaTime, signpost.position.x, 1e-4f);
			else
				Assert.True(signpostX <= -4.5f);
		}
		Assert.True(wraps > 0);
		Assert.False(signpost.gameObject);
	}

	[Fact]
	public void AWrappedSpriteCarriesItsOvershootToTheOtherSide()
	{
		Program.Start("Game");
		ParalaxingImage hills = Get<ParalaxingScript>("Paralax").paralaxingImages[0];
		Transform sprite = hills.sprites[0].transform;
		sprite.position = new Vector3(-6.5f, 1, 0);
		hills.ResetToStart(sprite.gameObject);
		// Both wraps shift the sprite by 12: -6.5 + 12 = 5.5 moving left, and 6.25 - 12 = -5.75
		// moving right.
		Assert.Equal(5.5f, sprite.position.x);
		hills.movesLeft = false;
		sprite.position = new Vector3(6.25f, 1, 0);
		hills.ResetToStart(sprite.gameObject);
		Assert.Equal(-5.75f, sprite.position.x);
	}

	[Fact]
	public void ObstaclesAndCloudsComeInAtTheRightEdgeMoveLeftAndGoPastTheLeft()
	{
		Program.Start("Game");
		ParalaxingScript paralax = Get<ParalaxingScript>("Paralax");
		var spawned = new Dictionary<GameObject, float>();
		for (int i = 0; i < 700; i++)
		{
			Pump(1);
			float step = paralax.minecartSpeed * Time.deltaTime;
			foreach (GameObject o in Engine.objects.Where(o => o.name == "Cloud" || o.name == "Rock(Clone)"))
			{
				bool cloud = o.name == "Cloud";
				// A newly seen object is checked against its spawn x: 5 for a cloud and 4.25 for a
				// rock.
				float x = spawned.TryGetValue(o, out float last) ? last : cloud ? 5 : 4.25f;
				// Clouds move 0.33 of the cart's step, while rocks move the full step.
				Assert.Equal(x - (cloud ? .33f * step : step), o.transform.position.x, 1e-4f);
				Assert.True(o.transform.position.x > (cloud ? -5 - step : -4.25f));
				Assert.Equal(cloud ? 2.5f : -1.47f, o.transform.position.y);
				spawned[o] = o.transform.position.x;
			}
		}
		float distance = Get<ProgressBarScript>("ProgressBar").distanceTraveled;
		// The dictionary keeps destroyed objects as keys, so the count covers every spawn. For
		// example, a distance of 12000 gives 12 + 2 = 14.
		Assert.Equal((int)(distance / 1000) + (int)(distance / 5000), spawned.Count);
		// The implicit bool of a destroyed Object is false, so this requires at least one object
		// to have been removed.
		Assert.Contains(spawned.Keys, o => !o);
		Assert.All(spawned.Where(p => !p.Key), p => Assert.True(p.Value <= (p.Key.name == "Cloud" ? -5 : -3.75f)));
	}

	[Fact]
	public void PumpTestShowsBothPumpsTheirSumSpeedAndVector()
	{
		Program.Start("PumpTest");
		Input.axes["RightPlayerPump"] = 0.8f;
		Input.axes["LeftPlayerPump"] = -0.4f;
		Run(1);
		Assert.Equal(0.8f, Named("verticalbarRIGHT").transform.localScale.y);
		Assert.Equal(-0.4f, Named("verticalbarLEFT").transform.localScale.y);
		// For these inputs the SUM bar shows 0.6.
		Assert.Equal(0.6f, Named("verticalbarSUM").transform.localScale.y, 1e-5f);
		Pump(50);
		PumpSpeed pump = Get<PumpSpeed>("Text");
		Assert.True(pump.speed > 30);
		Assert.Equal("Current Speed: " + pump.speed, Get<UnityEngine.UI.Text>("Text").text);
		Assert.Equal(pump.pumpVector / pump.vectorCap, Named("vectorbar").transform.localScale.x);
	}

	[Fact]
	public void PumpTestStopsGainingAtTheVectorCapAndOtherBarsKeepTheirScale()
	{
		Program.Start("PumpTest");
		PumpSpeed pump = Get<PumpSpeed>("Text");
		Input.axes["RightPlayerPump"] = 1;
		Input.axes["LeftPlayerPump"] = -1;
		// Index 3 matches none of the three pumps, and the bar keeps its scale of 1.
		Get<DisplayPump>("verticalbarLEFT").displayPump = 3;
		Run(2);
		Assert.Equal(0.9f, pump.speed, 1e-5f);
		Run(28);
		float speed = pump.speed;
		Run(1);
		Assert.Equal(5, pump.pumpVector);
		// At the vector cap of 5, speed drops by the rateOfDeceleration of 0.1 that the PumpTest
		// builder sets.
		Assert.Equal(speed - 0.1f, pump.speed, 1e-5f);
		Assert.Equal(1, Named("verticalbarLEFT").transform.localScale.y);
	}

	[Fact]
	public void InputDebugLogsOnlyWhileSubmitIsHeld()
	{
		Program.Start("PumpTest");
		Run(2);
		Assert.Equal("", log.ToString());
		Input.axes["Submit"] = 1;
		Run(2);
		// One "Input Accepted" line is logged per frame while Submit is 1, and nothing is logged
		// before it is set.
		Assert.Equal("Input Accepted" + Environment.NewLine + "Input Accepted" + Environment.NewLine, log.ToString());
	}
}
