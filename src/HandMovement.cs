using System;
using UnityEngine;
using System.Text;
using SA.Pattern;

public class HandMovement : MonoBehaviour
{
	public dfButton button1;
	public dfButton button2;
	public dfButton button3;
	public dfButton button4;

	public dfLabel labelHours;
	public dfLabel labelMinutes;
	public dfLabel labelSeconds;

	// the clock hands
	public GameObject hours;
	public GameObject minutes;
	public GameObject seconds;

	// bools used to tell what hands are active and what hands have been set, as well as what difficulty is selected
	public bool hoursActive;
	public bool minutesActive;
	public bool secondsActive;
	public bool hoursIsSet;
	public bool minutesIsSet;
	public bool secondsIsSet;

	// values for the current hand speed and the current difficulty range (min and max)
	public float curSpeed;
	public int curDiffMin;
	public int curDiffMax;
	public string difficulty = "easy";
	public int easyDiffMin = -4;
	public int easyDiffMax = 4;
	public int normalDiffMin = -7;
	public int normalDiffMax = 7;
	public int hardDiffMin = -10;
	public int hardDiffMax = 10;

	// vectors used for the initial and target times
	public Vector2 hoursTargetRange;
	public Vector2 minutesTargetRange;
	public Vector2 secondsTargetRange;

	// ints used for the initial and target times
	public int newHoursTarget;
	public int newMinutesTarget;
	public int newSecondsTarget;

	// particles
	public ParticleSystem particleRed;
	public ParticleSystem particleYellow;
	public ParticleSystem particleGreen;
	public bool playedRedParticle;
	public bool playedYellowParticle;
	public bool playedGreenParticle;


	// gameobjects
	public GameObject ClockItGO;
	public GameObject arrow1;
	public GameObject arrow2;

	// Audio source
	public AudioSource audioSource;		// our sounds
	
	// Audio Clips
	public AudioClip audioHours;		// sound for setting the hours
	public AudioClip audioMinutes;		// sound for setting the minutes
	public AudioClip audioSeconds;		// sound for setting the seconds
	public AudioClip audioClockIt;		// sound for clocking the entire hand set
	public AudioClip audioCountDown;	// sound for ticking off numbers for the start of the game
	public AudioClip audioCountDownGo;	// sound for GO! at the start of the game
	public AudioClip audioTick;			// sound that plays while a hand is spinning

	// our in-game words, etc
	public dfLabel labelTime;
	public dfLabel labelRound;

	// our gameover screen labels
	public dfLabel labelGameOverTimes;
	public dfLabel labelGameOverFinal;
	public dfLabel labelGameOverBest;
	public dfLabel labelLastRoundTime;
	public dfLabel labelLastRoundName;
	public dfLabel labelGrade;
	public dfLabel labelTitleBestTime;

	// ints for managing rounds and rounds' scores
	public int roundNum;
	public float round1Time;
	public float round2Time;
	public float round3Time;
	public float finalTime;

	// floats for managing total time and best time
	public float bestTime;
	public string bestGrade;

	// floats and bools for managing score and whether we're still playing
	public float timer;
	public bool isPlaying;

	// tween for the gameover menu
	public dfPanel panelGameOver;
	public GameObject[] toggleAtGameOver;
	public dfTweenVector3 tweenGameOverMenu;

	// tweens for the last round labels
	public dfTweenColor32 tweenLastRoundBackgroundTime;
	public dfTweenColor32 tweenLastRoundColorTime;
	public dfTweenColor32 tweenLastRoundBackgroundName;
	public dfTweenColor32 tweenLastRoundColorName;

	// chance for a new player to see the tutorial
	public int tutorialChance;

	// tutorial tween (slides in)	
	public dfTweenVector3 tweenTutorial;


	// countdown
	private float countDownTime;	// float for the start of the game countdown
	
	public dfLabel labelCountDown;
	public dfTweenFloat tweenCountDown;
	private int countDownStep;
	public bool isCountingDown;

	// tick sounds
	public float tickTimer;

	// tutorial panel
	public dfPanel panelTutorial;

	// sets up our initial numbers and sets everything else in its place
	void Start ()
	{
		// prep the countdown timer so it starts shortly
		countDownTime = 3.15f;

		// top left round time indicator
		labelLastRoundTime.IsVisible = false;
		labelLastRoundName.IsVisible = false;

		// prep the round counter
		labelTime.Text = "00.0";
		labelRound.Text = "1 / 3";

		// These assignments override the field initializers and any inspector values every time
		// the scene starts.
		easyDiffMin = -3;
		easyDiffMax = 3;
		normalDiffMin = -6;
		normalDiffMax = 6;
		hardDiffMin = -9;
		hardDiffMax = 9;

		// get the initial clock hand times
		SetTargetRanges();

		// getting our game data saved to the device via PlayerPrefs
		bestGrade = PlayerPrefs.GetString("bestGrade");
		if (bestGrade == null || bestGrade == String.Empty)
		{
			// new player! tell them so
			PlayerPrefs.SetString("bestGrade", "F");
			bestGrade = "F";
		}

		bestTime = PlayerPrefs.GetFloat("bestTime");

		labelTitleBestTime.Text = "Best Time: " + bestTime.ToString("N1") + " (" + bestGrade + ")";
		// A stored best below 3 seconds, including the 0 that GetFloat returns when no key exists,
		// is replaced with the 297.7 marker. The title then reads "Not Yet".
		if (bestTime < 3)
		{
			// an impossibly low (or missing) best time, so set the player back to where they started
			PlayerPrefs.SetFloat("bestTime", 297.7f);
			bestTime = 297.7f;
			labelTitleBestTime.Text = "Best Time: Not Yet";
		}

		// new player! so they know they're indeed new!
		if (bestTime == 297.7f)
		{
			labelTitleBestTime.Text = "Best Time: Not Yet";
		}

		// get the tutorial chance (determines whether the tutorial is shown after a difficulty is picked)
		tutorialChance = UnityEngine.Random.Range(0, 2);

		// hide the gameover menu
		panelGameOver.IsVisible = false;
	}

