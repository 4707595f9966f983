/*
 * Builds each scene behaviour on a fresh object and plays frames to check what it changes.
 * CheckPUN's level choice is read from Application.loadedLevelName. BattleStats rolls are compared
 * to their low and high bounds. AudioDelay timing is counted from the "Playing" lines on the
 * console. Persistence is checked by finding objects after a LoadLevel frame. Flicker range,
 * cursor drawing and the default skin are read back from fields and drawn lines.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SceneTests : Scene
{
	/// <summary>
	/// The statics are set before the first frame, because that frame runs CheckPUN's Awake, Start
	/// and Update. An empty result means no level was loaded.
	/// </summary>
	static string levelAfterGameScene(bool loaded, bool loggedIn, string username)
	{
		Engine.Restart();
		GlobalPlayerVariables.HasLoaded = loaded;
		GlobalPlayerVariables.LoggedIn = loggedIn;
		GlobalPlayerVariables.username = username;
		new GameObject("Game").AddComponent<CheckPUN>();
		Engine.Frame(0.5f);
		return Application.loadedLevelName;
	}

	[Fact]
	public void CheckPUNSendsThePlayerBackUnlessLoadedLoggedInAndConnected()
	{
		PhotonNetwork.connected = true;
		// Checked in order: not loaded gives SplashScreen, then not logged in or an empty username
		// gives Login. Only all three set leaves the scene alone.
		Assert.Equal("SplashScreen", levelAfterGameScene(false, true, "alice"));
		Assert.Equal("Login", levelAfterGameScene(true, false, "alice"));
		Assert.Equal("Login", levelAfterGameScene(true, true, ""));
		Assert.Equal("", levelAfterGameScene(true, true, "alice"));
		PhotonNetwork.connected = false;
		// A later frame notices the lost connection and sends the player to Login.
		Engine.Frame(0.5f);
		Assert.Equal("Login", Application.loadedLevelName);
	}

	/// <summary>
	/// These values are expected to give neither a miss nor a crit. checkStats asks for a roll on
	/// the next frame.
	/// </summary>
	static BattleStats battle()
	{
		BattleStats stats = new GameObject("Battle").AddComponent<BattleStats>();
		stats.attackFireAttack = stats.attackWaterAttack = stats.attackNatureAttack = 5;
		stats.myDodge = 100;
		stats.enemyCrit = 100;
		stats.checkStats = true;
		return stats;
	}

	/// <summary>
	/// Each full damage must lie within times the low and high bounds, and fullDamage is the sum of
	/// the four.
	/// </summary>
	static void assertInRange(BattleStats stats, int times)
	{
		Assert.InRange(stats.fullNormalDamage, times * stats.lowNormalDamage, times * stats.highNormalDamage);
		Assert.InRange(stats.fullFireDamage, times * stats.lowFireDamage, times * stats.highFireDamage);
		Assert.InRange(stats.fullWaterDamage, times * stats.lowWaterDamage, times * stats.highWaterDamage);
		Assert.InRange(stats.fullNatureDamage, times * stats.lowNatureDamage, times * stats.highNatureDamage);
		Assert.True(stats.lowFireDamage > 0);
		Assert.Equal(stats.fullNormalDamage + stats.fullFireDamage + stats.fullWaterDamage + stats.fullNatureDamage, stats.fullDamage);
	}

	[Fact]
	public void BattleStatsRollsDamageWithinRange()
	{
		BattleStats stats = battle();
		Engine.Frame(0.5f);
		Assert.False(stats.checkStats);
		Assert.False(stats.missed || stats.critted);
		assertInRange(stats, 1);
		Assert.InRange(stats.midFireDamage, stats.lowFireDamage, stats.highFireDamage);
	}

	[Fact]
	public void BattleStatsASecondCheckDealsOnlyItsOwnDamage()
	{
		BattleStats stats = battle();
		Engine.Frame(0.5f);
		// Setting attackFireAttack to 0 and enemyDefense to 60 is expected to leave fire and
		// normal damage at 0. So the second roll must not add to the first.
		stats.attackFireAttack = 0;
		stats.enemyDefense = 60;
		stats.checkStats = true;
		Engine.Frame(0.5f);
		Assert.Equal(0, stats.fullFireDamage);
		Assert.Equal(0, stats.fullNormalDamage);
	}

	[Fact]
	public void BattleStatsCertainMissGivesNoDamage()
	{
		BattleStats stats = battle();
		stats.enemyDodge = 200;
		Engine.Frame(0.5f);
		Assert.True(stats.missed);
		Assert.Equal(0, stats.fullDamage + stats.fullNormalDamage + stats.fullFireDamage + stats.fullWaterDamage + stats.fullNatureDamage);
	}

	[Fact]
	public void BattleStatsCertainCritDoublesDamage()
	{
		BattleStats stats = battle();
		// A certain crit doubles each roll, so the bounds are doubled and nature damage comes out
		// even.
		stats.myCrit = 300;
		Engine.Frame(0.5f);
		Assert.True(stats.critted);
		assertInRange(stats, 2);
		Assert.Equal(0, stats.fullNatureDamage % 2);
	}

	/// <summary>
	/// AudioSource.Play and PlayOneShot log "Playing bell", which plays() counts. The clip lasts 2
	/// s.
	/// </summary>
	static GameObject sound(string name)
	{
		GameObject sound = new GameObject(name);
		sound.AddComponent<AudioSource>().clip = new AudioClip { name = "bell", length = 2 };
		return sound;
	}

	static int plays(float seconds)
	{
		return Regex.Matches(Output(() => Play(seconds)), "Playing bell").Count;
	}

	[Fact]
	public void AudioDelayPlaysAfterTheDelayAndAgainAfterClipAndDelay()
	{
		// Adding AudioDelay is expected to leave an AudioDelayScript on the same object. It is
		// tuned here before the first frame runs its Start.
		sound("Sound").AddComponent<AudioDelay>();
		AudioDelayScript delay = GameObject.Find("Sound").GetComponent<AudioDelayScript>();
		delay.delayTime = 5;
		delay.playOnce = false;
		// With a delay of 5 s the first play falls at about 5 s, inside 4 to 10 s. The next falls
		// at 5 + 2 + 5 = 12 s, inside 10 to 14 s.
		Assert.Equal(0, plays(4));
		Assert.Equal(1, plays(6));
		Assert.Equal(1, plays(4));
	}

	[Fact]
	public void AudioDelayScriptPersistsAndItsTwinDoesNotStart()
	{
		sound("Music").AddComponent<AudioDelayScript>().persistAfterSceneChange = true;
		Engine.Frame(0.5f);
		Application.LoadLevel("Next");
		// Unkept objects are removed at the end of this frame. Find then returns the kept Music,
		// which comes first in the list.
		Engine.Frame(0.5f);
		Assert.NotNull(GameObject.Find("Music"));
		// A second object of the same name is expected not to start.
		AudioDelayScript twin = sound("Music").AddComponent<AudioDelayScript>();
		Engine.Frame(0.5f);
		Assert.True(twin.getDontStart());
	}

	[Fact]
	public void FlickerLightStaysWithinItsRangeAndChanges()
	{
		GameObject lamp = new GameObject("Lamp");
		Light light = lamp.AddComponent<Light>();
		lamp.AddComponent<FlickerLight>();
		// 40 frames of 0.1 s. Each intensity must stay within 0.25 to 0.5, and more than ten
		// distinct values show that it changes.
		float[] intensities = Enumerable.Range(0, 40).Select(i => { Engine.Frame(0.1f); return light.intensity; }).ToArray();
		Assert.All(intensities, i => Assert.InRange(i, 0.25f, 0.5f));
		Assert.True(intensities.Distinct().Count() > 10);
	}

	[Fact]
	public void CursorScriptHidesTheCursorAndDrawsItsTextureAtTheMouse()
	{
		new GameObject("Cursor").AddComponent<CursorScript>().NewCursor = new Texture { name = "arrow", width = 16, height = 24 };
		Screen.height = 600;
		Input.mousePosition = new Vector3(100, 50, 0);
		Engine.Frame(0.5f);
		Assert.False(Screen.showCursor);
		// Mouse y 50 on a 600-high screen is 550 in GUI terms. The label takes the texture's 16 by
		// 24 size.
		Assert.Contains("Label (100, 550, 16, 24) arrow", Engine.drawn);
	}

	[Fact]
	public void DefaultSkinIsSetOnceAndOutlivesLevels()
	{
		GUISkin first = new GUISkin(), second = new GUISkin();
		new GameObject("Skin").AddComponent<DefaultSkin>().MyGUISkin2 = first;
		Engine.Frame(0.5f);
		Application.LoadLevel("Next");
		Engine.Frame(0.5f);
		Assert.NotNull(GameObject.Find("Skin"));
		// This DefaultSkin comes after the first one has outlived the level load, and it must not
		// replace the static skin.
		new GameObject("Skin").AddComponent<DefaultSkin>().MyGUISkin2 = second;
		Engine.Frame(0.5f);
		Assert.Same(first, DefaultSkin.MyGUISkin);
	}
}
