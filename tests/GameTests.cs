/*
 * Drives the example host through its text commands and checks levels, preferences, achievement
 * flags, printed sounds and object state after each step. Console output is captured so that Count
 * can match printed lines such as "[sound] shot". Each test starts from Restart, which clears
 * Achievements' static flags, points PlayerPrefs at a save file of its own and reopens the menu.
 * Several tests call Restart again to act as a second launch that reads what the first one saved.
 * Timing rests on the stub's fixed 0.1 s frames: a wait of s seconds runs round(s × 10) frames
 * when s is 0.1 or more.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's levels through its commands, on a fresh save.</summary>
public class GameTests
{
	/// <summary>
	/// These names serve both as static bool fields of Achievements and as PlayerPrefs keys.
	/// </summary>
	static readonly string[] achievements = { "intro", "salle1", "salle2", "salle3", "salle4", "salle5", "death", "esc" };
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own empty temporary file; an
	/// empty file reads as no preferences, which makes the save fresh.
	/// </summary>
	readonly string save = Path.GetTempFileName();

	public GameTests()
	{
		// Redirected before Restart so that anything printed while the menu is built is counted
		// too.
		Console.SetOut(output);
		Restart();
	}

	/// <summary>As a new run of the game: script statics cleared, preferences read from the save.</summary>
	void Restart()
	{
		// Clears every public static field of Achievements, as a new process would.
		foreach (var flag in typeof(Achievements).GetFields(BindingFlags.Static | BindingFlags.Public))
			flag.SetValue(null, false);
		// Setting the path drops the cached values even when it is unchanged, so preferences are
		// read again from the file and unsaved changes are lost; it comes before Host.Start so
		// that the menu's scripts read this file.
		PlayerPrefs.path = save;
		Host.Start();
	}

	static void Run(params string[] lines)
	{
		foreach (var line in lines)
			Host.Run(line);
	}

	/// <summary>Closes the menu's popups, starts the game and waits for the player to stand on Spawn.</summary>
	static void Enter() => Run("mouse 300 220", "click", "click", "wait 1");

	static GameObject Find(string name) => GameObject.Find(name);

	/// <summary>
	/// Looks the script up by its type name and casts it.
	/// </summary>
	static Avatar Player => (Avatar)GameObject.FindWithTag("Player").GetComponent("Avatar");

	static string Level => Application.loadedLevelName;

	/// <summary>
	/// In a room this is PlayerCamera, the only active camera tagged MainCamera after the menu is
	/// unloaded.
	/// </summary>
	static int Mask => Camera.main.cullingMask;

	static Color LockColour => GameObject.FindWithTag("lock").renderer.material.color;

	static GameObject[] Keys => GameObject.FindGameObjectsWithTag("key");

	/// <summary>
	/// Counts output lines that equal the text exactly once trimmed, so a longer line that contains
	/// the text does not count.
	/// </summary>
	int Count(string text) => output.ToString().Split('\n').Count(line => line.Trim() == text);

	[Fact]
	public void StartButtonHighlightsOnHoverAndStartsOnceThePopupsAreClosed()
	{
		// wait 1 runs 10 frames; (300, 220) is inside the start button's 260–380 by 200–240 inset.
		Run("mouse 300 220", "wait 1");
		Assert.Equal("start_on", Find("StartButton").guiTexture.texture.name);
		Assert.Equal(1, Count("[sound] roll_over"));
		// The first click only closes the popups; the level stays Menu until the second click.
		Run("click");
		Assert.Equal("Menu", Level);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Popup"));
		Run("click", "wait 1");
		Assert.Equal("intro", Level);
		Assert.Equal(1, Count("Generated color is :"));
	}

	[Fact]
	public void ResetClearsPreferencesAndAchievements()
	{
		// Every flag and preference is set first, so the reset must clear each one.
		foreach (var name in achievements)
		{
			PlayerPrefs.SetInt(name, 1);
			typeof(Achievements).GetField(name).SetValue(null, true);
		}
		// (300, 140) is inside the reset button's inset and below the start button's.
		Run("mouse 300 140", "click");
		Assert.All(achievements, name => Assert.Equal(0, PlayerPrefs.GetInt(name)));
		Assert.All(achievements, name => Assert.False((bool)typeof(Achievements).GetField(name).GetValue(null)));
	}

	[Fact]
	public void AchievementsOutliveARestartAndShowTheirBadges()
	{
		Enter();
		Run("go Exit");
		// Restart clears the in-memory flags and rereads the preferences, so intro coming back
		// true depends on what went to the save file.
		Restart();
		Run("wait 1");
		Assert.True(Achievements.intro);
		Assert.NotNull(Find("BadgeIntro"));
		Assert.Null(Find("BadgeSalle1"));
	}

	[Fact]
	public void ExitPopupShowsOnceAndHelpOnlyOnAFreshSave()
	{
		Assert.NotNull(Find("HelpPopup"));
		Enter();
		Run("go Exit", "wait 1");
		Assert.True(Find("PopupIntro").guiTexture.enabled);
		Assert.False(Find("PopupSalle1").guiTexture.enabled);
		// This click closes the popup; the next click starts the game again.
		Run("click");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Popup"));
		// On the second exit from intro, the intro popup stays hidden.
		Run("click", "wait 1", "key escape", "wait 1");
		Assert.False(Find("PopupIntro").guiTexture.enabled);
		// Written explicitly here so that Restart reads this session's preferences.
		PlayerPrefs.Save();
		Restart();
		Assert.Null(Find("HelpPopup"));
	}

	[Fact]
	public void RightKeyOpensTheDoorThenTheKeyAndTheDoorGo()
	{
		Enter();
		// Exactly one key must carry the lock's colour.
		var key = Keys.Single(k => k.renderer.material.color == LockColour);
		// The camera sits at the player's position and Raycast skips a collider the ray starts in,
		// so the click's ray passes over the player's own collider to the key.
		Run("look " + key.name, "click");
		Assert.NotNull(Find("OpenDoor"));
		Assert.NotNull(Find(key.name));
		Run("wait 1");
		Assert.Null(Find(key.name));
		Assert.NotNull(Find("Door"));
		Run("wait 2");
		Assert.Null(Find("Door"));
		// The right key leaves the depth at 0 and keeps the level.
		Assert.Equal(0, Player.depth);
		Assert.Equal("intro", Level);
	}

	[Fact]
	public void WrongKeyAddsDepthDarkensTheViewAndMovesOn()
	{
		Enter();
		// Any key of a different colour counts as wrong.
		Run("look " + Keys.First(k => k.renderer.material.color != LockColour).name, "click", "wait 1");
		Assert.Equal("salle1", Level);
		Assert.Equal(1, Player.depth);
		Run("wait 1");
		Assert.Equal(Find("Spawn").transform.position, Find("Player").transform.position);
		// The fourth argument compares to 4 decimal places, as the alpha is a float.
		Assert.Equal(0.05f, Find("filtre").GetComponent<GUITexture>().color.a, 4);
	}

	[Fact]
	public void DepthAddsCullingLayersAndPastTenEndsTheRun()
	{
		Enter();
		Player.depth = 4;
		Run("go DoppleDanger", "wait 1");
		// 768 is 256 | 512, so this checks that only the 256 bit is set.
		Assert.Equal(256, Mask & 768);
		Player.depth = 8;
		Run("go DoppleDanger", "wait 1");
		// Both bits are set now.
		Assert.Equal(768, Mask & 768);
		Player.depth = 11;
		Run("go DoppleDanger", "wait 1");
		// Depth 11 ends the run back at the menu and records the death achievement.
		Assert.Equal("Menu", Level);
		Assert.True(Achievements.death);
		Assert.Equal(1, PlayerPrefs.GetInt("death"));
		Assert.True(Find("PopupDeath").guiTexture.enabled);
	}

	[Fact]
	public void StepsAndJumpPlayAndEscapeEndsTheRun()
	{
		Enter();
		// The step taken while the jump sounds is silent; the steps after it still play.
		Run("key space", "move", "wait 1", "move");
		Assert.Equal(1, Count("[sound] jump"));
		Assert.Equal(1, Count("[sound] step2"));
		Run("key escape");
		Assert.True(Achievements.esc);
		Assert.Equal(1, PlayerPrefs.GetInt("esc"));
		// The escape key alone does not change the level within its own frame; the next second
		// does.
		Assert.Equal("intro", Level);
		Run("wait 1");
		Assert.Equal("Menu", Level);
	}

	[Fact]
	public void ExitRecordsTheAchievementOfItsRoom()
	{
		Enter();
		Run("go Exit");
		// The exit's trigger and the level load happen within the single frame that "go" runs.
		Assert.Equal("Menu", Level);
		Assert.True(Achievements.intro);
		Assert.Equal(1, PlayerPrefs.GetInt("intro"));
		// The two clicks close the popup and start intro; the DoppleDanger moves on to salle1,
		// whose exit records salle1 only.
		Run("click", "click", "go DoppleDanger", "go Exit");
		Assert.True(Achievements.salle1);
		Assert.False(Achievements.salle2);
		Assert.Equal("Menu", Level);
	}

	[Fact]
	public void TurretFiresEveryDelayPlusTwoAndItsBulletsHitThePlayer()
	{
		Enter();
		// wait 8 runs 80 frames.
		Run("wait 8");
		Assert.Equal(2, Count("[sound] shot"));
		Assert.Equal(2, Engine.Live.Count(o => o.name == "Bullet(Clone)"));
		Run("wait 2");
		Assert.Equal(1, Engine.Live.Count(o => o.name == "Bullet(Clone)"));
		// The player is moved onto the turret, where its bullets are spawned.
		Run("go Turret", "wait 3");
		Assert.Equal(1, Player.depth);
		Assert.Equal("salle1", Level);
	}

	[Fact]
	public void HazardsMoveOnWithoutDepthAndTheLastRoomLeadsToIntro()
	{
		Enter();
		Run("go Hazard", "wait 1");
		Assert.Equal("salle1", Level);
		// From salle1, four more moves reach salle5.
		Run("go DoppleDanger", "go DoppleDanger", "go DoppleDanger", "go DoppleDanger");
		Assert.Equal("salle5", Level);
		Run("go DoppleDanger");
		// One more move from the last room wraps to intro.
		Assert.Equal("intro", Level);
		Assert.Equal(0, Player.depth);
	}

	[Fact]
	public void TilesInOrderOpenTheDoorAndAWrongTileMovesOn()
	{
		Enter();
		// Each tile is 2 units from the next, so every "go" starts a new touch.
		Run("go Tile0", "go Tile1", "go Tile2", "go Tile3", "go Tile4");
		Assert.NotNull(Find("OpenDoor"));
		Run("go Tile5");
		Assert.Equal(1024, Mask & 1024);
		// Tiles taken in order in salle1 still leave the 1024 bit set.
		Run("go DoppleDanger", "go Tile0", "go Tile1", "go Tile2", "go Tile3", "go Tile4", "go Tile5");
		Assert.Equal(1024, Mask & 1024);
		// Tile3 first is out of order; it moves on from salle2 to salle3 and adds depth 1.
		Run("go DoppleDanger", "go Tile3", "wait 0.5");
		Assert.Equal("salle3", Level);
		Assert.Equal(1, Player.depth);
	}

	[Fact]
	public void TimerCountsDownWarnsAndTimesOut()
	{
		Enter();
		Assert.Equal("1 min 58 sec", Find("Timer").GetComponent<GUIText>().text);
		// Frame counts: 880, then 20, then 285, then 15.
		Run("wait 88");
		Assert.Equal(0, Count("[sound] hurry"));
		Run("wait 2");
		Assert.Equal(1, Count("[sound] hurry"));
		Run("wait 28.5");
		Assert.Equal("intro", Level);
		Run("wait 1.5");
		Assert.Equal("salle1", Level);
		Assert.Equal(1, Player.depth);
	}

	[Fact]
	public void LighterPlacesALightAboveThePlayerForFiveMinutes()
	{
		Enter();
		((Timer)Find("Timer").GetComponent("Timer")).timeLimit = 1000;
		Run("key f");
		var light = Find("Light(Clone)").transform;
		// The light is placed one unit above the player, turned 90 degrees about x.
		Assert.Equal(Find("Player").transform.position + new Vector3(0, 1, 0), light.position);
		Assert.Equal(90, light.localEulerAngles.x);
		Run("wait 299");
		Assert.NotNull(Find("Light(Clone)"));
		Run("wait 1");
		Assert.Null(Find("Light(Clone)"));
	}

	[Fact]
	public void TrapdoorGoesOnceDepthReachesItsRoomsThreshold()
	{
		Enter();
		Player.depth = 4;
		// Depth 4 at the next room is not enough for the trapdoor to go.
		Run("go DoppleDanger", "wait 1.5");
		Assert.NotNull(Find("Trapdoor"));
		Player.depth = 5;
		// The load ends the "go" frame, so after 9 more frames timeSinceLevelLoad is 0.9 s and
		// after 2 further frames it is 1.1 s; the trapdoor goes within that span.
		Run("go DoppleDanger", "wait 0.9");
		Assert.NotNull(Find("Trapdoor"));
		Run("wait 0.2");
		Assert.Null(Find("Trapdoor"));
	}

	[Fact]
	public void LockTakesAPaletteColourThatOneKeyMatchesAndTheFilterFollowsTheViewport()
	{
		var palette = new[] { new Color(1, 0, 1, 1), new Color(1, 1, 0, 1), new Color(1, 1, 1, 1), new Color(0, 0, 0, 1), new Color(0, 1, 0, 1) };
		// The lock's colour is drawn at random, so several games are looked at.
		for (int game = 0; game < 40; game++)
		{
			// Each Restart builds a new game, so the lock's colour is drawn again.
			Restart();
			Enter();
			Assert.Contains(LockColour, palette);
		}
		// Keys 1 to 5 take the palette's colours in order, by colorIndex.
		Assert.Equal(palette, Keys.Select(k => k.renderer.material.color));
		Camera.main.rect = new Rect(0.25f, 0.5f, 0.5f, 0.5f);
		// wait 0.1 runs one frame, enough for the filter to follow the new rect.
		Run("wait 0.1");
		Assert.Equal(0.25f, Find("filtre").transform.position.x);
		Assert.Equal(0.5f, Find("filtre").transform.position.y);
	}
}