	// when a difficulty option is selected, start the countdown
	public void StartCountDown()
	{
		// this'll start up the countdown, for reals
		isCountingDown = true;

	}

	// actual game start
	public void StartGame()
	{
		// get new starting target times
		SetTargetRanges();
		
		// some bools we need to use
		hoursIsSet = false;
		minutesIsSet = false;
		secondsIsSet = false;
		
		// make sure all the bool are back to default so we can properly start the game
		hoursActive = false;
		minutesActive = false;
		secondsActive = false;
		playedRedParticle = false;
		playedYellowParticle = false;
		playedGreenParticle = false;
		
		// undoe the gray number labels
		labelHours.Color = Color.white;
		labelMinutes.Color = Color.white;
		labelSeconds.Color = Color.white;

		// get the buttons all ready
		ChangeButton1 ();
		// Rolling each button here gives all four a number and a color for the new round. This
		// must run after the IsSet flags are cleared, or the reroll would skip colors.
		ChangeButton2 ();
		ChangeButton3 ();
		ChangeButton4 ();
		
		// round 1!
		roundNum = 1;
		
		// yeah, we're playing!
		isPlaying = true;

		// hide the tutorial panel
		panelTutorial.IsVisible = false;
	}

	// set the diffculty :D!
	public void SetDifficultyEasy()
	{
		// actual difficulty level
		difficulty = "easy";

		// min and max
		curDiffMin = easyDiffMin;
		curDiffMax = easyDiffMax;

		// Only a player whose best is under 60 seconds, on a coin flip of tutorialChance, skips
		// straight to the countdown. A player still holding the 297.7 marker always sees the
		// tutorial.
		if (bestTime < 60 && tutorialChance > 0)
		{
			// seasoned player, so START A COUNTDOWN
			StartCountDown();
		}
		else
		{
			tweenTutorial.Play();
		}
	}

	public void SetDifficultyNormal()
	{
		// actual difficulty level
		difficulty = "normal";

		// min and max
		curDiffMin = normalDiffMin;
		curDiffMax = normalDiffMax;

		if (bestTime < 60 && tutorialChance > 0)
		{
			// seasoned player, so START A COUNTDOWN
			StartCountDown();
		}
		else
		{
			tweenTutorial.Play();
		}
	}

	public void SetDifficultyHard()
	{
		// actual difficulty level
		difficulty = "hard";

		// min and max
		curDiffMin = hardDiffMin;
		curDiffMax = hardDiffMax;

		if (bestTime < 60 && tutorialChance > 0)
		{
			// seasoned player, so START A COUNTDOWN
			StartCountDown();
		}
		else
		{
			tweenTutorial.Play();
		}
	}

	// this sets our initial target times for the clock hands to get to and display above them
	// it's in a function so we can run it separately from the Start function since we're gonna use
	// this again at the end of a round to refresh the times
	void SetTargetRanges()
	{
		// hours
		newHoursTarget = UnityEngine.Random.Range (0, 12);
		// The hour target covers a 30 degree slice starting at the target hour times 30. For
		// example, a target of 3 gives the range 90 to 120, and the check treats the lower bound
		// as inclusive and the upper as exclusive.
		hoursTargetRange = new Vector2 (newHoursTarget * 30, newHoursTarget * 30 + 30);
		
		// minutes
		newMinutesTarget = UnityEngine.Random.Range (0, 60);
		// The minute target allows a 10 degree window around the target times 6, from 2 degrees
		// below to 8 above. For example, minute 10 gives 58 to 68. For minute 0 the lower bound is
		// -2, and since eulerAngles.z is reported in 0 to 360, any angle below 8 passes.
		minutesTargetRange = new Vector2 (newMinutesTarget * 6 - 2, newMinutesTarget * 6 + 8);
		
		// seconds
		newSecondsTarget = UnityEngine.Random.Range (0, 60);
		// Seconds use the same window as minutes. For example, second 59 gives 352 to 362.
		secondsTargetRange = new Vector2 (newSecondsTarget * 6 - 2, newSecondsTarget * 6 + 8);
		
		// update the numbers!
		
		// hours, properly accounting for 12 in the hours
		if (newHoursTarget == 0)
		{
			// account for the issue of twelve being at 0 index
			labelHours.Text = "12";
		}
		else if (newHoursTarget > 0 && newHoursTarget < 10)
		{
			// properly account for the 0 preposition (dudnt need to for how game works, just made it more interesting and game-like)
			labelHours.Text = "0" + newHoursTarget.ToString();
		}
		else
		{
			// for normal alpha-numerics
			labelHours.Text = newHoursTarget.ToString();
		}
		
		// minutes, seconds
		
		// always account for the 0 perposition, as 00 will be the start of the minute/second hand
		if (newMinutesTarget < 10)
		{
			labelMinutes.Text = "0" + newMinutesTarget.ToString();
		}
		else
		{
			labelMinutes.Text = newMinutesTarget.ToString();
		}
		
		if (newSecondsTarget < 10)
		{
			labelSeconds.Text = "0" + newSecondsTarget.ToString();
		}
		else
		{
			labelSeconds.Text = newSecondsTarget.ToString();
		}
	}
	
