/*
 * Drives the game through the Game harness as a player would. Boot starts it at the splash, and
 * each Do call takes a command: a wait in seconds, "key" plus a key name, or a button label. Do
 * returns text describing the screen, and tests assert on that text and on the statistics read
 * back through Saved. Every test gets its own PlayerPrefs file through the environment, and its
 * console output is captured so that Dispose can fail the test on any "error:" line. Tests run one
 * at a time because the static PlayerPrefs, the environment, the console and the game singletons
 * are shared by the whole process.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start's own scenes and buttons, as a player would.
public class GameTests : IDisposable
{
	/// <summary>
	/// GetTempFileName creates an empty file, so each test starts with no saved keys and nothing
	/// leaks from one test into the next.
	/// </summary>
	readonly string m_prefs = Path.GetTempFileName();
	readonly StringWriter m_log = new StringWriter();

	public GameTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_prefs);
		// Environment variables belong to the whole process, so values set by an earlier test
		// (PHONE_APPS, SCORE_RESET_CHECK) are cleared here.
		Environment.SetEnvironmentVariable("PHONE_APPS", null);
		Environment.SetEnvironmentVariable("SCORE_RESET_CHECK", null);
		// The stub's Debug output goes to the console, so this captures every log and error line
		// for Dispose to check.
		Console.SetOut(m_log);
	}

	// a test fails if anything logged an error
	public void Dispose()
	{
		File.Delete(m_prefs);
		Assert.DoesNotContain("error:", m_log.ToString());
	}

	static scr_GameState State => scr_GameState.m_instance;
	static scr_PlayerPref_Manager Saved => scr_PlayerPref_Manager.m_instance;
	/// <summary>
	/// The bag being judged is always the one in Luggage slot 5.
	/// </summary>
	static bool Clean => State.Luggage[5].GetComponent<scr_Luggage>().bIsClean;

	static string ToMenu()
	{
		Game.Boot();
		// The splash gives way at about five seconds, and Continue appears between seven and nine
		// seconds, so 9.5 is past both.
		Game.Do("wait 9.5");
		return Game.Do("Continue");
	}

	/// <summary>
	/// With right false the answer is inverted, so a clean bag gets "Dirty".
	/// </summary>
	static string Judge(bool right = true) => Game.Do(Clean == right ? "Clean" : "Dirty");

	// plays a run from the menu or game over to the score, then answers wrong
	static string Lose(int score)
	{
		// Retry is pressed from the game-over screen and Play from the menu; during a run nothing
		// is pressed.
		if (!State.bGameStarted)
			Game.Do(Game.Screen().Contains("[Retry]") ? "Retry" : "Play");
		// With a score of 0 the loop never runs, so the first answer is already wrong.
		while (State.CurrentScore < score)
			Judge();
		return Judge(false);
	}

	[Fact]
	public void SplashSwitchesToTheMainSceneAfterFiveSeconds()
	{
		Game.Boot();
		Assert.Contains("splash logo", Game.Do("wait 4.8"));
		var main = Game.Do("wait 0.4");
		Assert.DoesNotContain("splash logo", main);
		Assert.Contains("videos: Intro video", main);
	}

	[Fact]
	public void ContinueCountsTheOpenAndBuildsTheMenu()
	{
		Game.Boot();
		Assert.DoesNotContain("[Continue]", Game.Do("wait 7"));
		Assert.Contains("videos: Title loop", Game.Do("wait 2"));
		var menu = Game.Do("Continue");
		Assert.Contains("[Play]", menu);
		Assert.Contains("music: menu music at 0.2", menu);
		Assert.Equal(1, Saved.LoadTimesOpenedGame());
		Assert.Equal(1, Saved.LoadDayOfWeekPlayed(DateTime.Now.DayOfWeek.ToString()));
		Assert.Equal(1, Saved.LoadDaysPlayedInARow());
	}

	[Fact]
	public void MainMenuShowsVersionButtonsAndTheNewCharacterAlert()
	{
		var menu = ToMenu();
		Assert.Contains("Version:  1.0", menu);
		Assert.Contains("buttons: [Play], [Shop], [Credits], [Settings]", menu);
		// the first open of the day unlocks that weekday's alien
		Assert.Contains("Alert: NEW CHARACTER!", menu);
		Game.Do("Shop");
		Game.Do("Back");
		// Once the player has left the menu for the shop and come back, the alert no longer shows.
		Assert.DoesNotContain("NEW CHARACTER!", Game.Do("wait 1"));
		Assert.DoesNotContain("[Play]", Game.Do("Play"));
	}

	[Fact]
	public void TickerCyclesItsLinesWithLiveStatisticsAndWraps()
	{
		ToMenu();
		Saved.SaveBestScore(12);
		// Each ticker line stays about four seconds: best score at 4 s, the follow line at 8 s,
		// and 20 s later the cycle has come back round to the best score.
		Assert.Contains("News: BEST SCORE: 12", Game.Do("wait 4"));
		Assert.Contains("News: FOLLOW US", Game.Do("wait 4"));
		Assert.Contains("News: BEST SCORE: 12", Game.Do("wait 20"));
	}

	[Fact]
	public void RunJudgesTheBagInSlotFiveAndEndsOnAWrongAnswer()
	{
		ToMenu();
		Game.Do("Play");
		var next = State.Luggage[4];
		Assert.Contains("Score: 1", Judge());
		// After a judgement the bag in slot 4 has moved into slot 5.
		Assert.True(next == State.Luggage[5]);
		Assert.Equal(1, Saved.LoadTotalInspections());
		while (Clean)
			Judge();
		// The loop stops on a dirty bag, so "Clean" is the wrong answer, and it is counted as a
		// loss made with the green press.
		Assert.Contains("[Retry]", Game.Do("Clean"));
		Assert.Equal(1, Saved.LoadTotalLossesWithGreenPress());
		Assert.True(Saved.LoadTotalTimePlayed() > 0);
	}

	[Fact]
	public void ArrowKeysJudgeTheBag()
	{
		ToMenu();
		Game.Do("Play");
		// RightArrow answers clean and LeftArrow answers dirty.
		Game.Do(Clean ? "key RightArrow" : "key LeftArrow");
		Assert.Equal(1, State.CurrentScore);
		Assert.Contains("[Retry]", Game.Do(Clean ? "key LeftArrow" : "key RightArrow"));
	}

	[Fact]
	public void PauseHoldsTheRunUntilResumed()
	{
		ToMenu();
		Game.Do("Play");
		Judge();
		var paused = Game.Do("Pause");
		Assert.Contains("[Resume], [Menu]", paused);
		Assert.DoesNotContain("[Pause]", paused);
		Assert.Contains("Icon: sfx off, Icon: music on", Game.Do("SFX"));
		Assert.Contains("Icon: sfx off, Icon: music off", Game.Do("Music"));
		// While paused, a judgement and a ten-second wait change nothing; unpaused, the meter
		// would empty in that time.
		Judge();
		Game.Do("wait 10");
		Assert.Equal(1, State.CurrentScore);
		Assert.Contains("[Pause]", Game.Do("Resume"));
		Judge();
		Assert.Equal(2, State.CurrentScore);
		Game.Do("Pause");
		Assert.Contains("[Play]", Game.Do("Menu"));
	}

	[Fact]
	public void GameOverShowsTheScoresThenRetriesOrGoesToTheMenu()
	{
		ToMenu();
		var over = Lose(3);
		Assert.Contains("Score: Score <color=yellow>3</color>, Best: Best 3", over);
		Assert.Equal(1, Saved.LoadTimesGameOver());
		Assert.Contains("Score: 0", Game.Do("Retry"));
		Assert.True(State.bGameStarted);
		Lose(0);
		Assert.Contains("[Play]", Game.Do("Menu"));
		Assert.Equal(2, Saved.LoadTimesGameOver());
	}

	[Fact]
	public void WatchedAdRevivesWithTheMeterHeldUntilTheNextCheck()
	{
		ToMenu();
		// 21 is above twenty, so the game-over screen offers a revive.
		var offer = Lose(21);
		Assert.Contains("Score: Current Score: 21", offer);
		Assert.Contains("[Revive]", offer);
		Assert.Contains("Score: 21", Game.Do("Revive"));
		Assert.Equal(1, Saved.LoadNumberOfRevives());
		// After a revive the meter stays full until the next judgement; it starts draining only
		// after that.
		Assert.Contains("14/14 lit", Game.Do("wait 6"));
		Judge();
		Assert.DoesNotContain("14/14 lit", Game.Do("wait 1"));
	}

	[Fact]
	public void ReviveIsOfferedAboveTwentyOnceARunAndTimesOut()
	{
		ToMenu();
		Assert.DoesNotContain("[Revive]", Lose(20));
		Lose(21);
		// A skipped ad leaves the offer on screen, and after about five seconds it gives way to
		// Retry.
		Advertisement.result = ShowResult.Skipped;
		Assert.Contains("[Revive]", Game.Do("Revive"));
		Assert.Contains("[Retry]", Game.Do("wait 5.5"));
		Advertisement.result = ShowResult.Finished;
		Assert.Contains("[Revive]", Lose(21));
		Game.Do("Revive");
		// The revive was already used in this run, so the second loss goes straight to Retry.
		Assert.Contains("[Retry]", Judge(false));
	}

	[Fact]
	public void TimePlayedAfterAReviveIsSavedOnlyForARevivedRun()
	{
		ToMenu();
		Lose(3);
		Assert.False(PlayerPrefs.HasKey("TimePlayedAfterRevive"));
		Lose(21);
		Game.Do("Revive");
		for (int i = 0; i < 30; i++)
		{
			Judge();
			Game.Do("wait 0.2");
		}
		Judge(false);
		Assert.InRange(Saved.LoadTimePlayedAfterRevive(), 8.9f, 9.3f);
	}

	[Fact]
	public void ShopBrowsesCharactersAndSelectsOnlyUnlockedOnes()
	{
		ToMenu();
		var shop = Game.Do("Shop");
		Assert.Contains("Name: Zib", shop);
		Assert.Contains("[Left: can't click]", shop);
		var locked = Game.Do("Right");
		Assert.Contains("character: Glorp (grey)", locked);
		Assert.Contains("[Select: can't click]", locked);
		// today's weekday alien, unlocked by the first open
		int today = 10 + (int)DateTime.Now.DayOfWeek;
		// CurrentIndex follows the shop page; on a Wednesday, for example, DayOfWeek is 3, so
		// Right is pressed until index 13.
		while (PlayerPrefs.GetInt("CurrentIndex") < today)
			Game.Do("Right");
		Game.Do("Select");
		Game.Do("Back");
		var menu = Game.Do("wait 1");
		Assert.Contains("[Play]", menu);
		// The selected alien shows white on the menu, where the locked Glorp showed grey.
		Assert.Contains("character: " + CharacterDatabase.m_instance.characters[today].characterName + " (white)", menu);
	}

	[Fact]
	public void ShopShowsEachKindOfProgressAndStopsAtTheLastCharacter()
	{
		ToMenu();
		Game.Do("Shop");
		// Progress appears in red brackets as value/target, with time in minutes to two decimals;
		// the exact-score requirement shows no progress.
		Assert.Contains("Reach a best score of 50<color=red> [0/50] </color>", Game.Do("Right"));
		Assert.Contains("Play for 10 minutes<color=red> [0.00/10] </color>", Game.Do("Right"));
		Game.Do("Right");
		Assert.Contains("Requirement: End a run on exactly 42\n", Game.Do("Right"));
		// Index 25 is the last character, so Right cannot be clicked there.
		while (PlayerPrefs.GetInt("CurrentIndex") < 25)
			Game.Do("Right");
		Assert.Contains("[Right: can't click]", Game.Do("Right"));
	}

	[Fact]
	public void UnlocksAreCheckedOnStartAndAtEveryReset()
	{
		Game.Boot();
		Game.Do("wait 5.5");
		Assert.True(Saved.LoadIsCharacterUnlocked(0));
		Assert.Equal(1, Saved.LoadNumberOfAliensUnlocked());
		Assert.Equal(0, Saved.LoadNewCharacterUnlocked());
		Game.Do("wait 4");
		Game.Do("Continue");
		// A best score of 50 meets character 1's requirement, and the reset after the loss unlocks
		// it, while character 2 stays locked.
		Saved.SaveBestScore(50);
		Lose(0);
		Game.Do("Menu");
		Assert.True(Saved.LoadIsCharacterUnlocked(1));
		Assert.False(Saved.LoadIsCharacterUnlocked(2));
		Assert.Equal(3, Saved.LoadNumberOfAliensUnlocked());
		Assert.Equal(1, Saved.LoadNewCharacterUnlocked());
	}

	[Fact]
	public void UnlockConditionsCompareTheSavedStatistics()
	{
		ToMenu();
		var database = CharacterDatabase.m_instance;
		// Saving 599 and then 1 turns the check against 600 from false to true.
		Saved.SaveTotalTimePlayed(599);
		Assert.False(database.CheckIfUnlockCheckMet("TotalTimePlayed", 600));
		Saved.SaveTotalTimePlayed(1);
		Assert.True(database.CheckIfUnlockCheckMet("TotalTimePlayed", 600));
		Saved.SaveExactScore(43);
		Assert.False(database.CheckIfUnlockCheckMet("ExactScore", 42));
		Saved.SaveTimePlayedAfterRevive(31);
		Assert.True(database.CheckIfUnlockCheckMet("TimePlayedAfterRevive", 30));
		Saved.SaveTimePlayedAfterRevive(32);
		Assert.False(database.CheckIfUnlockCheckMet("TimePlayedAfterRevive", 30));
		Assert.False(database.CheckIfUnlockCheckMet("BetterCallBaconDownloaded", 1));
		// PHONE_APPS lists the installed package names, separated by commas.
		Environment.SetEnvironmentVariable("PHONE_APPS", "com.DorleLor.BetterCallBacon");
		Assert.True(database.CheckIfUnlockCheckMet("BetterCallBaconDownloaded", 1));
		// An unknown check name is sent as a message that nothing receives, which logs an error;
		// the log is cleared so that Dispose does not fail the test.
		Assert.False(database.CheckIfUnlockCheckMet("JsonFile", 1));
		Assert.Contains("error: SendMessage JsonFile has no receiver!", m_log.ToString());
		m_log.GetStringBuilder().Clear();
	}

	[Fact]
	public void SettingsToggleTheSoundAndCloseWithTheirAnimation()
	{
		ToMenu();
		Assert.Contains("Icon: sfx on, Icon: music on", Game.Do("Settings"));
		Assert.Contains("Icon: sfx off", Game.Do("SFX"));
		Assert.Contains("music: menu music at 0.2, muted", Game.Do("Music"));
		// Back plays a closing animation first, so the menu is only back after a one-second wait.
		Assert.DoesNotContain("[Play]", Game.Do("Back"));
		var menu = Game.Do("wait 1");
		Assert.Contains("[Play]", menu);
		Assert.DoesNotContain("Icon", menu);
		Game.Do("Settings");
		Assert.Contains("[Play]", Game.Do("Menu"));
		Game.Do("Settings");
		Game.Do("Resume");
		Assert.True(State.GetIsPaused());
	}

	[Fact]
	public void AudioPlaysEachMusicAtItsVolumeAndMutedEffectsStaySilent()
	{
		var menu = ToMenu();
		Assert.Contains("music: menu music at 0.2", menu);
		Assert.Contains("sounds: ui select", menu);
		Assert.Contains("music: gameplay music at 0.07", Game.Do("Play"));
		Assert.Contains("sounds: check luggage", Judge());
		Game.Do("Pause");
		// Effects are now muted, so neither the SFX press nor the Resume press adds a sound.
		Assert.DoesNotContain("sounds", Game.Do("SFX"));
		Assert.DoesNotContain("sounds", Game.Do("Resume"));
	}

	[Fact]
	public void CreditsShowWithTheirScrollAndHideAgain()
	{
		ToMenu();
		var credits = Game.Do("Credits");
		Assert.Contains("Scroll SCROLL", credits);
		Assert.Contains("Credits video", credits);
		Assert.DoesNotContain("[Play]", credits);
		Assert.Contains("[Play]", Game.Do("Back"));
	}

	[Fact]
	public void StatisticsLastToTheNextStartAndSpaceWipesThem()
	{
		ToMenu();
		Lose(2);
		ToMenu();
		Assert.Equal(2, Saved.LoadBestScore());
		Assert.Equal(2, Saved.LoadTimesOpenedGame());
		// Space on the menu wipes the saved statistics, and the zeros show after the next start.
		Game.Do("key Space");
		Game.Boot();
		Game.Do("wait 6");
		Assert.Equal(0, Saved.LoadBestScore());
		Assert.Equal(0, Saved.LoadTimesGameOver());
	}

	[Fact]
	public void TheScoreResetNumberWipesTheBestScoreOnce()
	{
		// The best score survives while the number stays 2; changing it to 3 wipes the score on
		// the next start.
		Environment.SetEnvironmentVariable("SCORE_RESET_CHECK", "2");
		ToMenu();
		Lose(3);
		ToMenu();
		Assert.Equal(3, Saved.LoadBestScore());
		Environment.SetEnvironmentVariable("SCORE_RESET_CHECK", "3");
		ToMenu();
		Assert.Equal(0, Saved.LoadBestScore());
	}

	[Fact]
	public void AppCheckDemoAsksThePhone()
	{
		static string Demo(string installed)
		{
			// Runs the test assembly itself as a program with a package name, and it prints
			// name:True or name:False from PHONE_APPS. Closing input gives the program end of
			// input at once if it reads any.
			var start = new ProcessStartInfo("dotnet", typeof(Game).Assembly.Location + " com.other.app") { RedirectStandardOutput = true, RedirectStandardInput = true };
			start.Environment["PHONE_APPS"] = installed;
			using var demo = Process.Start(start);
			demo.StandardInput.Close();
			return demo.StandardOutput.ReadToEnd();
		}
		Assert.Contains("com.other.app:True", Demo("fb,com.other.app"));
		Assert.Contains("com.other.app:False", Demo("fb"));
	}

	[Fact]
	public void MeterHoldsUntilTheFirstCheckThenDrainsAndRefills()
	{
		ToMenu();
		Game.Do("Play");
		Assert.Contains("14/14 lit", Game.Do("wait 3"));
		Judge();
		// After the first judgement, 4 seconds drain 7 of the 14 lights; another judgement lights
		// one more (7 to 8), and 5 seconds without one empty the meter.
		Assert.Contains("7/14 lit", Game.Do("wait 4"));
		Assert.Contains("8/14 lit", Judge());
		Assert.Contains("[Retry]", Game.Do("wait 5"));
	}

	[Fact]
	public void TheTenthPointRaisesTheLevelAndTheDrain()
	{
		ToMenu();
		Game.Do("Play");
		for (int i = 0; i < 9; i++)
			Judge();
		// With nine points, seven idle seconds do not end the run; after ten points the faster
		// drain empties the meter in the same time.
		Assert.DoesNotContain("[Retry]", Game.Do("wait 7"));
		Judge(false);
		Game.Do("Retry");
		for (int i = 0; i < 10; i++)
			Judge();
		Assert.Contains("[Retry]", Game.Do("wait 7"));
	}

	[Fact]
	public void StreakCapsLimitRunsOfBagsFromThePool()
	{
		ToMenu();
		Game.Do("Play");
		var judged = "";
		for (int i = 0; i < 120; i++)
		{
			judged += Clean ? 'C' : 'D';
			Judge();
		}
		// The first six bags are left out. After them no run of four dirty or five clean bags
		// appears, and exactly eight Bag objects exist however many bags were judged.
		Assert.DoesNotContain("DDDD", judged.Substring(6));
		Assert.DoesNotContain("CCCCC", judged.Substring(6));
		Assert.Equal(8, PlayMode.Objects.Count(go => go.name == "Bag"));
	}

	[Fact]
	public void OnlyHigherScoresCountAsNewBests()
	{
		ToMenu();
		Lose(3);
		Lose(2);
		Lose(5);
		Assert.Equal(5, Saved.LoadBestScore());
		// Only 3 (the first) and 5 beat the previous best; 2 does not.
		Assert.Equal(2, Saved.LoadNumberOfNewBestScores());
		Assert.Equal(2, Saved.LoadNumberOfNewBestScoresInOneDay());
	}

	[Fact]
	public void ExactScoresFeedTheirCounters()
	{
		ToMenu();
		Lose(27);
		// Scores above twenty bring the revive offer, so waiting lets it time out before the next
		// Lose presses Retry.
		Game.Do("wait 5.5");
		Assert.Equal(1, Saved.LoadNumberTimes27());
		Lose(237);
		Game.Do("wait 5.5");
		// One 237 gives no back-to-back count; a second 237 in a row gives 1.
		Assert.Equal(0, Saved.LoadBackToBackScore237());
		Lose(237);
		Game.Do("wait 5.5");
		Assert.Equal(1, Saved.LoadBackToBackScore237());
		// Both 237 runs passed 100, 150 and 27, yet only the 100 and 150 counters grew, by one per
		// run; the 27 counter stays at 1.
		Assert.Equal(2, Saved.LoadNumberTimes150());
		Assert.Equal(2, Saved.LoadNumberTimes100());
		Assert.Equal(1, Saved.LoadNumberTimes27());
	}

	[Fact]
	public void DaysInARowGrowOnlyAfterYesterday()
	{
		static int Streak(DateTime lastPlayed)
		{
			Game.Boot();
			// The last day played is stored as a count of days since DateTime.MinValue, so
			// yesterday is today's count minus one.
			PlayerPrefs.SetInt("LastDayPlayed", (lastPlayed - DateTime.MinValue).Days);
			PlayerPrefs.SetInt("DaysPlayedInARow", 3);
			Game.Do("wait 9.5");
			Game.Do("Continue");
			return Saved.LoadDaysPlayedInARow();
		}
		// Yesterday extends the streak of 3 to 4, and today leaves it at 3; two days or a week ago
		// resets it to 1.
		Assert.Equal(4, Streak(DateTime.Now.AddDays(-1)));
		Assert.Equal(1, Streak(DateTime.Now.AddDays(-2)));
		Assert.Equal(3, Streak(DateTime.Now));
		Assert.Equal(1, Streak(DateTime.Now.AddDays(-7)));
	}
}
