// The start: does the host's part that Unity does on a phone. It builds the game's scenes in code from the real
// scripts of src/ (art and sound are blank placeholders with names), runs the stand-in engine's frames, and
// turns typed commands into touches and button clicks.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the scene builders and the typed-command loop; each command that acts on the game ends by
/// running one or more engine frames, so scripts see the input only after those frames.
/// </summary>
public static class Program {
	const string usage = "commands: tap X Y | drag DX | wait S | back | press METHOD [N] | look";

	public static void Main() {
		// Must come before LoadScene, which finds each scene's builder by name in
		// SceneManager.scenes.
		register();
		SceneManager.LoadScene("Home");
		// Runs one frame so that Home has been through a frame before the first command is read.
		Engine.Frame();
		string line;
		// Stops when a script sets Application.hasQuit, as back on Home does, or when input ends
		// and ReadLine returns null.
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
			command(line);
		}
	}

	/// <summary>
	/// The tests call this as well, so that each test starts from these three builders.
	/// </summary>
	public static void register() {
		SceneManager.scenes["Home"] = home;
		SceneManager.scenes["Game0"] = tapGames;
		SceneManager.scenes["Game1"] = wheelGame;
	}

	/// <summary>
	/// Runs one typed command; a line it cannot read prints the list of commands.
	/// </summary>
	public static void command(string line) {
		// Repeated spaces give no empty words; a blank line gives no words at all, FirstOrDefault
		// then yields null, and the usage is printed.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every word after the first becomes a number, and one that does not parse becomes NaN,
		// which the guards below reject; for press the first of these is the method name, so n[0]
		// is NaN and is never checked.
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		switch (w.FirstOrDefault()) {
			// A tap spans two frames: the press is seen in one frame and the release in the next.
			case "tap" when n.Length == 2 && !n.Any(float.IsNaN):
				Input.mousePosition = new Vector3(n[0], n[1], 0);
				Input.mouseDown = true;
				Engine.Frame();
				Input.mouseUp = true;
				Engine.Frame();
				return;
			case "drag" when n.Length == 1 && !float.IsNaN(n[0]):
				// press, move n[0] to the side over five frames, release
				float x = Input.mousePosition.x;
				Input.mouseDown = true;
				Engine.Frame();
				for (int i = 1; i <= 5; i++) {
					Input.mousePosition.x = x + n[0] * i / 5;
					Engine.Frame();
				}
				Input.mouseUp = true;
				Engine.Frame();
				return;
			case "wait" when n.Length == 1 && !float.IsNaN(n[0]):
				// Seconds become a whole number of frames, Math.Round(seconds / Engine.step), so a
				// wait shorter than half a step, or a negative wait, runs no frame.
				for (int i = (int)Math.Round(n[0] / Engine.step); i > 0; i--) {
					Engine.Frame();
				}
				return;
			case "back" when n.Length == 0:
				// The key is set for this one frame only.
				Input.keyDown = KeyCode.Escape;
				Engine.Frame();
				return;
			case "look" when n.Length == 0:
				Engine.Look();
				return;
			// The && binds before ||, so press takes a method name alone or a name and a number,
			// and "press" with no name matches no case.
			case "press" when n.Length == 1 || n.Length == 2 && !float.IsNaN(n[1]):
				// a button click, wired to the behaviour of the scene that has the method
				GameObject target = Engine.objects.FirstOrDefault(g => g.GetComponent<MonoBehaviour>()?.GetType()
					.GetMethod(w[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
				if (target) {
					// The number is truncated to int; without one, SendMessage receives null as
					// its argument.
					target.SendMessage(w[1], n.Length == 2 ? (int)n[1] : null);
					Engine.Frame();
					return;
				}
				break;
		}
		// Printed for an unknown word, a failed guard, or a press that found no method.
		Console.WriteLine(usage);
	}

	/// <summary>
	/// The object is placed and parented before SetActive, so an object made with active false
	/// stays hidden until a script shows it.
	/// </summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		if (parent) {
			g.transform.parent = parent.transform;
		}
		g.SetActive(active);
		return g;
	}

	static T add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new() {
		return obj(name, parent, x, y).AddComponent<T>();
	}

	static T[] named<T>(params string[] names) where T : UnityEngine.Object, new() {
		return names.Select(n => new T { name = n }).ToArray();
	}

	/// <summary>
	/// A 1.5 by 1.5 square that a tap can hit, centred at (x, y) under the given component's
	/// object.
	/// </summary>
	static Collider2D box(string name, Component parent, float x, float y) {
		BoxCollider2D c = add<BoxCollider2D>(name, parent.gameObject, x, y);
		c.size = new Vector2(1.5f, 1.5f);
		return c;
	}

	static void camera(float z) {
		add<Camera>("Main Camera").transform.position = new Vector3(0, 0, z);
	}

	static void home() {
		camera(-10);
		HomeControl control = add<HomeControl>("HomeControl");
		control._Loading = obj("_Loading", active: false);
		// The two race images sit left and right of centre, at x -2 and 2.
		control.races = new[] { add<Image>("Race0", null, -2, 0), add<Image>("Race1", null, 2, 0) };
		MyAd ad = add<MyAd>("MyAd", null, 0, -4);
		ad.theIcon = add<Image>("theIcon", ad.gameObject, -2, -4);
		ad.txtDes = add<Text>("txtDes", ad.gameObject, 1, -4);
		// Seven sprites, icon0 to icon6.
		ad.gIcon = named<Sprite>(Enumerable.Range(0, 7).Select(i => "icon" + i).ToArray());
		add<GeneralUI>("GeneralUI");
	}

	/// <summary>
	/// Game0: five tap mini-games in a row against a countdown.
	/// </summary>
	static void tapGames() {
		camera(-10);
		TOControl control = add<TOControl>("TOControl");
		control.gameObject.AddComponent<AudioSource>();
		control.soundFX = named<AudioClip>("good", "fail");
		control._PlayUI = obj("_PlayUI", active: false);
		control._Win = obj("_Win", active: false);
		control._Lose = obj("_Lose", active: false);
		control.reasonText = add<Text>("reasonText", control._Lose);
		TOTimer timer = add<TOTimer>("TOTimer", control._PlayUI, 0, 4);
		timer.tControl = control;
		// The bar is 520 wide when the scene is built.
		timer.theScale = add<RectTransform>("Bar", control._PlayUI, 0, 4);
		timer.theScale.sizeDelta = new Vector2(520, 30);
		timer.txtCount = add<Text>("Count", control._PlayUI, 3, 4);

		TO1Correct correct = add<TO1Correct>("TO1Correct", null);
		correct.timer = timer;
		correct.tControl = control;
		box("Wrong1", correct, -3, 0);
		// Only the middle box, at x 0, is kept in theCorrect; the two on either side are left
		// unreferenced.
		correct.theCorrect = box("Correct", correct, 0, 0);
		box("Wrong2", correct, 3, 0);

		TOAmount amount = add<TOAmount>("TOAmount");
		amount.timer = timer;
		amount.tControl = control;
		amount.BTJung = box("BTJung", amount, 0, 1);
		amount.BTFinish = box("BTFinish", amount, 0, -2);

		TOAppear appear = add<TOAppear>("TOAppear");
		appear.timer = timer;
		appear.tControl = control;
		appear.rdma = appear.gameObject.AddComponent<randomizeArray>();
		appear.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "pop" };
		appear.pool = new[] { box("Appear0", appear, -3, 0), box("Appear1", appear, 0, 0), box("Appear2", appear, 3, 0) }
			.Select(c => c.gameObject).ToArray();

		TODoNot doNot = add<TODoNot>("TODoNot");
		doNot.timer = timer;
		doNot.tControl = control;

		TOOrder order = add<TOOrder>("TOOrder");
		order.timer = timer;
		order.tControl = control;
		// The order boxes sit at (2, 1), (-2, -1) and (0, 2), in array order.
		order.objOrder = new[] { box("Order1", order, 2, 1), box("Order2", order, -2, -1), box("Order3", order, 0, 2) };

		// The array order is the order of the five mini-games; every one starts inactive.
		control.minis = new[] { correct.gameObject, amount.gameObject, appear.gameObject, doNot.gameObject, order.gameObject };
		foreach (GameObject mini in control.minis) {
			mini.SetActive(false);
		}
		add<GeneralUI>("GeneralUI");
	}

	/// <summary>
	/// Game1: turn the wheel so that the part with the falling block's sprite meets it.
	/// </summary>
	static void wheelGame() {
		camera(-20);
		PWControl control = add<PWControl>("PWControl");
		control.gameObject.AddComponent<AudioSource>();
		control.soundFX = named<AudioClip>("catch", "fail");
		control._Pregame = obj("_Pregame");
		PWPregame pregame = control._Pregame.AddComponent<PWPregame>();
		pregame.theHand = add<RectTransform>("Hand", control._Pregame);
		pregame.theWheel = obj("PregameWheel", control._Pregame, 0, 2);
		control._Playlayout = obj("_Playlayout");
		control._Win = obj("_Win", active: false);
		control._Lose = obj("_Lose", active: false);
		control._Loading = obj("_Loading", active: false);
		control._WHEEL = obj("_WHEEL", null, 0, -2);
		Sprite[] types = named<Sprite>("red", "green", "blue", "yellow");
		for (int i = 0; i < 4; i++) {
			// part i starts at 90 + 90 i degrees: red on top, then green, blue and yellow counterclockwise
			double angle = (90 + 90 * i) * Math.PI / 180;
			GameObject part = obj("Part" + i, control._WHEEL, 1.2f * (float)Math.Cos(angle), -2 + 1.2f * (float)Math.Sin(angle));
			// Blocks get this same sprite array, so a block and a part match by the very same
			// Sprite object, which is what PWBlock compares.
			part.AddComponent<SpriteRenderer>().sprite = types[i];
			part.AddComponent<CircleCollider2D>();
		}
		PWSpawn spawn = add<PWSpawn>("_Spawnner");
		// PWBlock copies reach the spawner through this field of the control they find.
		control._Spawnner = spawn;
		spawn.pControl = control;
		spawn._container = obj("_container");
		// The prefab is inactive, so its copies are the blocks.
		spawn.blPrefab = obj("BlockPrefab", active: false);
		spawn.blPrefab.AddComponent<SpriteRenderer>();
		spawn.blPrefab.AddComponent<CircleCollider2D>();
		spawn.blPrefab.AddComponent<PWBlock>().typeSprites = types;
		add<GeneralUI>("GeneralUI");
	}
}