	// this function (which is called when the hidden clockit button is pressed) handles clocking the set
	public void ClockIt()
	{
		// the hours
		if (hours.transform.eulerAngles.z >= hoursTargetRange.x)
		{
			if (hours.transform.eulerAngles.z < hoursTargetRange.y)
			{	
				// the minutes
				if (minutes.transform.eulerAngles.z >= minutesTargetRange.x)
				{
					if (minutes.transform.eulerAngles.z < minutesTargetRange.y)
					{	
						// the seconds
						if (seconds.transform.eulerAngles.z >= secondsTargetRange.x)
						{
							if (seconds.transform.eulerAngles.z < secondsTargetRange.y)
							{
								// we've set the entire set correctly, so now we're gonna move on to the next round

								// new hand target sets!
								// get new starting target times
								SetTargetRanges();
								
								// some bools we need to use
								hoursIsSet = false;
								minutesIsSet = false;
								secondsIsSet = false;
								
								// make sure all the bool are back to default so we can properly start the game
								hoursActive = false;
								minutesActive = false;
								secondsActive = false;
								playedRedParticle = false;
								playedYellowParticle = false;
								playedGreenParticle = false;
								
								// undoe the gray number labels
								labelHours.Color = Color.white;
								labelMinutes.Color = Color.white;
								labelSeconds.Color = Color.white;

								// hide the button that let's 'em clockit now ;)
								ClockItGO.SetActive(false);

								// sound!
								audioSource.PlayOneShot(audioClockIt);

								// we're onto the next round, so we need to display the clock it time for the round the player has just done,
								// update the round number, and then reset the time so the next round's time is what we want to display for the next
								// round clockit

								// let's go from round 1 to 2
								if (roundNum == 1)
								{
									// round 1 clockit, so the next round's now gonna be round 2
									// show the round 1 time
									labelLastRoundTime.IsVisible = true;
									// The just-finished round time is shown before the timer is
									// reset to 0 below. Reversing the two would display 0.0.
									labelLastRoundTime.Text = timer.ToString("N1");

									// start the tweens for the last round time labels
									tweenLastRoundColorTime.Play();
									tweenLastRoundBackgroundTime.Play();

									// show the next round name
									labelLastRoundName.Text = "Round 2";

									// update hud round
									labelRound.Text = "2 / 3";
									
									// save our round 1 time so we can show it at the end of the game :)
									round1Time = timer;

									// move onto the next round
									timer = 0;

									// round 2 now
									roundNum = 2;
								}
								else if (roundNum == 2)
								{
									// show the round 2 time
									labelLastRoundTime.IsVisible = true;
									labelLastRoundTime.Text = timer.ToString("N1");

									// start the tweens for the last round time labels
									tweenLastRoundColorTime.Play();
									tweenLastRoundBackgroundTime.Play();
									
									// show the next round name
									labelLastRoundName.Text = "Round 3";

									// update hud round
									labelRound.Text = "3 / 3";

									// save our round 2 time so we can show it at the end of the game :)
									round2Time = timer;
									
									// move onto the next round
									timer = 0;
									
									// round 3 now
									roundNum = 3;
								}
								else
								{
									// game over
									// but first, save the round time!
									round3Time = timer;	

									// calculate final time
									finalTime = round1Time + round2Time + round3Time;
									
									// A normal finish passes false, so grading and achievements
									// run. Only the timer cap passes true.
									SetGameOver(false);
								}
							}
						}
					}
				}
			}
		}
	}

