// The start: lays out the scenes in code, runs frames and turns typed commands into touches and keys.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Counts the buttons laid out in the current scene. Button pre-increments it, so the first
	/// button sits at x = 100 and the second at 200. Layout resets it to zero, so positions restart
	/// in every scene.
	/// </summary>
	static int slot;

	public static void Main()
	{
		Load("main");
		for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
			Console.WriteLine(Run(line));
	}

	public static void Load(string scene)
	{
		// The level list and layout hook are set before Application.Load, which clears the old
		// scene and calls Layout. The Frame after it runs Awake and Start of the new scripts, so
		// the scene is live before the first command.
		Application.levels = new[] { "main", "level_1", "level_2", "level_3" };
		Application.layout = Layout;
		Application.Load(scene);
		Frame();
	}

	static void Frame() => Application.Frame(1 / 60f);

	public static string Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case "tap" when w.Length == 2:
				var button = GameObject.Find(w[1])?.guiTexture();
				if (button == null || !button.enabled)
					return w[1] + " is not shown";
				// A tap takes two frames, one with a Began touch and one with an Ended touch. Both
				// touches are at (pixelInset.x + 1, 1), just inside the button's 90 by 90 rect;
				// for a scene's second button that is (201, 1).
				foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
				{
					Input.touches = new[] { new Touch { phase = phase, position = new Vector2(button.pixelInset.x + 1, 1) } };
					Frame();
				}
				break;
			case "esc" when w.Length == 1:
				Input.keys.Add(KeyCode.Escape);
				Frame();
				break;
			case "wait" when w.Length == 2 && float.TryParse(w[1], out var seconds):
				// Seconds become whole frames by rounding seconds × 60: 0.1 gives 6 frames, 0.02
				// gives 1 (from 1.2), and zero or negative values run none.
				for (int i = 0; i < Math.Round(seconds * 60); i++)
					Frame();
				break;
			// && binds tighter than ||, so three words always pass, and a fourth word is accepted
			// only if it parses as a number.
			case "send" when w.Length == 3 || w.Length == 4 && float.TryParse(w[3], out _):
				var target = GameObject.Find(w[1]);
				if (!target)
					return w[1] + " is not shown";
				// The number goes as a boxed float, or null without one; the stub's Call converts
				// it to the receiving method's parameter type.
				target.SendMessage(w[2], w.Length == 4 ? float.Parse(w[3]) : null);
				Frame();
				break;
			default:
				return "commands: tap NAME, esc, wait SECONDS, send OBJECT MESSAGE [NUMBER]";
		}
		return Show();
	}

	static GUITexture guiTexture(this GameObject g) => g.GetComponent<GUITexture>();

	/// <summary>
	/// The summary has the scene name, then name=text for active GUIText objects and name=texture
	/// for enabled GUITextures, then the music and hit flags, timeScale and three prefs. Unset
	/// prefs read 0. Find ignores inactive objects, so music and hit show whether bg_music and
	/// effect are active.
	/// </summary>
	static string Show()
	{
		var parts = new List<string> { Application.loadedLevelName };
		foreach (var g in GameObject.scene.Where(o => o.activeInHierarchy))
			if (g.guiText != null)
				parts.Add(g.name + "=" + g.guiText.text);
			else if (g.guiTexture() != null && g.guiTexture().enabled)
				parts.Add(g.name + "=" + g.guiTexture().texture?.name);
		if (GameObject.Find("bg_music"))
			parts.Add("music");
		if (GameObject.Find("effect"))
			parts.Add("hit");
		parts.Add("timeScale=" + Time.timeScale);
		foreach (var pref in new[] { "sound", "music", "level_comp" })
			parts.Add(pref + "=" + PlayerPrefs.GetInt(pref));
		return string.Join(" ", parts);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.SetActive(active);
		g.transform.parent = parent?.transform;
		return g;
	}

	static GUITexture Button(string name, GameObject menu)
	{
		var t = Obj(name, menu).AddComponent<GUITexture>();
		t.pixelInset = new Rect(100 * ++slot, 0, 90, 90);
		return t;
	}

	static void AddButton(string name, GameObject menu, int tag = 0)
	{
		var b = Button(name, menu).gameObject.AddComponent<MenuButton>();
		b.btn_n = new Texture2D { name = name + "_n" };
		b.btn_p = new Texture2D { name = name + "_p" };
		b.tag = tag;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// Application.Load calls this after clearing the old scene. Every scene gets the stats, Admob,
	/// Loading and fader objects; "main" adds menus and level buttons, and any other name gets the
	/// gameplay layout. Menus go into stats.menues at 1 pause, 2 retry, 3 levels and 4 main; slot 0
	/// stays null.
	/// </summary>
	static void Layout(string scene)
	{
		slot = 0;
		var s = Obj("stats");
		s.AddComponent<AudioSource>();
		var st = s.AddComponent<stats>();
		st.menues = new GameObject[5];
		st.bg_music = Obj("bg_music");
		st.effect = Obj("effect", null, false);
		st.clickSound = Clip("click");
		st.hitsounds = new[] { Clip("hit") };
		st.powerAfterEnemiesKilled = 10;
		Obj("Admob").AddComponent<GoogleMobileAdsDemoScript>();
		Obj("Loading").AddComponent<Loading>();
		var fader = Obj("fader").AddComponent<GUITexture>();
		fader.texture = new Texture2D { name = "black" };
		fader.color = Color.black;
		fader.gameObject.AddComponent<scrennFader>();
		if (scene == "main")
		{
			var menu = st.menues[4] = Obj("MainMenu");
			AddButton("_play", menu);
			AddButton("_sound", menu, 1);
			AddButton("_music", menu, 2);
			var levels = st.menues[3] = Obj("levels", null, false);
			for (int i = 1; i <= 3; i++)
			{
				var l = Button("level_" + i, levels).gameObject.AddComponent<load_levels>();
				l.level = i;
				l.unlocked = new Texture2D { name = "unlocked" };
				l.locked = new Texture2D { name = "locked" };
			}
			return;
		}
		Obj("Health").AddComponent<GUIText>().text = "100";
		Obj("target").AddComponent<GUIText>().text = "0";
		// _pause has no parent, so it stays visible while PauseMenu and RetryMenu start hidden.
		// The duplicate _retry and _main buttons are told apart only by which menu is active,
		// since Find returns the first active match.
		AddButton("_pause", null);
		var pause = st.menues[1] = Obj("PauseMenu", null, false);
		AddButton("_resume", pause);
		AddButton("_retry", pause);
		AddButton("_main", pause);
		var retry = st.menues[2] = Obj("RetryMenu", null, false);
		AddButton("_retry", retry);
		AddButton("_main", retry);
		Obj("Player");
		var spawners = new[] { Obj("spawner"), Obj("spawner") };
		spawners[0].transform.position = new Vector3(0, 0, 20);
		spawners[1].transform.position = new Vector3(0, 0, -20);
		var body = Obj("UndeadAxemasterDeath");
		body.AddComponent<Animator>();
		body.AddComponent<waitForDestroyed>().myTime = 3;
		// Resources.Add takes the object out of the scene and keeps it as a prefab. It then
		// appears only through Instantiate, with (Clone) added to its name.
		Resources.Add(body);
		var up = Obj("level_up");
		up.AddComponent<GUITexture>().texture = new Texture2D { name = "level_up" };
		Resources.Add(up);
		// Two enemies at x = 12 and x = -12 share the name "enemy". Find, and so send, reaches the
		// first one created, while both tick every frame.
		foreach (var x in new[] { 12, -12 })
		{
			var e = Obj("enemy");
			e.transform.position = new Vector3(x, 0, 0);
			var c = e.AddComponent<EnemyController>();
			c.deadBody = new[] { body };
			c.dmgSounds = new[] { Clip("damage") };
			c.spawner = spawners;
			var agent = e.AddComponent<NavMeshAgent>();
			agent.stoppingDistance = 2;
			agent.speed = 4;
			e.AddComponent<Animator>();
			e.AddComponent<AudioSource>();
			e.AddComponent<MeshCollider>();
			e.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 2, 0), new Vector3(1, 1, 0) } };
			e.AddComponent<meshcollider>();
		}
	}
}
