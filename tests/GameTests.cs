// Plays the game through the example's scene and commands, as a player would. Each test has a
// PlayerPrefs file of its own and starts signed out of Google Play.
using System;
using System.IO;
using System.Linq;
using SA.Pattern;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// PlayerPrefs.path, the Google Play statics and Console.Out are shared by the whole process, which
/// is why the assembly turns off parallel tests.
/// </summary>
public class GameTests : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();
	private readonly Engine engine;

	public GameTests()
	{
		// A fresh file for each test, so a best time saved in one test never shows up in another.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "HandMovementTests-" + Guid.NewGuid() + ".txt");
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.Instance = new GooglePlayManager();
		// Output is captured before the engine is built, because building it sends Start, which
		// may write.
		Console.SetOut(output);
		engine = new Engine();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// File.Delete doesn't throw when a test never wrote the file.
		File.Delete(PlayerPrefs.path);
	}

	private HandMovement Game => engine.Game;

	// runs the commands and returns what they wrote
	private string Run(params string[] commands)
	{
		// Clearing the buffer makes each call return only what its own commands wrote.
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
		{
			engine.Run(command);
		}
		return output.ToString();
	}

	// what `show` says of one field
	private string Shown(string field)
	{
		// Takes the first line that starts with the field name and a colon, and drops that prefix:
		// "labelRound: 1 / 3" gives "1 / 3". First throws if no line matches.
		return Run("show").Split(Environment.NewLine).First(line => line.StartsWith(field + ": ")).Substring(field.Length + 2);
	}

	// picks a difficulty, counts down to GO, and sets targets away from the hands' start at 0 (a
	// random target at GO may have latched a hand there)
	private void StartPlaying()
	{
		// In the countdown test GO comes 158 frames after StartCountDown, so 160 frames land just
		// past it.
		Run("SetDifficultyEasy", "StartCountDown", "wait 160");
		// Each window holds the angle the tests turn its hand to: 100 for hours, 180 for minutes
		// and 270 for seconds.
		Game.hoursTargetRange = new Vector2(90, 120);
		Game.minutesTargetRange = new Vector2(178, 188);
		Game.secondsTargetRange = new Vector2(268, 278);
		// Clears any latch and particle flag a random target may have set at GO, so each test
		// starts from none.
		Game.hoursIsSet = Game.minutesIsSet = Game.secondsIsSet = false;
		Game.playedRedParticle = Game.playedYellowParticle = Game.playedGreenParticle = false;
	}

	// plays up to round 3 with the given round times and clocks it
	private string Finish(float round1, float round2, float round3)
	{
		StartPlaying();
		Game.hours.transform.Rotate(0, 0, 100);
		Game.minutes.transform.Rotate(0, 0, 180);
		Game.seconds.transform.Rotate(0, 0, 270);
		Game.roundNum = 3;
		Game.round1Time = round1;
		Game.round2Time = round2;
		// The third round's time sits in the running timer, so the total is round1 + round2 +
		// round3; 10, 12 and 13 give 35.0.
		Game.timer = round3;
		return Run("ClockIt");
	}

	[Fact]
	public void TitleScreen_NewPlayerReadsNotYet_ReturningPlayerReadsBest()
	{
		Assert.Equal("00.0", Shown("labelTime"));
		Assert.Equal("1 / 3", Shown("labelRound"));
		Assert.EndsWith("(hidden)", Shown("labelLastRoundTime"));
		Assert.EndsWith("(hidden)", Shown("labelLastRoundName"));
		Assert.Equal("hidden", Shown("panelGameOver"));
		Assert.Equal("Best Time: Not Yet", Shown("labelTitleBestTime"));
		// With no saved best, the test expects the defaults 297.7 and F to be written to the file.
		Assert.Equal(297.7f, PlayerPrefs.GetFloat("bestTime"));
		Assert.Equal("F", PlayerPrefs.GetString("bestGrade"));

		PlayerPrefs.SetFloat("bestTime", 45.3f);
		PlayerPrefs.SetString("bestGrade", "B+");
		Run("PlayAgain");
		Assert.Equal("Best Time: 45.3 (B+)", Shown("labelTitleBestTime"));

		// a best under 3 s can't be, so the player starts anew
		PlayerPrefs.SetFloat("bestTime", 2.9f);
		Run("PlayAgain");
		Assert.Equal("Best Time: Not Yet", Shown("labelTitleBestTime"));
		Assert.Equal(297.7f, PlayerPrefs.GetFloat("bestTime"));
	}

	[Fact]
	public void Difficulty_ShowsTheTutorialUnlessSeasoned_AndSetsTheButtonRange()
	{
		Run("SetDifficultyHard");
		Assert.Equal("playing", Shown("tweenTutorial"));
		Assert.False(Game.isCountingDown);
		Assert.Equal(-9, Game.curDiffMin);
		Assert.Equal(9, Game.curDiffMax);

		Run("PlayAgain");
		Game.bestTime = 50;
		// Setting both values keeps the tutorial from being chosen at random in this test.
		Game.tutorialChance = 0;
		Run("SetDifficultyNormal");
		Assert.Equal("playing", Shown("tweenTutorial"));

		Run("PlayAgain");
		Game.bestTime = 50;
		Game.tutorialChance = 1;
		Run("SetDifficultyNormal");
		Assert.Equal("stopped", Shown("tweenTutorial"));
		Assert.True(Game.isCountingDown);

		// easy numbers run from -3 up to, not including, 3
		Run("PlayAgain");
		StartPlaying();
		// With six equally likely values, the chance that 300 rolls miss one of them is about 6 ×
		// (5/6)^300, far too small to matter. Random.Range leaves out its max, so 3 never comes.
		int[] numbers = Enumerable.Range(0, 300).Select(roll => { Run("ChangeButton1"); return int.Parse(Game.button1.Text); }).Distinct().OrderBy(n => n).ToArray();
		Assert.Equal(new[] { -3, -2, -1, 0, 1, 2 }, numbers);
	}

	[Fact]
	public void CountDown_ThreeTwoOneGo_ThenTheGameRuns()
	{
		Run("StartCountDown");
		// Timeline in frames after StartCountDown: 3 by frame 8, 2 at frame 58, 1 at frame 108 and
		// GO at frame 158. At 0.02 s a frame, 50 frames are one second.
		Assert.Contains("sound: audioCountDown", Run("wait 8"));
		Assert.Equal("3", Shown("labelCountDown"));
		Assert.Equal("playing", Shown("tweenCountDown"));
		Run("wait 49");
		Assert.Equal("3", Shown("labelCountDown"));
		Run("wait 1");
		Assert.Equal("2", Shown("labelCountDown"));
		Run("wait 50");
		Assert.Equal("1", Shown("labelCountDown"));
		Assert.False(Game.isPlaying);
		Assert.Contains("sound: audioCountDownGo", Run("wait 50"));
		Assert.Equal("GO", Shown("labelCountDown"));
		Assert.True(Game.isPlaying);
		Assert.Equal(1, Game.roundNum);
		Assert.Equal("hidden", Shown("panelTutorial"));
		foreach (string button in new[] { "button1", "button2", "button3", "button4" })
		{
			Assert.Matches("^-?[0-2] (red|yellow|green)$", Shown(button));
		}
		Run("wait 10");
		// 10 frames of 0.02 s each make 0.2 s.
		Assert.Equal("0.2", Shown("labelTime"));
	}

	[Fact]
	public void Spin_HoldingTurnsTheHand_LettingGoLatchesItInItsWindow()
	{
		StartPlaying();
		Game.button1.Text = "6";
		Game.button1.gameObject.tag = "red";
		// With the button at 6, the test expects fifty frames held to turn the hours hand to 100°,
		// inside its 90 to 120 window.
		Assert.Contains("sound: audioTick", Run("Button1", "wait 50"));
		Assert.Equal("on, angle 100.0", Shown("hours"));

		// Letting go with the hand inside its window latches it, plays its particle and sound,
		// grays its label and rerolls the button's colour away from red.
		string latched = Run("ChangeButton1");
		Assert.Contains("particle: particleRed", latched);
		Assert.Contains("sound: audioHours", latched);
		Assert.True(Game.hoursIsSet);
		Assert.EndsWith("(gray)", Shown("labelHours"));
		Assert.Contains(Game.button1.gameObject.tag, new[] { "yellow", "green" });

		// a latched hand no longer turns, and its particle plays once a round
		Game.button2.Text = "6";
		Game.button2.gameObject.tag = "red";
		Assert.DoesNotContain("particleRed", Run("Button2", "wait 10", "ChangeButton2"));
		Assert.Equal("on, angle 100.0", Shown("hours"));

		// With hours already latched, the other two hands are turned into their windows, and the
		// next letting go is expected to switch ClockItGO on.
		Game.minutes.transform.Rotate(0, 0, 180);
		Game.seconds.transform.Rotate(0, 0, 270);
		Assert.Equal("off, angle 0.0", Shown("ClockItGO"));
		Run("ChangeButton3");
		Assert.Equal("on, angle 0.0", Shown("ClockItGO"));
	}

	[Fact]
	public void ClockIt_WithEveryHandInItsWindow_MovesToTheNextRound()
	{
		StartPlaying();
		Game.hours.transform.Rotate(0, 0, 100);
		Game.minutes.transform.Rotate(0, 0, 180);
		Game.seconds.transform.Rotate(0, 0, 200);
		Game.timer = 12.34f;

		// one hand out: nothing happens
		Assert.Equal("", Run("ClockIt"));
		Assert.Equal("1 / 3", Shown("labelRound"));

		// 200 + 70 = 270, inside the seconds window.
		Game.seconds.transform.Rotate(0, 0, 70);
		Run("ChangeButton4");
		Assert.Contains("sound: audioClockIt", Run("ClockIt"));
		Assert.Equal("off, angle 0.0", Shown("ClockItGO"));
		// 12.34 is shown to one decimal, as 12.3.
		Assert.Equal("12.3", Shown("labelLastRoundTime"));
		Assert.Equal("playing", Shown("tweenLastRoundColorTime"));
		Assert.Equal("2 / 3", Shown("labelRound"));
		Assert.Equal(0, Game.timer);
		Assert.Equal(12.34f, Game.round1Time);
		Assert.DoesNotContain("(gray)", Shown("labelHours") + Shown("labelMinutes") + Shown("labelSeconds"));

		Run("TurnOffLastRoundLabels");
		Assert.EndsWith("(hidden)", Shown("labelLastRoundTime"));
		Assert.Equal("stopped", Shown("tweenLastRoundColorTime"));

		// The new round's targets are overwritten so that the hands, which this test expects to
		// stay where they were turned, fall in their windows again.
		Game.hoursTargetRange = new Vector2(90, 120);
		Game.minutesTargetRange = new Vector2(178, 188);
		Game.secondsTargetRange = new Vector2(268, 278);
		Run("ClockIt");
		Assert.Equal("3 / 3", Shown("labelRound"));
	}

	[Fact]
	public void Finish_ShowsTheGradedGameOverAndStoresTheBest()
	{
		string shown = Finish(10, 12, 13);
		Assert.Equal("shown", Shown("panelGameOver"));
		Assert.Equal("10.0 | 12.0 | 13.0", Shown("labelGameOverTimes"));
		Assert.Equal("35.0", Shown("labelGameOverFinal"));
		Assert.Equal("A", Shown("labelGrade"));
		Assert.Equal("35.0", Shown("labelGameOverBest"));
		Assert.Equal("button1 off, button2 off, button3 off, button4 off", Shown("toggleAtGameOver"));
		Assert.Equal("playing", Shown("tweenGameOverMenu"));
		Assert.Equal(35f, PlayerPrefs.GetFloat("bestTime"));
		Assert.Equal("A", PlayerPrefs.GetString("bestGrade"));
		Assert.Contains("google play: signed in", shown);
	}

	[Fact]
	public void Finish_StoresTheBestOnlyWhenLower()
	{
		// A 45 s game (15 × 3) is worse than the saved 35, so the best and its grade stay as they
		// were.
		PlayerPrefs.SetFloat("bestTime", 35f);
		PlayerPrefs.SetString("bestGrade", "A");
		Run("PlayAgain");
		Finish(15, 15, 15);
		Assert.Equal("B+", Shown("labelGrade"));
		Assert.Equal("35.0 (A)", Shown("labelGameOverBest"));
		Assert.Equal(35f, PlayerPrefs.GetFloat("bestTime"));
		Assert.Equal("A", PlayerPrefs.GetString("bestGrade"));

		Run("PlayAgain");
		// 30 beats 35, so both the time and its grade A+ are stored.
		Finish(10, 10, 10);
		Assert.Equal("30.0 (A+)", Shown("labelGameOverBest"));
		Assert.Equal(30f, PlayerPrefs.GetFloat("bestTime"));
		Assert.Equal("A+", PlayerPrefs.GetString("bestGrade"));
	}

	[Theory]
	[InlineData(30f, "A+")]
	[InlineData(35f, "A")]
	[InlineData(40f, "A-")]
	[InlineData(50f, "B+")]
	[InlineData(60f, "B")]
	[InlineData(70f, "B-")]
	[InlineData(80f, "C+")]
	[InlineData(90f, "C")]
	[InlineData(100f, "C-")]
	[InlineData(110f, "D+")]
	[InlineData(120f, "D")]
	[InlineData(130f, "D-")]
	[InlineData(130.1f, "F")]
	public void Finish_GradesEachTotalUpToItsEdge(float total, string grade)
	{
		// Putting the whole total in round 1 tests each grade edge exactly; 130.1, just past the
		// D- edge, is expected to give F.
		Finish(total, 0, 0);
		Assert.Equal(grade, Shown("labelGrade"));
	}

	[Fact]
	public void TimeOut_EndsTheGameUngraded()
	{
		StartPlaying();
		// The timer is set so that a single frame runs it out.
		Game.timer = 99.9f;
		string shown = Run("wait 1");
		Assert.False(Game.isPlaying);
		Assert.Equal("shown", Shown("panelGameOver"));
		Assert.Equal("", Shown("labelTime"));
		Assert.Equal("NOPE", Shown("labelGrade"));
		Assert.Equal("NUH UH", Shown("labelGameOverFinal"));
		Assert.Contains(Shown("labelGameOverTimes"), new[] { "YOU | DIDN'T | TRY.", "MAYBE | NEXT | TIME?", "TOO | SLOW, | YO!", "DID | YOU | TRY?" });
		Assert.Equal("LOL", Shown("labelGameOverBest"));
		// A timed-out game leaves the stored defaults untouched.
		Assert.Equal(297.7f, PlayerPrefs.GetFloat("bestTime"));
		Assert.Equal("F", PlayerPrefs.GetString("bestGrade"));
		Assert.Contains("google play: signed in", shown);
	}

	[Fact]
	public void PlayAgainAndBack_ReloadTheTitleWithTheNewBest()
	{
		Finish(10, 12, 13);
		HandMovement played = Game;
		Run("PlayAgain");
		// PlayAgain reaches the engine's load hook, which builds a new script object.
		Assert.NotSame(played, Game);
		Assert.Equal("Best Time: 35.0 (A)", Shown("labelTitleBestTime"));
		Assert.Equal("hidden", Shown("panelGameOver"));

		HandMovement title = Game;
		Run("Escape");
		Assert.NotSame(title, Game);

		// the example started again
		Assert.Equal("Best Time: 35.0 (A)", new Engine().Game.labelTitleBestTime.Text);
	}

	[Fact]
	public void Targets_WindowsFollowTheTargets_AndHourZeroReadsTwelve()
	{
		bool sawTwelve = false;
		// Scenes are reloaded until a zero hour target turns up, or at most 1000 times. The
		// windows are expected at 30h to 30h+30 for hours and 6m−2 to 6m+8 for minutes and
		// seconds; minute 15, for example, gives 88 to 98.
		for (int scene = 0; scene < 1000 && !sawTwelve; scene++)
		{
			Run("PlayAgain");
			int hour = Game.newHoursTarget;
			Assert.Equal(new Vector2(hour * 30, hour * 30 + 30), Game.hoursTargetRange);
			Assert.Equal(new Vector2(Game.newMinutesTarget * 6 - 2, Game.newMinutesTarget * 6 + 8), Game.minutesTargetRange);
			Assert.Equal(new Vector2(Game.newSecondsTarget * 6 - 2, Game.newSecondsTarget * 6 + 8), Game.secondsTargetRange);
			Assert.Equal(hour == 0 ? "12" : hour.ToString("00"), Game.labelHours.Text);
			Assert.Equal(Game.newMinutesTarget.ToString("00"), Game.labelMinutes.Text);
			Assert.Equal(Game.newSecondsTarget.ToString("00"), Game.labelSeconds.Text);
			sawTwelve = hour == 0;
		}
		Assert.True(sawTwelve);
	}

	[Fact]
	public void Targets_WindowTakesItsLowerEdgeButNotItsUpper()
	{
		StartPlaying();
		// 120 is the upper edge and must not latch; turning back 30° to the lower edge, 90, must
		// latch.
		Game.hours.transform.Rotate(0, 0, 120);
		Run("ChangeButton1");
		Assert.False(Game.hoursIsSet);
		Game.hours.transform.Rotate(0, 0, -30);
		Run("ChangeButton1");
		Assert.True(Game.hoursIsSet);

		// minute 0 reaches below 0, so a hand at 0 is in
		Game.minutesTargetRange = new Vector2(-2, 8);
		Run("ChangeButton1");
		Assert.True(Game.minutesIsSet);
	}

	[Fact]
	public void Reroll_NeverGivesTheColourOfALatchedHand()
	{
		StartPlaying();
		// With the red (hours) and yellow (minutes) hands latched, green is the only colour left,
		// so every one of the 50 rolls must give it.
		Game.hoursIsSet = true;
		Game.minutesIsSet = true;
		for (int roll = 0; roll < 50; roll++)
		{
			Run("ChangeButton2");
			Assert.Equal("green", Game.button2.gameObject.tag);
			Assert.Equal(Color.green, Game.button2.TextColor);
		}
	}

	[Theory]
	[InlineData("Leaders", "leaderboard YOUR_LEADERBOARD_ID: no scores", "leaderboard YOUR_LEADERBOARD_ID: 350")]
	[InlineData("Awards", "achievements: unlocked ; incremented", "achievements: unlocked YOUR_ACHIEVEMENT_ID_STEADY_LOSER, YOUR_ACHIEVEMENT_ID_PHENOMENAL_GRADER, YOUR_ACHIEVEMENT_ID_OUT_OF_ALPHA; "
		+ "incremented YOUR_ACHIEVEMENT_ID_API_REQUESTS 1, YOUR_ACHIEVEMENT_ID_ADVANCED_PLAYER 1, YOUR_ACHIEVEMENT_ID_FREQUENT_PLAYER 1, YOUR_ACHIEVEMENT_ID_LONG_TERM_PLAYER 1")]
	public void LeadersAndAwards_SignInFirst_ThenShowWhatSignedInGamesEarned(string screen, string signedOutGame, string signedInGame)
	{
		// The first press signs in and writes only that line.
		Assert.Equal("google play: signed in", Run(screen).Trim());
		// The first game is played signed out and the test expects it to record nothing. That game
		// signs in again, as Finish_ShowsTheGradedGameOverAndStoresTheBest shows, so the second
		// game's 35.0 total is recorded and expected on the board as 350.
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
		Finish(10, 12, 13);
		Assert.Equal(signedOutGame, Run(screen).Trim());
		Run("PlayAgain");
		Finish(10, 12, 13);
		Assert.Equal(signedInGame, Run(screen).Trim());
	}

	[Theory]
	[InlineData(45f, "unlocked YOUR_ACHIEVEMENT_ID_STEADY_LOSER, YOUR_ACHIEVEMENT_ID_OUT_OF_ALPHA; incremented YOUR_ACHIEVEMENT_ID_ADVANCED_GRADER 1,")]
	[InlineData(85f, "unlocked YOUR_ACHIEVEMENT_ID_STEADY_LOSER, YOUR_ACHIEVEMENT_ID_OUT_OF_ALPHA; incremented YOUR_ACHIEVEMENT_ID_DECENT_GRADER 1,")]
	[InlineData(115f, "unlocked YOUR_ACHIEVEMENT_ID_STEADY_LOSER, YOUR_ACHIEVEMENT_ID_OUT_OF_ALPHA; incremented YOUR_ACHIEVEMENT_ID_NEWBIE_GRADER 1,")]
	[InlineData(135f, "unlocked YOUR_ACHIEVEMENT_ID_OUT_OF_ALPHA; incremented YOUR_ACHIEVEMENT_ID_ADVANCED_PLAYER 1,")]
	public void Awards_FollowTheTotal(float total, string earned)
	{
		GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
		Finish(total, 0, 0);
		// StartsWith is used because further increments follow the one named in the data.
		Assert.StartsWith("achievements: " + earned, Run("Awards"));
	}
}
