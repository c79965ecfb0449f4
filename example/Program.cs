// The host's part, played on the stand-in for the Unity engine: builds the scenes that Unity's editor
// would hold, with blank placeholders for art, and feeds the loop the host's events as lines of text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Start rebuilds the scenes and loads the menu; Handle applies one event line, advancing frames
/// only for click and wait events.
/// </summary>
public static class Program
{
	static readonly string levels = Path.Combine(AppContext.BaseDirectory, "levels");

	public static void Main(string[] args)
	{
		Start();
		var events = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		// Reading stops at end of input or once Application.Quit clears FrameLoop.running, which
		// is checked before each read.
		for (string line; FrameLoop.running && (line = events.ReadLine()) != null;) Handle(line);
	}

	// Scene 0 is the menu; scene i + 1 plays level i, the score files of levels/ in order.
	public static void Start()
	{
		// Ordinal order fixes the scene numbers whatever the culture or directory order, so Meadow
		// and Pond become scenes 1 and 2.
		var names = Directory.GetFiles(levels, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		// Cleared so that a second Start, as each test makes, does not append the scenes again.
		FrameLoop.scenes.Clear();
		FrameLoop.scenes.Add(() => Menu(names));
		foreach (var name in names) FrameLoop.scenes.Add(() => Level(name));
		FrameLoop.Start(0);
	}

	public static void Handle(string line)
	{
		Console.WriteLine("> " + line);
		// Only the first space splits: "click Play Again" gives the event "click" and the argument
		// "Play Again"; a line without a space gets an empty argument.
		var words = line.Split(' ', 2);
		var argument = words.Length > 1 ? words[1] : "";
		// In the levels built here this is the player's controller; in the menu it is null, so a
		// ground event there throws.
		var player = (CharacterController)Object.FindObjectOfType(typeof(CharacterController));
		switch (words[0])
		{
			case "click":
				// The click lasts one frame: that OnGUI pass compares button texts with it, then
				// Step clears it.
				FrameLoop.click = argument;
				FrameLoop.Step();
				break;
			case "key":
				var axis = argument.Split(' ');
				FrameLoop.input[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
				break;
			case "ground":
				player.isGrounded = argument == "1";
				break;
			case "touch":
			case "leave":
				// Find gives the newest live object of that name, so among several clones the last
				// one made is hit.
				var target = GameObject.Find(argument);
				// Mimics a trigger contact by passing the player's controller as the collider;
				// objects with no such handler are skipped silently.
				if (target) target.SendMessage(words[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit", player, SendMessageOptions.DontRequireReceiver);
				else Console.WriteLine("nothing is named " + argument);
				break;
			case "wait":
				// Runs whole 0.02-second frames, rounded: "wait 0.1" is 5 frames, and "wait 0.005"
				// runs none.
				FrameLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "screen":
				foreach (var drawn in FrameLoop.screen) Console.WriteLine("  " + drawn);
				break;
			default:
				Console.WriteLine("unknown event");
				break;
		}
	}

	static void Menu(string[] names)
	{
		var menu = Get<MainMenu>(Make("Menu", typeof(MainMenu)));
		menu.levels = names;
		menu.titleStyle = Style("title");
		menu.scoreStyle = Style("score");
		menu.buttonStyle = Style("button");
		menu.lockedStyle = Style("locked");
		menu.titleTex = Blank("title");
	}

	static void Level(string name)
	{
		Make("Main Camera", typeof(Camera)).transform.position = new Vector3(0, 35, -30);
		var score = Get<Score>(Make("Score", typeof(Score)));
		score.songName = name;
		// The score file is read afresh on every load of the scene, so edits to it show on the
		// next load.
		score.scoreFile = new TextAsset(File.ReadAllText(Path.Combine(levels, name + ".txt")));
		score.baseNotes = new[] { Tone("C4", 261.63f), Tone("E4", 329.63f), Tone("A4", 440f) };
		score.shadows = true;

		var models = Get<ModelSet>(Make("Models", typeof(ModelSet)));
		// Makes five prefabs per kind, indexed 0 to 4 as in standard0 to standard4.
		models.standardPrefab = Models("standard", typeof(DaisyAnim));
		models.chordPrefab = Models("chord");
		models.trampolinePrefab = Models("trampoline");
		models.trampolineChordPrefab = Models("trampolineChord");
		models.platformPrefab = Models("platform");
		models.trapPrefab = Models("trap", typeof(TrapAnim), typeof(Animation));
		models.trapChordPrefab = Models("trapChord", typeof(TrapAnim), typeof(Animation));
		// The arrow is attached before Prefab, which takes the whole tree off the live list; a
		// child added after that would stay live.
		var fastDescent = Make("fastDescent", typeof(FastDescent), typeof(Collider));
		Get<FastDescent>(fastDescent).arrowRenderer = Get<Renderer>(Child(fastDescent, Make("arrow", typeof(Renderer)), 0, 0));
		models.fastDescentPrefab = FrameLoop.Prefab(fastDescent);

		// Instantiate remaps only references inside the copied tree, so every note copy shares
		// this live ModelSet and the bling prefab.
		var note = Get<Note>(Make("note", typeof(Note), typeof(AudioSource), typeof(Collider)));
		note.modelSet = models;
		note.bling = FrameLoop.Prefab(Make("bling")).transform;
		score.notePrefab = FrameLoop.Prefab(note.gameObject);
		score.startPrefab = FrameLoop.Prefab(Make("start", typeof(Collider)));
		score.finishPrefab = FrameLoop.Prefab(Make("finish", typeof(Replay), typeof(Collider)));
		var shadow = Get<Shadow>(Make("shadow", typeof(Shadow), typeof(Collider)));
		shadow.hitSound = new AudioClip { name = "hit" };
		score.shadowPrefab = FrameLoop.Prefab(shadow.gameObject);
		score.goodScore = Popup("good", new Color(0, 1, 0));
		score.excellentScore = Popup("excellent", new Color(1, 0.8f, 0));
		var bee = Get<BeeAnim>(Make("bee", typeof(BeeAnim)));
		// The children are parented before Prefab, so bee clones carry the centre and both wings,
		// which sit at x -0.5 and 0.5, 0.2 up.
		bee.center = Child(bee.gameObject, Make("centre"), 0, 0).transform;
		bee.wings = new[] { -0.5f, 0.5f }.Select(x => Child(bee.gameObject, Make("wing"), x, 0.2f).transform).ToArray();
		score.sceneryPrefabs = new[] { FrameLoop.Prefab(bee.gameObject) };

		var player = Get<PlayerControl>(Make("Player", typeof(PlayerControl), typeof(CharacterController), typeof(AudioSource), typeof(ParticleEmitter)));
		player.score = score;
		player.boost = Get<ParticleEmitter>(player.gameObject);
		score.player = player.gameObject;
		var ground = Get<Ground>(Make("Ground", typeof(Ground), typeof(Renderer), typeof(Collider)));
		ground.splashSound = new AudioClip { name = "splash" };
		score.ground = ground.gameObject;

		var hud = Get<ScoreMenu>(Make("HUD", typeof(ScoreMenu)));
		hud.score = score;
		hud.player = player;
		hud.levelTitle = name;
		hud.menuStyle = Style("menu");
		hud.valueStyle = Style("value");
		hud.buttonStyle = Style("button");
		hud.replayStyle = Style("replay");
		hud.lifeTex = Blank("life");

		foreach (var second in new[] { false, true })
		{
			var marker = Make(second ? "Second Marker" : "Next Marker", typeof(NoteHighlight), typeof(HighlightGUI));
			var highlight = Get<NoteHighlight>(marker);
			highlight.score = score;
			highlight.secondNote = second;
			highlight.sphere = Child(marker, Make("sphere", typeof(Renderer)), 0, 0);
			highlight.highlightColour = new Color(1, 0.8f, 0);
			highlight.highlightSpecColour = new Color(1, 1, 1);
			Get<HighlightGUI>(marker).offscreenTexture = new[] { "left", "right", "top", "bottom" }.Select(d => Blank("offscreen-" + d)).ToArray();
		}
	}

	/// <summary>
	/// The GameObject constructor makes the object live at once; the order of components decides
	/// what Get finds first.
	/// </summary>
	static GameObject Make(string name, params Type[] components)
	{
		var made = new GameObject(name);
		foreach (var type in components) made.AddComponent(type);
		return made;
	}

	static T Get<T>(GameObject owner) where T : Component => (T)owner.GetComponent(typeof(T));

	/// <summary>
	/// The parent is set first, so the offset is local; parenting keeps the world position, which
	/// the next line then replaces.
	/// </summary>
	static GameObject Child(GameObject parent, GameObject child, float x, float y)
	{
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, y, 0);
		return child;
	}

	static GameObject[] Models(string kind, params Type[] components) =>
		Enumerable.Range(0, 5).Select(length => FrameLoop.Prefab(Make(kind + length, components))).ToArray();

	static GameObject Popup(string name, Color colour)
	{
		var popup = Get<FloatyText>(Make(name, typeof(FloatyText), typeof(Renderer)));
		popup.col = colour;
		return FrameLoop.Prefab(popup.gameObject);
	}

	static Sound Tone(string name, float frequency)
	{
		var tone = Get<Sound>(Make(name, typeof(Sound)));
		tone.frequency = frequency;
		tone.clip = new AudioClip { name = name };
		return tone;
	}

	static GUIStyle Style(string name) => new GUIStyle { name = name };

	/// <summary>
	/// Only the name matters, because the GUI prints a texture by its name.
	/// </summary>
	static Texture2D Blank(string name) => new Texture2D(20, 20) { name = name };
}
