/*
 * Reads commands from standard input one line at a time and runs the engine frame by frame,
 * printing the scene state when asked and once more at end of input. Start registers the three
 * scene builders once and then loads the named scene. Each builder creates objects through Make,
 * and every new GameObject joins the engine's object list as it is constructed. Print walks that
 * list and shows each component's public instance fields by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The host's part: builds the scenes as the editor would hold them, feeds input a frame at a time
/// and prints the scene.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Invariant culture makes float.Parse read "0.5" and makes printed floats use a dot
		// whatever the system locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start(args.Length > 0 ? args[0] : "Menu");
		for (string line; (line = Console.ReadLine()) != null;)
		{
			// The default of one frame means an empty line still advances one frame. If a line
			// holds several numbers, the last one wins.
			int frames = 1;
			bool show = false;
			// Words are tested in order: "?" first, then a number, then "axis=value", and anything
			// else is a message. Axis values stay in Input.axes across lines until a scene Start
			// clears them.
			foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				// Splitting on '.' and ':' turns "GuiManager.LoadLevel:Game" into object
				// "GuiManager", method "LoadLevel" and argument "Game". A message word needs at
				// least one '.' and an active object of that name.
				string[] axis = word.Split('='), message = word.Split('.', ':');
				if (word == "?")
					show = true;
				else if (int.TryParse(word, out int count))
					frames = count;
				else if (axis.Length == 2)
					Input.axes[axis[0]] = float.Parse(axis[1]);
				else
					GameObject.Find(message[0]).SendMessage(message[1], message.Length > 2 ? message[2] : null);
			}
			// Frames run only after every word on the line is applied, so new axes and messages
			// are in place before the first frame.
			for (int i = 0; i < frames; i++)
				Engine.Frame();
			if (show)
				Print();
		}
		Print();
	}

	public static void Start(string scene)
	{
		// Guarded so repeated Start calls do not add the scenes twice. The list order sets the
		// build index: Menu 0, Game 1, PumpTest 2.
		if (Engine.scenes.Count == 0)
			Engine.scenes.AddRange(new (string, Action)[] { ("Menu", Menu), ("Game", Game), ("PumpTest", PumpTest) });
		Engine.Start(scene);
	}

	static void Print()
	{
		Console.WriteLine($"frame {Engine.frame} time {Time.time} timeScale {Time.timeScale} scene {Engine.scenes[Application.loadedLevel].name}");
		foreach (GameObject gameObject in Engine.objects)
		{
			Transform t = gameObject.transform;
			Console.WriteLine($"{gameObject.name}{(gameObject.activeInHierarchy ? "" : " (inactive)")} position {t.position} rotation {t.eulerAngles} scale {t.localScale}");
			foreach (Component component in gameObject.GetComponents<Component>())
			{
				if (component is Transform)
					continue;
				Console.Write($"  {component.GetType().Name}");
				// Field values print as an Object's name, a collection's count, or otherwise the
				// value itself.
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					Console.Write($" {field.Name}={field.GetValue(component) switch { UnityEngine.Object o => o.name, ICollection list => list.Count, var value => value }}");
				Console.WriteLine();
			}
		}
	}

	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, bool rect = false)
	{
		GameObject gameObject = new GameObject(name);
		// The RectTransform replaces the default transform, so it must be added before the
		// position and parent are set on t.
		Transform t = rect ? gameObject.AddComponent<RectTransform>() : gameObject.transform;
		t.position = new Vector3(x, y, 0);
		// Setting the parent does not move the object, because positions are kept in world space.
		t.parent = parent;
		return gameObject;
	}

	static GameObject Hidden(string name)
	{
		GameObject gameObject = Make(name);
		gameObject.SetActive(false);
		return gameObject;
	}

	/// <summary>
	/// Only the rect is filled in: the given width and a height of 100.
	/// </summary>
	static Sprite Blank(float width) => new Sprite { name = "blank", rect = new Rect { width = width, height = 100 } };

	static GameObject Art(string name, float width, float x, float y)
	{
		GameObject gameObject = Make(name, x, y);
		gameObject.AddComponent<SpriteRenderer>().sprite = Blank(width);
		return gameObject;
	}

	/// <summary>
	/// Made as a deserializer makes it: its constructors are private.
	/// </summary>
	static ParalaxingImage Layer(string name, float speed, float y, float width)
	{
		// GetUninitializedObject skips constructors and field initializers, so any field not
		// assigned below stays null or zero.
		ParalaxingImage layer = (ParalaxingImage)RuntimeHelpers.GetUninitializedObject(typeof(ParalaxingImage));
		layer.parent = Make(name);
		// The second sprite sits at 6 + width / 400, so a width of 400 gives x 7 and a width of
		// 200 gives x 6.5.
		layer.sprites = new List<GameObject> { Art(name + "1", width, 0, y), Art(name + "2", width, 6 + width / 400, y) };
		layer.movesLeft = true;
		layer.scrollSpeed = speed;
		return layer;
	}

	static void Menu()
	{
		GameObject audioPlayer = Make("AudioPlayer");
		audioPlayer.AddComponent<AudioPlayer>();
		Make("IntroSource", 0, 0, audioPlayer.transform).AddComponent<AudioSource>();
		Make("LoopSource", 0, 0, audioPlayer.transform).AddComponent<AudioSource>();
		// Called after both sources are parented, because removal follows the transform's
		// children. The AudioPlayer and its sources leave the scene's object list.
		Engine.Prefab(audioPlayer);
		Make("PersistentObjectDaemon").AddComponent<PersistentObjectDaemon>().audioPlayer = audioPlayer;
		Make("GuiManager").AddComponent<GuiManager>();
	}

	static void Game()
	{
		Make("GuiManager").AddComponent<GuiManager>();
		GameManagerScript manager = Make("GameManager").AddComponent<GameManagerScript>();
		GameObject trolley = Art("HandTrolley", 100, 0, -1);
		manager.cartSpeed = trolley.AddComponent<CartSpeed>();
		trolley.AddComponent<TrolleyScript>().mgr = manager;
		trolley.AddComponent<Rigidbody2D>();
		trolley.AddComponent<Collider2D>();
		GameObject train = Art("Train", 100, -5, -1);
		train.tag = "Train";
		manager.trainScript = train.AddComponent<TrainScript>();
		train.AddComponent<Collider2D>().isTrigger = true;
		train.SetActive(false);
		manager.paralax = Make("Paralax").AddComponent<ParalaxingScript>();
		manager.paralax.paralaxingImages.Add(Layer("Hills", 1, 1, 400));
		manager.paralax.paralaxingImages.Add(Layer("Sleepers", 4, -1.5f, 200));
		GameObject obstacle = Art("Rock", 50, 0, 0);
		// The Rock leaves the scene, so obstacles appear only as its clones, which are named
		// "Rock(Clone)".
		Engine.Prefab(obstacle);
		manager.paralax.obstacles.Add(obstacle);
		manager.paralax.clouds.Add(Blank(200));
		GameObject bar = Make("ProgressBar", 0, 4, null, true);
		manager.progressBar = bar.AddComponent<ProgressBarScript>();
		Make("TrainMarker", 0, 4, bar.transform, true).SetActive(false);
		Make("CartMarker", 0, 4, bar.transform, true);
		manager.scalingScript = Make("Scaling").AddComponent<ScalingScript>();
		manager.scalingScript.trolley = trolley;
		manager.scalingScript.train = manager.progressBar.trainSprite = train;
		manager.failure = Hidden("Failure");
		manager.progressBar.win = Hidden("Win");
		// The manager and the progress bar share one hidden title button.
		manager.titleBtn = manager.progressBar.titleBtn = Hidden("TitleButton");
		Art("Signpost", 100, 3, -1).AddComponent<ParalaxSprite>().minecartSpeed = 1;
	}

	static void PumpTest()
	{
		GameObject text = Make("Text", 0, 0, Make("Canvas").transform);
		text.AddComponent<UnityEngine.UI.Text>();
		text.AddComponent<PumpSpeed>().rateOfDeceleration = 0.1f;
		string[] bars = { "RIGHT", "LEFT", "SUM" };
		for (int i = 0; i < bars.Length; i++)
			Make("verticalbar" + bars[i], i - 2).AddComponent<DisplayPump>().displayPump = i;
		Make("vectorbar", 2).AddComponent<DisplayPumpVector>();
		Make("InputDebug").AddComponent<InputDebug>();
	}
}
