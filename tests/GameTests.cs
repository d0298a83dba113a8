/*
 * Drives the game through Program.Load and Program.Run, the same commands the console takes, and
 * checks scene objects, PlayerPrefs, Time.timeScale and lines written to the console. Go loads a
 * scene and runs commands, returning the last summary line, while Run continues in the scene
 * already loaded. The prefs, time scale and quit flag are static, so the constructor resets them
 * for each test, and the assembly attribute turns off parallel runs. Each Go rebuilds the scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test counts only its own log lines.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.quitting = false;
	}

	static string Go(string scene, params string[] commands)
	{
		Program.Load(scene);
		return Run(commands);
	}

	/// <summary>
	/// Returns the summary from the last command, or null when no command is given.
	/// </summary>
	static string Run(params string[] commands)
	{
		string shown = null;
		foreach (var command in commands)
			shown = Program.Run(command);
		return shown;
	}

	static string[] Kills(int n) => Enumerable.Repeat("send enemy Damage", n).ToArray();

	/// <summary>
	/// Find skips inactive objects, and the implicit bool is also false for destroyed ones, so true
	/// means present and active.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name);

	static string Health => GameObject.Find("Health").guiText.text;

	static T Enemy<T>() where T : Component => GameObject.Find("enemy").GetComponent<T>();

	/// <summary>
	/// Lines are trimmed before comparing, so a trailing carriage return does not spoil a match.
	/// </summary>
	int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

	[Fact]
	public void StartAppliesMusicPrefAndRequestsInterstitials()
	{
		PlayerPrefs.SetInt("music", 1);
		Go("main");
		Assert.False(Shown("bg_music"));
		Assert.Equal(4, Logged("interstitial requested"));
		PlayerPrefs.DeleteAll();
		Go("main");
		Assert.True(Shown("bg_music"));
	}

	[Fact]
	public void PlayShowsLevelSelect()
	{
		Go("main", "tap _play");
		Assert.False(Shown("MainMenu"));
		Assert.True(Shown("levels"));
	}

	[Fact]
	public void SoundTogglesAndMutesClicks()
	{
		// wait 0.1 is six frames of 1/60 s.
		Assert.Contains("_sound=_sound_p", Go("main", "tap _sound", "wait 0.1"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, Logged("sound click"));
		Assert.Contains("_sound=_sound_n", Run("tap _sound", "wait 0.1"));
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, Logged("sound click"));
	}

	[Fact]
	public void MutedHitsAndKillsAreSilent()
	{
		PlayerPrefs.SetInt("sound", 1);
		Go("level_1", "send stats playerHealth -5", "send enemy Damage");
		Assert.Equal(0, Logged("sound hit") + Logged("sound damage"));
	}

	[Fact]
	public void MusicToggles()
	{
		Assert.Contains("_music=_music_p", Go("main", "tap _music", "wait 0.1"));
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.False(Shown("bg_music"));
		Run("tap _music");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.True(Shown("bg_music"));
	}

	[Fact]
	public void LevelSelectUnlocksLevelOneAndLoadsIt()
	{
		Assert.Contains("level_1=unlocked level_2=locked level_3=locked", Go("main", "tap _play"));
		Assert.Equal(2, PlayerPrefs.GetInt("level_comp"));
		Run("tap level_2");
		// Tapping a locked level leaves the main scene loaded, which is index 0 in the level list.
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shown("levels"));
		Run("tap level_1");
		Assert.Equal("level_1", Application.loadedLevelName);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Theory]
	[InlineData("tap _pause")]
	[InlineData("esc")]
	public void PauseShowsAdAndMenuAndStopsTime(string pause)
	{
		Go("level_1", pause);
		Assert.True(Shown("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Logged("interstitial shown"));
		Run("esc", "tap _pause", "send stats playerHealth -5");
		Assert.Equal(1, Logged("interstitial shown"));
		Assert.Equal("100.000", Health);
	}

	[Fact]
	public void PauseMenuResumesRetriesAndGoesToMain()
	{
		Go("level_1", "tap _pause", "tap _resume");
		Assert.False(Shown("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Run(Kills(1).Concat(new[] { "tap _pause", "tap _retry" }).ToArray());
		Assert.Equal("level_1 0 1", Application.loadedLevelName + " " + GameObject.Find("target").guiText.text + " " + Time.timeScale);
		Run("tap _pause", "tap _main");
		Assert.Equal("main 1", Application.loadedLevelName + " " + Time.timeScale);
	}

	[Fact]
	public void EscapeInMainGoesBackThenQuits()
	{
		Go("main", "tap _play", "esc");
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("levels"));
		Assert.False(Application.quitting);
		Run("esc");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void EnemiesChaseAndAttackThePlayer()
	{
		Go("level_1", "wait 1");
		// At speed 4 an agent covers at most 4 units in 60 frames. Starting from x = 12, an end
		// point between 7 and 9 means it moved about that far toward the Player at the origin.
		Assert.InRange(Enemy<Transform>().position.x, 7, 9);
		Run("wait 2");
		Assert.All(GameObject.scene.Where(g => g.name == "enemy"), e => Assert.True(e.GetComponent<Animator>().GetBool("Attack")));
		Assert.False(Enemy<NavMeshAgent>().enabled);
		var health = float.Parse(Health);
		Run("wait 0.02");
		// wait 0.02 rounds to one frame. The expected drop is 0.05 for each of the two enemies,
		// compared to three decimal places.
		Assert.Equal(health - 2 * 0.05f, float.Parse(Health), 3);
	}

	[Fact]
	public void PlayerHitShowsEffectWithSound()
	{
		Go("level_1", "send stats playerHealth -5");
		Assert.Equal("95.000", Health);
		Assert.True(Shown("effect"));
		Assert.Equal(1, Logged("sound hit"));
		Run("wait 2.1");
		Assert.False(Shown("effect"));
	}

	[Fact]
	public void KilledEnemyLeavesBodyAndRespawns()
	{
		Go("level_1", "send enemy Damage");
		Assert.Equal(1, Logged("sound damage"));
		var body = GameObject.Find("UndeadAxemasterDeath(Clone)");
		// XOR: exactly one of the two death flags must be set.
		Assert.True(body.GetComponent<Animator>().GetBool("isDead1") ^ body.GetComponent<Animator>().GetBool("isDead2"));
		Assert.Equal("1", GameObject.Find("target").guiText.text);
		// The respawned enemy stands at one of the spawners, z = 20 or -20.
		Assert.Equal(20, Math.Abs(Enemy<Transform>().position.z));
		Assert.True(Enemy<Collider>().enabled);
		Assert.Equal(0, Enemy<NavMeshAgent>().speed);
		Run("wait 1.1");
		Assert.True(Enemy<NavMeshAgent>().enabled);
		Assert.Equal(4, Enemy<NavMeshAgent>().speed);
		// 66 frames later it has moved in from the spawner but has not reached the player.
		Assert.InRange(Math.Abs(Enemy<Transform>().position.z), 10, 19.9);
		Run("wait 2");
		Assert.False(Shown("UndeadAxemasterDeath(Clone)"));
	}

	[Fact]
	public void LevelThreeRespawnsFaster()
	{
		Go("level_3", "send enemy Damage", "wait 1.1");
		Assert.Equal(7, Enemy<NavMeshAgent>().speed);
		Assert.Equal(7, Enemy<NavMeshAgent>().acceleration);
	}

	[Theory]
	[InlineData("level_1", "-50", "65.000")]
	[InlineData("level_2", "-50", "60.000")]
	[InlineData("level_3", "-5", "100.000")]
	public void KillBonusAddsHealthUpToHundred(string level, string hit, string health)
	{
		Go(level, "send stats playerHealth " + hit);
		Run(Kills(10));
		Assert.Equal(health, Health);
	}

	[Fact]
	public void EnemyHealMessageHealsEveryTenKills()
	{
		Go("level_1", "send stats playerHealth -50");
		Run(Kills(10));
		Run("send enemy health");
		Assert.Equal("75.000", Health);
		Run("send enemy health");
		Assert.Equal("75.000", Health);
	}

	[Fact]
	public void DeathShowsRetryMenu()
	{
		Go("level_1", "send stats playerHealth -100");
		Assert.Equal("00.000", Health);
		Assert.Equal(1, Logged("interstitial shown"));
		Assert.False(Shown("RetryMenu"));
		// wait 0.5 is 30 frames.
		Run("wait 0.5", "send stats playerHealth -5");
		Assert.True(Shown("RetryMenu"));
		Assert.Equal("00.000", Health);
		Run("tap _retry");
		Assert.Equal("level_1 100.000", Application.loadedLevelName + " " + Health);
		Run("wait 0.1", "send stats playerHealth -100", "wait 0.6", "tap _main");
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(2, 3)]
	[InlineData(3, 3)]
	public void LevelGoalUnlocksOnlyFromNewestLevel(int before, int after)
	{
		PlayerPrefs.SetInt("level_comp", before);
		// Go takes the hundred Damage commands as its params array.
		Go("level_1", Kills(100));
		Run("wait 0.1");
		Assert.True(Shown("level_up(Clone)"));
		Assert.Equal(1, Logged("interstitial shown"));
		Assert.Equal(after, PlayerPrefs.GetInt("level_comp"));
		Run("send stats playerHealth -5");
		Assert.Equal("100.000", Health);
	}

	[Fact]
	public void ScreenFadesInThenOutAndOverOnEndScene()
	{
		Go("main");
		var fader = GameObject.Find("fader").GetComponent<GUITexture>();
		Assert.InRange(fader.color.a, 0.9f, 0.99f);
		Until(() => !fader.enabled);
		Assert.Equal(Color.clear, fader.color);
		Run("wait 1");
		Assert.False(fader.enabled);
		Run("send fader EndScene");
		Until(() => fader.color.a >= 0.95f);
		var alpha = fader.color.a;
		Run("wait 0.02");
		Assert.True(fader.color.a < alpha);
	}

	/// <summary>
	/// Steps one frame at a time, since wait 0.02 rounds to one frame. The test fails after 200
	/// frames without the condition.
	/// </summary>
	static void Until(Func<bool> done)
	{
		for (int frames = 0; !done(); frames++)
		{
			Assert.True(frames < 200);
			Run("wait 0.02");
		}
	}

	[Fact]
	public void MeshColliderBakesSkinnedMeshEachFrame()
	{
		Go("level_1");
		var mesh = Enemy<MeshCollider>().sharedMesh;
		// Changing a renderer vertex after layout tests whether a collision bakes a fresh copy.
		// Assert.Same checks that the same Mesh object is reused, and Assert.Equal compares the
		// arrays' contents, since BakeMesh clones the array.
		Enemy<SkinnedMeshRenderer>().sharedMesh.vertices[0] = new Vector3(5, 5, 5);
		Run("send enemy OnCollisionEnter");
		Assert.Same(mesh, Enemy<MeshCollider>().sharedMesh);
		Assert.Equal(Enemy<SkinnedMeshRenderer>().sharedMesh.vertices, Enemy<MeshCollider>().sharedMesh.vertices);
		Assert.Equal(1, Logged("bullet Detected!"));
	}
}