	// this function will toggle game over and display the win (or loss) screen
	void SetGameOver(bool timeRanOut)
	{
		// activate the panel to show the gameover screen
		panelGameOver.IsVisible = true;
		
		// that's it, isPlaying = false so no further action can be done
		isPlaying = false;
		
		// Every object in toggleAtGameOver is deactivated, whether the game ended by a finish or a
		// timeout.
		foreach (GameObject gameobject in toggleAtGameOver)
		{
			gameobject.SetActive(false);
		}

		// if time didn't run out, display the stats
		if (!timeRanOut)
		{
			// set the letter grade
			if (finalTime <= 30)
			{
				labelGrade.Text = "A+";
			}
			else if (finalTime > 30 && finalTime <= 35)
			{
				labelGrade.Text = "A";
			}
			else if (finalTime > 35 && finalTime <= 40)
			{
				labelGrade.Text = "A-";
			}
			else if (finalTime > 40 && finalTime <= 50)
			{
				labelGrade.Text = "B+";
			}
			else if (finalTime > 50 && finalTime <= 60)
			{
				labelGrade.Text = "B";
			}
			else if (finalTime > 60 && finalTime <= 70)
			{
				labelGrade.Text = "B-";
			}
			else if (finalTime > 70 && finalTime <= 80)
			{
				labelGrade.Text = "C+";
			}
			else if (finalTime > 80 && finalTime <= 90)
			{
				labelGrade.Text = "C";
			}
			else if (finalTime > 90 && finalTime <= 100)
			{
				labelGrade.Text = "C-";
			}
			else if (finalTime > 100 && finalTime <= 110)
			{
				labelGrade.Text = "D+";
			}
			else if (finalTime > 110 && finalTime <= 120)
			{
				labelGrade.Text = "D";
			}
			else if (finalTime > 120 && finalTime <= 130)
			{
				labelGrade.Text = "D-";
			}
			else
			{
				labelGrade.Text = "F";
			}

			// update best time
			if (finalTime < bestTime)
			{
				PlayerPrefs.SetFloat("bestTime", finalTime);
				// The grade saved with the best time is the one just written to labelGrade above,
				// so the grading must run first.
				PlayerPrefs.SetString("bestGrade", labelGrade.Text);
			}


#region google play achievements

				// check if the player has connected to gpgames services
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) 
			{
				// Unlock Steady Loser (0-130, only 3 grades)
				if (finalTime <= 130)
				{
					GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_STEADY_LOSER");
				}
				
				// Increment Newbie Grader (100+, one grade)
				if (finalTime > 100 && finalTime <= 130)
				{
					GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_NEWBIE_GRADER", 1);
				}
				
				// Increment Decent Grader(71+, one more grade)
				if (finalTime > 70 && finalTime <= 100)
				{
					GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_DECENT_GRADER", 1);
				}
				
				// Increment Advanced Grader (whatever best could be, and one more grade)
				if (finalTime > 40 && finalTime <= 70)
				{
					GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_ADVANCED_GRADER", 1);
				}
				
				// Unlock/Increment Phenomenal Grader (40 or less)
				if (finalTime <= 40)
				{
					GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_PHENOMENAL_GRADER");
					GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_API_REQUESTS", 1);
				}
				
				// submit score to leaderboards
				GooglePlayManager.Instance.SubmitScoreById("YOUR_LEADERBOARD_ID", Convert.ToInt64(finalTime * 10) );
			}

#endregion

			// game over times
			labelGameOverTimes.Text = round1Time.ToString("N1") + "\n" + round2Time.ToString("N1") + "\n" + round3Time.ToString("N1");
			labelGameOverFinal.Text = finalTime.ToString("N1");

			// display the final time as best if the player is still a noob
			if (bestTime == 297.7f)
			{
				labelGameOverBest.Text = finalTime.ToString("N1");
			}
			else
			{
				// pick up the best saved above, so a new record shows as the best
				bestTime = PlayerPrefs.GetFloat("bestTime");
				bestGrade = PlayerPrefs.GetString("bestGrade");
				labelGameOverBest.Text = bestTime.ToString("N1") + " (" + bestGrade + ")";
			}
		}
		else
		{
			// if time ran out

			// display the sarcastic "nope" screen
			labelGrade.Text = "NOPE";
			labelGameOverFinal.Text = "NUH UH";
			// The integer Range(0, 4) yields 0 through 3, one per message below.
			int nopeRand = UnityEngine.Random.Range(0, 4);
			if (nopeRand == 0)
			{
				labelGameOverTimes.Text = "YOU\nDIDN'T\nTRY.";
			}
			if (nopeRand == 1)
			{
				labelGameOverTimes.Text = "MAYBE\nNEXT\nTIME?";
			}
			if (nopeRand == 2)
			{
				labelGameOverTimes.Text = "TOO\nSLOW,\nYO!";
			}
			if (nopeRand == 3)
			{
				labelGameOverTimes.Text = "DID\nYOU\nTRY?";
			}
			
			// display a labelGameOverBest as LOL is the player is still a noob
			if (bestTime == 297.7f)
			{
				labelGameOverBest.Text = "LOL";
			}
			else
			{
				labelGameOverBest.Text = bestTime.ToString("N1") + " (" + bestGrade + ")";
			}
		}
		

		// play the tween to show the game over screen
		tweenGameOverMenu.Play();



		#region google play achievements, non dependant on an actual grade or finaltime
		
