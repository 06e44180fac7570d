/*
 * Plays the game's scenes through Program's command parser and scene builders, asserting on the
 * console text the engine writes, on PlayerPrefs and on scene objects. Each test starts with
 * PlayerPrefs.txt deleted, a fresh console capture and the three builders registered again. Tests
 * run one at a time because engine state is static. The helpers build on each other: tapOn taps an
 * active object's position, winMini holds one winning play per tap mini-game in the order
 * TOControl.minis is built, and meetNextBlock turns the wheel with a drag, then runs frames until
 * a block reaches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the stand-in engine's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played through the start's scenes with the stand-in engine's frames and input.
/// </summary>
public class GameTests {
	/// <summary>
	/// Gathers all console output, which the tests search with Contains, StartsWith and EndsWith.
	/// </summary>
	readonly StringWriter screen = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for every test, so this runs before each one.
	/// </summary>
	public GameTests() {
		File.Delete("PlayerPrefs.txt");
		Console.SetOut(screen);
		// Undoes a Game1 builder that useBlockToWin replaced in an earlier test.
		Program.register();
		Application.hasQuit = false;
	}

	static void run(params string[] commands) {
		foreach (string c in commands) {
			Program.command(c);
		}
	}

	static void load(string scene) {
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	static T find<T>() where T : Component {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// activeInHierarchy leaves out objects under an inactive parent.
	/// </summary>
	static IEnumerable<GameObject> shown(string name) {
		return Engine.objects.Where(g => g.activeInHierarchy && g.name == name);
	}

	static void tapOn(string name) {
		Vector3 p = shown(name).First().transform.position;
		// Formatted with the invariant culture, so the decimal point matches the parser in
		// Program.command.
		run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	/// <summary>
	/// Entry i wins control.minis[i]: tap Correct, tap BTJung 39 times then BTFinish, tap the
	/// Appear objects in reverse order, wait out the do-not round untouched, and tap the order
	/// boxes in array order.
	/// </summary>
	static readonly Action[] winMini = {
		() => tapOn("Correct"),
		() => {
			for (int i = 0; i < 39; i++) {
				tapOn("BTJung");
			}
			tapOn("BTFinish");
		},
		() => {
			run("wait 2");
			foreach (GameObject g in find<TOAppear>().cls.Reverse()) {
				tapOn(g.name);
			}
		},
		() => run("wait 12.1"),
		() => run("tap 2 1", "tap -2 -1", "tap 0 2"),
	};

	static void winMinis(int count) {
		for (int i = 0; i < count; i++) {
			winMini[i]();
			// Gives each mini-game 0.6 seconds after its win before the next play.
			run("wait 0.6");
		}
	}

	/// <summary>
	/// The wrapper sets blockToWin right after the original builder runs, and lasts until the
	/// constructor registers again.
	/// </summary>
	static void useBlockToWin(int blocks) {
		Action build = SceneManager.scenes["Game1"];
		SceneManager.scenes["Game1"] = () => {
			build();
			find<PWControl>().blockToWin = blocks;
		};
	}

	/// <summary>
	/// Turns the wheel so that the part with the lowest block's sprite, or the part opposite, is on top, and
	/// lets the wheel rise until it meets that block.
	/// </summary>
	static GameObject meetNextBlock(bool samePart) {
		// Aims at the lowest active block.
		GameObject block = shown("Block").OrderBy(g => g.transform.position.y).First();
		string[] types = { "red", "green", "blue", "yellow" };
		// Adding 2 picks the opposite part; blue plus 2 gives 4, which turns like 0, the red part,
		// since -360 and 0 agree modulo 360.
		int part = Array.IndexOf(types, block.GetComponent<SpriteRenderer>().sprite.name) + (samePart ? 0 : 2);
		// part i starts at 90 + 90 i degrees; a unit of drag turns the wheel 5 degrees
		float turn = ((-90 * part - find<PWControl>()._WHEEL.transform.eulerAngles.z) % 360 + 540) % 360 - 180;
		run(string.Format(CultureInfo.InvariantCulture, "drag {0}", turn / 5));
		float y = block.transform.position.y;
		// At most 1000 frames, ending once the block is deactivated or its y changes.
		for (int i = 0; i < 1000 && block.activeSelf && block.transform.position.y == y; i++) {
			Engine.Frame();
		}
		return block;
	}

	[Fact]
	public void homeOpensOnlyTheRacesThatProgressReached() {
		load("Home");
		Assert.Equal(0.2f, find<HomeControl>().races[1].color.a);
		run("press pickARace 1");
		Assert.Contains("message Locked: Complete previous game to unlock", screen.ToString());
		Assert.Equal("Home", SceneManager.GetActiveScene().name);

		PlayerPrefs.SetInt(MyCommon.progressKey, 1);
		load("Home");
		Assert.Equal(1f, find<HomeControl>().races[1].color.a);
		run("press pickARace 1");
		Assert.Contains("show _Loading" + Environment.NewLine + "scene Game1", screen.ToString());
		Assert.Equal(1, MyCommon.playingRace);
	}

	[Fact]
	public void promoShowsTheStoredGameOpensItsPageAndWraps() {
		PlayerPrefs.SetInt("AdGameShow", 2);
		load("Home");
		Assert.StartsWith("Kpop Idols Rescue", find<MyAd>().txtDes.text);
		Assert.Equal("icon2", find<MyAd>().theIcon.sprite.name);
		run("press pickMe");
		Assert.EndsWith("open https://play.google.com/store/apps/details?id=com.syromex.kpoprescue", screen.ToString().Trim());
		Assert.Equal(3, PlayerPrefs.GetInt("AdGameShow"));

		PlayerPrefs.SetInt("AdGameShow", 7);
		load("Home");
		Assert.Equal("icon0", find<MyAd>().theIcon.sprite.name);
		Assert.Equal(1, PlayerPrefs.GetInt("AdGameShow"));
	}

	[Fact]
	public void wheelCatchesTheSameSpriteLosesOnAnotherAndWinsAtBlockToWin() {
		PlayerPrefs.SetInt(MyCommon.progressKey, 1);
		MyCommon.playingRace = 1;
		useBlockToWin(13);
		load("Game1");
		PWControl control = find<PWControl>();
		run("tap 0 0");
		GameObject caught = meetNextBlock(true);
		Assert.Equal(1, control.theScore);
		Assert.Contains("sound catch", screen.ToString());
		// A caught block is put back above every other active block.
		Assert.Equal(shown("Block").Max(g => g.transform.position.y), caught.transform.position.y);

		meetNextBlock(false);
		Assert.Contains("sound fail", screen.ToString());
		// The lose screen appears between 0.5 and 0.7 seconds after the failed catch.
		run("wait 0.5");
		Assert.False(control._Lose.activeSelf);
		run("wait 0.2");
		Assert.True(control._Lose.activeSelf);
		run("wait 0.5");
		// The ad is shown before the next one is loaded.
		Assert.EndsWith("ad: interstitial shown" + Environment.NewLine + "ad: interstitial loaded", screen.ToString().Trim());

		run("press clickRetry");
		Assert.True(control._Pregame.activeSelf);
		Assert.Equal(0, control.theScore);
		Assert.Equal(12, shown("Block").Count(g => g.transform.position.y < 55));
		run("tap 0 0");
		// Thirteen catches reach the blockToWin of 13.
		for (int i = 0; i < 13; i++) {
			meetNextBlock(true);
		}
		run("wait 0.7");
		Assert.True(control._Win.activeSelf);
		// Winning race 1 raises progress from 1 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt(MyCommon.progressKey));
	}

	[Fact]
	public void blocksComeCloserAsTheyGoAndStopAtBlockToWin() {
		useBlockToWin(13);
		load("Game1");
		// The first block is expected 3.2 to 4 above y 6, and each of the next two that far above
		// the one before.
		float last = 6;
		foreach (float y in shown("Block").Select(g => g.transform.position.y).OrderBy(y => y).Take(3)) {
			Assert.InRange(y - last, 3.2f, 4f);
			last = y;
		}
		run("tap 0 0");
		meetNextBlock(true);
		float[] ys = shown("Block").Select(g => g.transform.position.y).OrderByDescending(y => y).ToArray();
		// the thirteenth block: speed 2 times 1.0 to 1.5 s
		Assert.InRange(ys[0] - ys[1], 2f, 3f);
		meetNextBlock(true);
		// Two catches leave 11 blocks.
		Assert.Equal(11, shown("Block").Count());
	}

	[Fact]
	public void tapGamesWonInTurnEndOnWin() {
		MyCommon.playingRace = 0;
		load("Game0");
		winMinis(5);
		Assert.True(find<TOControl>()._Win.activeSelf);
		Assert.Equal(5, Regex.Matches(screen.ToString(), "sound good").Count);
		Assert.Equal(1, PlayerPrefs.GetInt(MyCommon.progressKey));
	}

	[Fact]
	public void tapGamesLoseWithTheirReasonAndStartAgainFromTheFirst() {
		load("Game0");
		TOControl control = find<TOControl>();
		TOTimer timer = find<TOTimer>();
		run("wait 0.7");
		Assert.Equal("10", timer.txtCount.text);
		run("wait 6.8");
		// After 7.5 seconds the bar is 130 of its 520, a quarter.
		Assert.Equal(130f, timer.theScale.sizeDelta.x, 0.01f);
		run("wait 3.1");
		Assert.Equal("time's up", control.reasonText.text);

		// Nothing sits at (5, 5), so the tap misses the first mini-game's Correct box.
		run("press aNewGame", "tap 5 5", "wait 0.5");
		Assert.Equal("not correct", control.reasonText.text);

		run("press aNewGame");
		winMinis(1);
		for (int i = 0; i < 20; i++) {
			tapOn("BTJung");
		}
		// (0, -2) is BTFinish, pressed after only 20 taps.
		run("tap 0 -2", "wait 0.5");
		Assert.Equal("you tapped 20 times", control.reasonText.text);
		Assert.False(control._PlayUI.activeSelf || control.minis[1].activeSelf);

		run("press aNewGame");
		Assert.True(control.minis[0].activeSelf);
		winMinis(2);
		Assert.True(control.minis[2].activeSelf);
	}

	[Fact]
	public void appearOrderAndDoNotLoseOnTheirWrongTap() {
		load("Game0");
		TOControl control = find<TOControl>();
		Action[] wrongTaps = {
			() => {
				run("wait 2");
				tapOn(find<TOAppear>().cls[0].name);
			},
			() => run("tap 0 0"),
			() => run("tap -2 -1"),
		};
		// Round i wins 2 + i mini-games, then taps wrongly in the Appear, do-not and order games
		// in turn.
		for (int i = 0; i < wrongTaps.Length; i++) {
			run("press aNewGame");
			winMinis(2 + i);
			wrongTaps[i]();
			run("wait 0.5");
			Assert.True(control._Lose.activeSelf);
			Assert.Equal("not correct", control.reasonText.text);
		}
		// a tap before all the Appear objects are shown
		run("press aNewGame");
		winMinis(2);
		// (0, 0) is where Appear1 sits.
		run("tap 0 0", "wait 0.5");
		Assert.True(control._Lose.activeSelf);
	}

	[Fact]
	public void winningAnEarlierRaceAgainKeepsProgress() {
		PlayerPrefs.SetInt(MyCommon.progressKey, 2);
		MyCommon.playingRace = 0;
		// Finishing race 0 while progress is already 2 leaves it at 2.
		MyCommon.ARaceComplete();
		Assert.Equal(2, PlayerPrefs.GetInt(MyCommon.progressKey));
	}

	[Fact]
	public void menuButtonsGoHomeAndReload() {
		load("Game0");
		TOControl before = find<TOControl>();
		run("press reloadScene");
		Assert.Equal("Game0", SceneManager.GetActiveScene().name);
		Assert.NotSame(before, find<TOControl>());
		run("press goToHome");
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void backOnHomeQuits() {
		load("Home");
		run("back");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void shufflesReturnPermutationsInPlaceOrAsCopies() {
		randomizeArray r = new GameObject("shuffler").AddComponent<randomizeArray>();
		// The array, string and ArrayList shuffles return the very object they were given, as a
		// permutation.
		int[] ints = r.creatAnSimpleIntArray(6);
		Assert.Same(ints, r.shuffleInt(ints));
		Assert.Equal(Enumerable.Range(0, 6), ints.OrderBy(i => i));
		string[] strings = { "a", "b", "c" };
		Assert.Same(strings, r.shuffleStringArray(strings));
		Assert.Equal(new[] { "a", "b", "c" }, strings.OrderBy(s => s));
		ArrayList arrayList = r.creatSimpleArrayListInt(5);
		Assert.Same(arrayList, r.shuffleArrayList(arrayList));
		Assert.Equal(Enumerable.Range(0, 5), arrayList.Cast<int>().OrderBy(i => i));

		List<int> intList = new List<int> { 0, 1, 2, 3 };
		// The list shuffles return a permuted copy and leave the list passed in unchanged.
		Assert.Equal(intList, r.shuffleListInt(intList).OrderBy(i => i));
		Assert.Equal(new[] { 0, 1, 2, 3 }, intList);
		List<string> stringList = new List<string> { "a", "b", "c" };
		Assert.Equal(stringList, r.shuffleListString(stringList).OrderBy(s => s));
		Assert.Equal(new[] { "a", "b", "c" }, stringList);
	}
}