		// check if the player has connected to gpgames services
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) 
		{
			// Unlock Out of Alpha
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_OUT_OF_ALPHA");
			
			// Increment Advanced Player
			GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_ADVANCED_PLAYER", 1);
			
			// Increment Frequent Player
			GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_FREQUENT_PLAYER", 1);
			
			// Increment Long Term Player
			GooglePlayManager.Instance.IncrementAchievementById("YOUR_ACHIEVEMENT_ID_LONG_TERM_PLAYER", 1);
		}
		
		#endregion
		else
		{
			// reset player's connection to gpgames services if we've signed out that it tried to auto sign in
			GooglePlayConnection.Instance.Connect();
		}

		// calculate a chance for an ad to be shown at the end of a game. Interstitial Time ;)
		int adChance = UnityEngine.Random.Range(0, 2);
		
		// Range(0, 2) yields 0 or 1, so an interstitial is requested on about half of the game
		// overs.
		if (adChance == 0)
		{
			// show the ad if we're at the 0 chance mark
			AndroidAdMob.Client.StartInterstitialAd();
		}

	}
	
	// disable the last round labels
	public void TurnOffLastRoundLabels()
	{
		// stop the tweens
		tweenLastRoundColorTime.Stop();
		tweenLastRoundBackgroundTime.Stop();

		labelLastRoundTime.IsVisible = false;
	}

	// this is always gonna be updated
	void Update ()
	{
		// android back button reloads the game scene / or displays an ad
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// calculate a chance for an ad to be shown at the end of a game. Interstitial Time ;)
			int adChance = UnityEngine.Random.Range(0, 2);
			
			if (adChance == 0)
			{
				// show the ad if we're at the 0 chance mark
				AndroidAdMob.Client.StartInterstitialAd();
			}
			
			// just reload the game scene since we'll only be on game scene at gameover
			Application.LoadLevel(Application.loadedLevel);
		}

	}

	// this does all the main stuff that's machine speed independent
	void FixedUpdate ()
	{
		if (isPlaying)
		{
			// Each round is capped just under 100 seconds. Reaching 99.9 ends the game as a
			// timeout, and SetGameOver clears isPlaying so this fires only once.
			if (timer < 99.9)
			{
				// time up and display time
				timer += Time.deltaTime;
				labelTime.Text = timer.ToString ("N1");
			}
			else
			{
				// clear the time display
				labelTime.Text = String.Empty;

				// run gameover function
				SetGameOver(true);
			}
		}
		
		// A hand spins only while its button is held active and its target is not yet latched.
		// Several hands can spin at once at the same curSpeed, and they share one tickTimer.
		if (hoursActive && !hoursIsSet)
		{
			// start spinning when the user presses the corresponding button
			hours.transform.Rotate (0, 0, curSpeed);

			// add time to the tick timer
			tickTimer += Time.deltaTime;
			
			// determine when to play the tick sounds
			// we calculate abs, as the speed will always be negative and positive and going in different directions x3
			print (Mathf.Abs(curSpeed / 10));

			// The tick interval depends on the distance between the speed divided by 10 and 0.6,
			// raised to the power 2.5. For example, a speed of 2 gives |0.2 - 0.6| = 0.4, and
			// 0.4^2.5 is about 0.10 s between ticks. A speed of 6 gives exactly 0, so a tick plays
			// whenever the source is idle. Ticks also wait while the audio source is still
			// playing.
			if (!audioSource.isPlaying && tickTimer > Mathf.Pow(Mathf.Abs(Mathf.Abs(curSpeed / 10) - 0.6f), 2.5f))
			{
				// should be at a reasonable speed
				audioSource.PlayOneShot(audioTick, 0.4f);
				audioSource.Play();

				// reset the tick timer for the next sounds
				tickTimer = 0;
			}
		}
		
		if (minutesActive && !minutesIsSet)
		{
			// start spinning when the user presses the corresponding button
			minutes.transform.Rotate (0, 0, curSpeed);

			// add time to the tick timer
			tickTimer += Time.deltaTime;
			
			// determine when to play the tick sounds
			// we calculate abs, as the speed will always be negative and positive and going in different directions x3
			if (!audioSource.isPlaying && tickTimer > Mathf.Pow(Mathf.Abs(Mathf.Abs(curSpeed / 10) - 0.6f), 2.5f))
			{
				// should be at a reasonable speed
				audioSource.PlayOneShot(audioTick, 0.4f);
				audioSource.Play();
				
				// reset the tick timer for the next sounds
				tickTimer = 0;
			}
		}
		
		if (secondsActive && !secondsIsSet)
		{
			// start spinning when the user presses the corresponding button
			seconds.transform.Rotate (0, 0, curSpeed);

			// add time to the tick timer
			tickTimer += Time.deltaTime;
			
			// determine when to play the tick sounds
			// we calculate abs, as the speed will always be negative and positive and going in different directions x3
			if (!audioSource.isPlaying && tickTimer > Mathf.Pow(Mathf.Abs(Mathf.Abs(curSpeed / 10) - 0.6f), 2.5f))
			{
				// should be at a reasonable speed
				audioSource.PlayOneShot(audioTick, 0.4f);
				audioSource.Play();
				
				// reset the tick timer for the next sounds
				tickTimer = 0;
			}
		}
		
		// the countdown at the start of the game
		if (isCountingDown)
		{
			// subtract time from our countdown so we can display the right numbers and hide it and stuff
			countDownTime -= Time.deltaTime;
			
			// countDownStep makes each number fire exactly once, even though the time condition
			// stays true on every later step.
			if (countDownTime < 3 && countDownStep == 0)
			{
				// 3, play sound
				labelCountDown.Text = "3";
				countDownStep++;
				tweenCountDown.Play();
				audioSource.PlayOneShot(audioCountDown);
			}
			if (countDownTime < 2 && countDownStep == 1)
			{
				// 2, play sound
				labelCountDown.Text = "2";
				countDownStep++;
				tweenCountDown.Play();
				audioSource.PlayOneShot(audioCountDown);
			}
			if (countDownTime < 1 && countDownStep == 2)
			{
				// 1, play sound
				labelCountDown.Text = "1";
				countDownStep++;
				tweenCountDown.Play();
				audioSource.PlayOneShot(audioCountDown);
			}
			// The game itself starts on "GO". The timer begins here, so the countdown is never
			// counted in the round times.
			if (countDownTime < 0 && countDownStep == 3)
			{
				// go! make the text biggewr first to ensure it goes off screen
				labelCountDown.TextScale = 15;
				labelCountDown.Text = "GO";
				countDownStep++;
				tweenCountDown.Play();
				// start the game at the start of the GO!
				StartGame();
				// play sound
				audioSource.PlayOneShot(audioCountDownGo);
			}
		}
	}

	public void Button1()
	{
		if (isPlaying)
		{
			// The hand turns by the button's number divided by 3, in degrees per fixed step. For
			// example, "6" gives 2 degrees and "-3" gives -1. The sign sets the direction, and "0"
			// leaves the hand still. The text always comes from the integer roll in the
			// ChangeButton methods, so Convert.ToInt32 sees a plain integer.
			curSpeed = Convert.ToInt32(button1.Text) / 3f;
			
			if (button1.gameObject.tag == "green")
			{
				secondsActive = true;
			}
			
			if (button1.gameObject.tag == "yellow")
			{
				minutesActive = true;
			}
			
			if (button1.gameObject.tag == "red")
			{
				hoursActive = true;
			}
		}
	}

	public void Button2()
	{
		if (isPlaying)
		{
			curSpeed = Convert.ToInt32(button2.Text) / 3f;
			
			if (button2.gameObject.tag == "green")
			{
				secondsActive = true;
			}
			
			if (button2.gameObject.tag == "yellow")
			{
				minutesActive = true;
			}
			
			if (button2.gameObject.tag == "red")
			{
				hoursActive = true;
			}
		}
	}

	public void Button3()
	{
		if (isPlaying)
		{
			curSpeed = Convert.ToInt32(button3.Text) / 3f;
			
			if (button3.gameObject.tag == "green")
			{
				secondsActive = true;
			}
			
			if (button3.gameObject.tag == "yellow")
			{
				minutesActive = true;
			}
			
			if (button3.gameObject.tag == "red")
			{
				hoursActive = true;
			}
		}
	}

	public void Button4()
	{
		if (isPlaying)
		{
			curSpeed = Convert.ToInt32(button4.Text) / 3f;
			
			if (button4.gameObject.tag == "green")
			{
				secondsActive = true;
			}
			
			if (button4.gameObject.tag == "yellow")
			{
				minutesActive = true;
			}
			
			if (button4.gameObject.tag == "red")
			{
				hoursActive = true;
			}
		}
	}

	// when a button is clicked, it'll cycle to another random number
	public void ChangeButton1()
	{
		// These checks read the live hand angles at the moment of the press. Each one latches its
		// IsSet flag, which also stops that hand from rotating in FixedUpdate. The particle and
		// sound play once per round because of the played flags.
		if (hours.transform.eulerAngles.z >= hoursTargetRange.x)
		{
			if (hours.transform.eulerAngles.z < hoursTargetRange.y)
			{
				// when hand's is correct, it'll turn red
				if (!playedRedParticle)
				{
					// play hand color particle
					particleRed.Play();
					playedRedParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioHours);
				}
				hoursIsSet = true;

				// gray out hour number
				labelHours.Color = Color.gray;
			}
		}

		if (minutes.transform.eulerAngles.z >= minutesTargetRange.x)
		{
			if (minutes.transform.eulerAngles.z < minutesTargetRange.y)
			{
				// when hand's is correct, it'll turn yellow
				if (!playedYellowParticle)
				{
					// play hand color particle
					particleYellow.Play();
					playedYellowParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioMinutes);
				}

				minutesIsSet = true;
				
				// gray out minute number
				labelMinutes.Color = Color.gray;
			}
		}
		
		if (seconds.transform.eulerAngles.z >= secondsTargetRange.x)
		{
			if (seconds.transform.eulerAngles.z < secondsTargetRange.y)
			{
				// when hand's is correct, it'll turn green
				if (!playedGreenParticle)
				{
					// play hand color particle
					particleGreen.Play();
					playedGreenParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioSeconds);
				}

				secondsIsSet = true;
				
				// gray out second number
				labelSeconds.Color = Color.gray;
			}
		}

		// The buttons are rerolled only while at least one hand is unset. That keeps the recursion
		// below able to find a color whose hand is still unset, so it can end.
		if (secondsIsSet && minutesIsSet && hoursIsSet)
		{
			// the user has timed the set correctly,
			// so let's give them a chance to see their
			// success for the round and all that
			ClockItGO.SetActive(true);
		}
		else
		{
			// reset activate controls
			if (button1.gameObject.tag == "green")
			{
				secondsActive = false;
			}
			
			if (button1.gameObject.tag == "yellow")
			{
				minutesActive = false;
			}
			
			if (button1.gameObject.tag == "red")
			{
				hoursActive = false;
			}

			// set new target
			button1.Text = UnityEngine.Random.Range(curDiffMin, curDiffMax).ToString ();
			
			// random color
			// 0 = seconds
			// 1 = minutes
			// 2 = hours
			int randColor = UnityEngine.Random.Range(0, 3);
			
			// Rolling a color whose hand is already set calls this method again and rerolls both
			// the number and the color. This repeats until an unset hand's color comes up, and
			// each retry plays the set checks again.
			if (randColor == 0)
			{
				if (secondsIsSet)
				{
					// this should prevent getting all green buttons (since seconds is fastest and happens most often)
					// which can result in getting totally screwed results if green buttons come up for other disciplines
					ChangeButton1();
				}
				else
				{
					// normal (hopefully) sequence
					button1.TextColor = Color.green;
					button1.FocusTextColor = Color.green;
					button1.gameObject.tag = "green";
				}
			}
			if (randColor == 1)
			{
				if (minutesIsSet)
				{
					// this should prevent getting all yellow buttons
					// which can result in getting totally screwed results if yellow buttons come up for other disciplines
					ChangeButton1();
				}
				else
				{
					// normal (hopefully) sequence
					button1.TextColor = Color.yellow;
					button1.FocusTextColor = Color.yellow;
					button1.gameObject.tag = "yellow";
				}
			}
			if (randColor == 2)
			{
				if (hoursIsSet)
				{
					// this should prevent getting all red buttons
					// which can result in getting totally screwed results if red buttons come up for other disciplines
					ChangeButton1();
				}
				else
				{
					// normal (hopefully) sequence
					button1.TextColor = Color.red;
					button1.FocusTextColor = Color.red;
					button1.gameObject.tag = "red";
				}
			}
		}
	}

	public void ChangeButton2()
	{
		if (hours.transform.eulerAngles.z >= hoursTargetRange.x)
		{
			if (hours.transform.eulerAngles.z < hoursTargetRange.y)
			{
				// when hand's is correct, it'll turn red
				if (!playedRedParticle)
				{
					// play hand color particle
					particleRed.Play();
					playedRedParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioHours);
				}

				hoursIsSet = true;
				
				// gray out hour number
				labelHours.Color = Color.gray;
			}
		}
		
		if (minutes.transform.eulerAngles.z >= minutesTargetRange.x)
		{
			if (minutes.transform.eulerAngles.z < minutesTargetRange.y)
			{
				// when hand's is correct, it'll turn yellow
				if (!playedYellowParticle)
				{
					// play hand color particle
					particleYellow.Play();
					playedYellowParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioMinutes);
				}

				minutesIsSet = true;
				
				// gray out minute number
				labelMinutes.Color = Color.gray;
			}
		}
		
		if (seconds.transform.eulerAngles.z >= secondsTargetRange.x)
		{
			if (seconds.transform.eulerAngles.z < secondsTargetRange.y)
			{
				// when hand's is correct, it'll turn green
				if (!playedGreenParticle)
				{
					// play hand color particle
					particleGreen.Play();
					playedGreenParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioSeconds);
				}

				secondsIsSet = true;
				
				// gray out second number
				labelSeconds.Color = Color.gray;
			}
		}
		
		if (secondsIsSet && minutesIsSet && hoursIsSet)
		{
			// the user has timed the set correctly,
			// so let's give them a chance to see their
			// success for the round and all that
			ClockItGO.SetActive(true);
		}
		else
		{
			// reset activate controls
			if (button2.gameObject.tag == "green")
			{
				secondsActive = false;
			}
			
			if (button2.gameObject.tag == "yellow")
			{
				minutesActive = false;
			}
			
			if (button2.gameObject.tag == "red")
			{
				hoursActive = false;
			}

			// set new target
			button2.Text = UnityEngine.Random.Range(curDiffMin, curDiffMax).ToString ();
			
			// random color
			// 0 = seconds
			// 1 = minutes
			// 2 = hours
			int randColor = UnityEngine.Random.Range(0, 3);
			
			if (randColor == 0)
			{
				if (secondsIsSet)
				{
					// this should prevent getting all green buttons (since seconds is fastest and happens most often)
					// which can result in getting totally screwed results if green buttons come up for other disciplines
					ChangeButton2();
				}
				else
				{
					// normal (hopefully) sequence
					button2.TextColor = Color.green;
					button2.FocusTextColor = Color.green;
					button2.gameObject.tag = "green";
				}
			}
			if (randColor == 1)
			{
				if (minutesIsSet)
				{
					// this should prevent getting all yellow buttons
					// which can result in getting totally screwed results if yellow buttons come up for other disciplines
					ChangeButton2();
				}
				else
				{
					// normal (hopefully) sequence
					button2.TextColor = Color.yellow;
					button2.FocusTextColor = Color.yellow;
					button2.gameObject.tag = "yellow";
				}
			}
			if (randColor == 2)
			{
				if (hoursIsSet)
				{
					// this should prevent getting all red buttons
					// which can result in getting totally screwed results if red buttons come up for other disciplines
					ChangeButton2();
				}
				else
				{
					// normal (hopefully) sequence
					button2.TextColor = Color.red;
					button2.FocusTextColor = Color.red;
					button2.gameObject.tag = "red";
				}
			}
		}
	}

	public void ChangeButton3()
	{
		if (hours.transform.eulerAngles.z >= hoursTargetRange.x)
		{
			if (hours.transform.eulerAngles.z < hoursTargetRange.y)
			{
				// when hand's is correct, it'll turn red
				if (!playedRedParticle)
				{
					// play hand color particle
					particleRed.Play();
					playedRedParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioHours);
				}

				hoursIsSet = true;
				
				// gray out hour number
				labelHours.Color = Color.gray;
			}
		}
		
		if (minutes.transform.eulerAngles.z >= minutesTargetRange.x)
		{
			if (minutes.transform.eulerAngles.z < minutesTargetRange.y)
			{
				// when hand's is correct, it'll turn yellow
				if (!playedYellowParticle)
				{
					// play hand color particle
					particleYellow.Play();
					playedYellowParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioMinutes);
				}

				minutesIsSet = true;
				
				// gray out minute number
				labelMinutes.Color = Color.gray;
			}
		}
		
		if (seconds.transform.eulerAngles.z >= secondsTargetRange.x)
		{
			if (seconds.transform.eulerAngles.z < secondsTargetRange.y)
			{
				// when hand's is correct, it'll turn green
				if (!playedGreenParticle)
				{
					// play hand color particle
					particleGreen.Play();
					playedGreenParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioSeconds);
				}

				secondsIsSet = true;
				
				// gray out second number
				labelSeconds.Color = Color.gray;
			}
		}
		
		if (secondsIsSet && minutesIsSet && hoursIsSet)
		{
			// the user has timed the set correctly,
			// so let's give them a chance to see their
			// success for the round and all that
			ClockItGO.SetActive(true);
		}
		else
		{
			// reset activate controls
			if (button3.gameObject.tag == "green")
			{
				secondsActive = false;
			}
			
			if (button3.gameObject.tag == "yellow")
			{
				minutesActive = false;
			}
			
			if (button3.gameObject.tag == "red")
			{
				hoursActive = false;
			}

			// set new target
			button3.Text = UnityEngine.Random.Range(curDiffMin, curDiffMax).ToString ();
			
			// random color
			// 0 = seconds
			// 1 = minutes
			// 2 = hours
			int randColor = UnityEngine.Random.Range(0, 3);
			
			if (randColor == 0)
			{
				if (secondsIsSet)
				{
					// this should prevent getting all green buttons (since seconds is fastest and happens most often)
					// which can result in getting totally screwed results if green buttons come up for other disciplines
					ChangeButton3();
				}
				else
				{
					// normal (hopefully) sequence
					button3.TextColor = Color.green;
					button3.FocusTextColor = Color.green;
					button3.gameObject.tag = "green";
				}
			}
			if (randColor == 1)
			{
				if (minutesIsSet)
				{
					// this should prevent getting all yellow buttons
					// which can result in getting totally screwed results if yellow buttons come up for other disciplines
					ChangeButton3();
				}
				else
				{
					// normal (hopefully) sequence
					button3.TextColor = Color.yellow;
					button3.FocusTextColor = Color.yellow;
					button3.gameObject.tag = "yellow";
				}
			}
			if (randColor == 2)
			{
				if (hoursIsSet)
				{
					// this should prevent getting all red buttons
					// which can result in getting totally screwed results if red buttons come up for other disciplines
					ChangeButton3();
				}
				else
				{
					// normal (hopefully) sequence
					button3.TextColor = Color.red;
					button3.FocusTextColor = Color.red;
					button3.gameObject.tag = "red";
				}
			}
		}
	}

	public void ChangeButton4()
	{
		if (hours.transform.eulerAngles.z >= hoursTargetRange.x)
		{
			if (hours.transform.eulerAngles.z < hoursTargetRange.y)
			{
				// when hand's is correct, it'll turn red
				if (!playedRedParticle)
				{
					// play hand color particle
					particleRed.Play();
					playedRedParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioHours);
				}

				hoursIsSet = true;
				
				// gray out hour number
				labelHours.Color = Color.gray;
			}
		}
		
		if (minutes.transform.eulerAngles.z >= minutesTargetRange.x)
		{
			if (minutes.transform.eulerAngles.z < minutesTargetRange.y)
			{
				// when hand's is correct, it'll turn yellow
				if (!playedYellowParticle)
				{
					// play hand color particle
					particleYellow.Play();
					playedYellowParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioMinutes);
				}
				
				minutesIsSet = true;
				
				// gray out minute number
				labelMinutes.Color = Color.gray;
			}
		}
		
		if (seconds.transform.eulerAngles.z >= secondsTargetRange.x)
		{
			if (seconds.transform.eulerAngles.z < secondsTargetRange.y)
			{
				// when hand's is correct, it'll turn green
				if (!playedGreenParticle)
				{
					// play hand color particle
					particleGreen.Play();
					playedGreenParticle = true;
					
					// sound
					audioSource.PlayOneShot(audioSeconds);
				}
				
				secondsIsSet = true;
				
				// gray out second number
				labelSeconds.Color = Color.gray;
			}
		}
		
		if (secondsIsSet && minutesIsSet && hoursIsSet)
		{
			// the user has timed the set correctly,
			// so let's give them a chance to see their
			// success for the round and all that
			ClockItGO.SetActive(true);
		}
		else
		{
			// reset activate controls
			if (button4.gameObject.tag == "green")
			{
				secondsActive = false;
			}
			
			if (button4.gameObject.tag == "yellow")
			{
				minutesActive = false;
			}
			
			if (button4.gameObject.tag == "red")
			{
				hoursActive = false;
			}

			// set new target
			button4.Text = UnityEngine.Random.Range(curDiffMin, curDiffMax).ToString ();
			
			// random color
			// 0 = seconds
			// 1 = minutes
			// 2 = hours
			int randColor = UnityEngine.Random.Range(0, 3);
			
			if (randColor == 0)
			{
				if (secondsIsSet)
				{
					// this should prevent getting all green buttons (since seconds is fastest and happens most often)
					// which can result in getting totally screwed results if green buttons come up for other disciplines
					ChangeButton4();
				}
				else
				{
					// normal (hopefully) sequence
					button4.TextColor = Color.green;
					button4.FocusTextColor = Color.green;
					button4.gameObject.tag = "green";
				}
			}
			if (randColor == 1)
			{
				if (minutesIsSet)
				{
					// this should prevent getting all yellow buttons
					// which can result in getting totally screwed results if yellow buttons come up for other disciplines
					ChangeButton4();
				}
				else
				{
					// normal (hopefully) sequence
					button4.TextColor = Color.yellow;
					button4.FocusTextColor = Color.yellow;
					button4.gameObject.tag = "yellow";
				}
			}
			if (randColor == 2)
			{
				if (hoursIsSet)
				{
					// this should prevent getting all red buttons
					// which can result in getting totally screwed results if red buttons come up for other disciplines
					ChangeButton4();
				}
				else
				{
					// normal (hopefully) sequence
					button4.TextColor = Color.red;
					button4.FocusTextColor = Color.red;
					button4.gameObject.tag = "red";
				}
			}
		}
	}
	
	// when play again is pressed, simply reload the game level
	public void PlayAgain()
	{
		// Reloading the scene runs Start again, which re-reads the best time and grade from
		// PlayerPrefs.
		Application.LoadLevel(Application.loadedLevel);
	}

	// show the leaderboard that SetGameOver submits the scores to
	public void Leaders()
	{
		// check if the player has connected to gpgames services
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.Instance.ShowLeaderBoardById("YOUR_LEADERBOARD_ID");
		}
		else
		{
			// not signed in yet, so sign in first
			GooglePlayConnection.Instance.Connect();
		}
	}

	// show the achievements that SetGameOver unlocks and increments
	public void Awards()
	{
		// check if the player has connected to gpgames services
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.Instance.ShowAchievementsUI();
		}
		else
		{
			// not signed in yet, so sign in first
			GooglePlayConnection.Instance.Connect();
		}
	}
}
