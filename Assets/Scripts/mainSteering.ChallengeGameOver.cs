/*
 * Ends a run in three challenge modes: a goal-based challenge, a head-to-head custom challenge and
 * a platform-war event, plus helpers for prize payout, a platform comparison bar, the high score
 * and a screen flash. Each end handler follows the same path: clear the gameplay flags, cancel
 * timers and invokes, freeze the vehicle and show its own game-over panel. It then branches on
 * challengeType 1 to 5 (score, distance, near misses, survival timer, top speed) to fill labels
 * and send that one metric through getChallenges. The handlers read and change shared run state
 * such as score, distance, near_miss_count, multiTimer and top_speed, so the displayed and posted
 * values can differ from the raw run values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class mainSteering : LGC {

 /// <summary>
 /// Goal-based challenge end. When scoreUsed is set, the selected metric is doubled in place before
 /// display and posting, so the posted value and the later race post both carry the doubling.
 /// Example for type 1: score 1500, goal 3000, scoreUsed true gives score 3000 and g 1.0, so the
 /// labels read "100.00% of target" and "You are dominating!".
 /// </summary>
 public virtual void TrueMultiDead() {
		StartCoroutine(blackout());
		realtimeManager.SendMessage("singleGameEnd");
			TweenAlpha.Begin(notSoDeadPanel,0.2f,0);
			isGameover = true;

		playing = 0;

		double g = default(double);

		// Lifetime counters are kept in plain PlayerPrefs and bumped once per call.
		PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);

        // This runs before the type 1 doubling further down, so the lifetime total gets the
        // undoubled score.
        PlayerPrefs.SetInt("total_score", PlayerPrefs.GetInt("total_score") + score);

		// The string form of StopCoroutine only affects coroutines started by that same name.
		StopCoroutine("RenderGameUI");


		CancelInvoke("Bonus_Rez");
				    CancelInvoke("Bonus_Rez");


		CancelInvoke ("InvokeMultiEvents");
			// Fades the panel to 0.95 alpha over one second rather than fully opaque.
			NGUITools.SetActive(multiplayerGameOver_panel,true);
			multiplayerGameOver_panel.GetComponent<UIPanel>().enabled=true;
			TweenAlpha.Begin(multiplayerGameOver_panel,1,0.95f);
			StartCoroutine(music_fade());

			isGameover = true;

				isCombo = false;
				combo_value = 0;
				TweenAlpha.Begin(near_miss_panel,0.2f,0);
				multiplayerRez.StopRezzing();

			playing = 0;
			isGameover = true;
			// Kinematic mode stops physics from moving the wrecked vehicle while the panel is up.
			vehicle.rigidbody.isKinematic = true;

			swiatlo.GetComponent<Light>().color = Color.white;
			// The goal text is written first so that the branches below can replace it when the
			// goal is reached.
			multiGoal.GetComponent<UILabel>().text = multiGoalValue.ToString();
			if(scoreUsed)
				mutliDoublerIndicator.GetComponent<UILabel>().alpha=1;
			else
				mutliDoublerIndicator.GetComponent<UILabel>().alpha=0;

			// Each branch writes the same percentage text on both sides of its goal test; only the
			// goal label changes when the metric meets or passes multiGoalValue.
			if(challengeType==1)
			{
				if(scoreUsed)
					score+=score;
				
				multiYourScore.GetComponent<UILabel>().text = przecinek.Dodaj(score);
				// g is the share of the goal reached; fillAmount takes it as is, and the text
				// shows it as a percentage with two decimals.
				g = score*1.0f/multiGoalValue;
				multiPercentageSprite.GetComponent<UISprite>().fillAmount = (float)g;
				if(multiGoalValue>score)
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
				else
				{
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
					multiGoal.GetComponent<UILabel>().text = "You are dominating!";
				}
				getChallenges.Post(multiChid, score);
			}
			else if(challengeType==2)
			{
				if(scoreUsed)
					distance+=distance;
				multiTypeHeader.GetComponent<UILabel>().text = "you travelled";
				// Distance is shown rounded to whole meters, but the post below truncates it with
				// an int cast.
				multiYourScore.GetComponent<UILabel>().text = przecinek.Dodaj(distance.ToString("f0"))+" meters";
				g = distance*1.0f/multiGoalValue;
				multiPercentageSprite.GetComponent<UISprite>().fillAmount = (float)g;
				if(multiGoalValue<=distance)
				{
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
					multiGoal.GetComponent<UILabel>().text = "You are dominating!";
				}
				else
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
				getChallenges.Post(multiChid, (int)distance);
			}
			else if(challengeType==3)
			{
				if(scoreUsed)
					near_miss_count+=near_miss_count;
				multiTypeHeader.GetComponent<UILabel>().text = "you made";
				multiYourScore.GetComponent<UILabel>().text = near_miss_count+" near misses";
				g = near_miss_count*1.0f/multiGoalValue;
				multiPercentageSprite.GetComponent<UISprite>().fillAmount = (float)g;
				if(multiGoalValue>near_miss_count)
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
				else
				{
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
					multiGoal.GetComponent<UILabel>().text = "You are dominating!";
				}
				getChallenges.Post(multiChid, near_miss_count);
			}
			else if(challengeType==4)
			{
				if(scoreUsed)
					multiTimer+=multiTimer;
			
				multiTypeHeader.GetComponent<UILabel>().text = "you survived for";
				// The timer is shown to two decimals, while the post below truncates it to whole
				// seconds.
				multiYourScore.GetComponent<UILabel>().text = multiTimer.ToString("f2")+" seconds";
				g = multiTimer*1.0f/multiGoalValue;
				multiPercentageSprite.GetComponent<UISprite>().fillAmount = (float)g;
				if(multiGoalValue<=multiTimer)
				{
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
					multiGoal.GetComponent<UILabel>().text = "You are dominating!";
				}
				else
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
				getChallenges.Post(multiChid, (int)multiTimer);
			}
			else if(challengeType==5)
			{
				if(scoreUsed)
					top_speed+=top_speed;

				multiTypeHeader.GetComponent<UILabel>().text = "your top speed";
				// Top speed is shown without a unit here and is posted truncated.
				multiYourScore.GetComponent<UILabel>().text = top_speed.ToString("f2");
				g = top_speed*1.0f/multiGoalValue;
				multiPercentageSprite.GetComponent<UISprite>().fillAmount = (float)g;
				if(multiGoalValue<=top_speed)
				{
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
					multiGoal.GetComponent<UILabel>().text = "You are dominating!";
				}
				else
					multiPercentageGoal.GetComponent<UILabel>().text = ((g*100).ToString("f2")+"% of target");
				getChallenges.Post(multiChid, (int)top_speed);
			}
			
			// This race post always sends score and distance whatever the challenge type, after
			// any doubling applied above.
			StartCoroutine(DataspinManager.PostRace(score, (int)distance));
			multiPrize.GetComponent<UILabel>().text = multiPrizeValue;
			multiTimeLeft.GetComponent<UILabel>().text = multiTimeLeft_s;
			KamcordEnd();
		}

	
		/// <summary>
		/// Head-to-head challenge end. The creator (iamCreator 1) also sends the challenge creation
		/// and sees "waiting" with the result label hidden; anyone else is compared with
		/// customOpScore. Only a strictly higher opponent value loses, so a tie counts as a win and
		/// pays out through WinCash.
		/// </summary>
		public virtual void TrueCustomDead()
		{
		StartCoroutine(blackout());
			TweenAlpha.Begin(notSoDeadPanel,0.2f,0);
		if(iamCreator==1)
		StartCoroutine(getChallenges.SendCreateCustomChallenge());
		
			realtimeManager.SendMessage("singleGameEnd");
			isGameover = true;

		playing = 0;

		double g = default(double);

		

        // Added before any doubling in the type 1 branch, so the lifetime total uses the raw
        // score.
        PlayerPrefs.SetInt("total_score", PlayerPrefs.GetInt("total_score") + score);

		StopCoroutine("RenderGameUI");

CancelInvoke ("InvokeMultiEvents");

		NGUITools.SetActive(customGameOverPanel,true);
			customGameOverPanel.GetComponent<UIPanel>().enabled=true;
			TweenAlpha.Begin(customGameOverPanel,1,1);

			isGameover = true;

				isCombo = false;
				combo_value = 0;
				TweenAlpha.Begin(near_miss_panel,0.2f,0);
				multiplayerRez.StopRezzing();

			playing = 0;
			PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);
			isGameover = true;
			vehicle.rigidbody.isKinematic = true;

			swiatlo.GetComponent<Light>().color = Color.white;
			// The prize shown is floor(customPrize * 1.7), the same amount WinCash pays; for
			// example customPrize 100 gives "prize: V$ 170" when customPrizeType is nonzero and
			// "prize: 170 credits" when it is 0.
			customPrizeLabel.text = "prize: ";
			if(challengeType==1)
			{
				if(customPrizeType!=0)
					customPrizeLabel.text+="V$ ";
				customPrizeLabel.text+=(Mathf.Floor(customPrize*1.7f)).ToString("f0");
				if(customPrizeType==0)
					customPrizeLabel.text+=" credits";
				
				// score_module 1 doubles the score without using anything up; otherwise one stored
				// score_doubler charge is used up and the new count is saved.
				if(score_module==1)
				{
					score *= 2;
					multiYourScore.GetComponent<UILabel>().text = (score).ToString();
				}
				else if(score_doubler>0)
				{
					score *= 2;
					multiYourScore.GetComponent<UILabel>().text = (score).ToString();
					score_doubler--;
					CryptoPlayerPrefs.SetInt("score_doubler", score_doubler);
				}
				
				customMyScoreLabel.text = score.ToString();
				if(iamCreator==1)
				{
					customOpScoreLabel.text = "waiting";
					customLoseOrWinLabel.alpha = 0;
				}
				else
				{
					customOpScoreLabel.text = customOpScore.ToString();
					if(customOpScore>score)customLoseOrWinLabel.text="you lost";
					else
					{
						customLoseOrWinLabel.text="you won!";
						WinCash();
					}
				}
				
				// The doubled score, if any, is what gets posted and compared against the opponent
				// above.
				StartCoroutine(getChallenges.PostCustom(multiChid, score));
			}
			else if(challengeType==2)
			{
				if(customPrizeType!=0)
					customPrizeLabel.text+="V$ ";
				customPrizeLabel.text+=(Mathf.Floor(customPrize*1.7f)).ToString("f0");
				if(customPrizeType==0)
					customPrizeLabel.text+=" credits";
				
				customMyScoreLabel.text = distance.ToString("f0")+" meters";
				
				if(iamCreator==1)
				{
					customOpScoreLabel.text = "waiting";
					customLoseOrWinLabel.alpha = 0;
				}
				else
				{
					customOpScoreLabel.text = customOpScore+" meters";
					if(customOpScore>distance)customLoseOrWinLabel.text="you lost";
					else
					{
						customLoseOrWinLabel.text="you won!";
						WinCash();
					}
				}

				StartCoroutine(getChallenges.PostCustom(multiChid, (int)distance));
			}
			else if(challengeType==3)
			{
				if(customPrizeType!=0)
					customPrizeLabel.text+="V$ ";
				customPrizeLabel.text+=(Mathf.Floor(customPrize*1.7f)).ToString("f0");
				if(customPrizeType==0)
					customPrizeLabel.text+=" credits";
				
				customMyScoreLabel.text = near_miss_count+" misses";

				if(iamCreator==1)
				{
					customOpScoreLabel.text = "waiting";
					customLoseOrWinLabel.alpha = 0;
				}
				else
				{
					customOpScoreLabel.text = customOpScore+" misses";
					if(customOpScore>near_miss_count)customLoseOrWinLabel.text="you lost";
					else
					{
						customLoseOrWinLabel.text="you won!";
						WinCash();
					}
				}
				
				StartCoroutine(getChallenges.PostCustom(multiChid, near_miss_count));
			}
			else if(challengeType==4)
			{
				if(customPrizeType!=0)
					customPrizeLabel.text+="V$ ";
				customPrizeLabel.text+=(Mathf.Floor(customPrize*1.7f)).ToString("f0");
				if(customPrizeType==0)
					customPrizeLabel.text+=" credits";
				
				customMyScoreLabel.text = multiTimer.ToString("f1")+" seconds";

				if(iamCreator==1)
				{
					customOpScoreLabel.text = "waiting";
					customLoseOrWinLabel.alpha = 0;
				}
				else
				{
					customOpScoreLabel.text = customOpScore+" seconds";
					if(customOpScore>multiTimer)customLoseOrWinLabel.text="you lost";
					else
					{
						customLoseOrWinLabel.text="you won!";
						WinCash();
					}
				}
				StartCoroutine(getChallenges.PostCustom(multiChid, (int)multiTimer));
			}
			else if(challengeType==5)
			{
				if(customPrizeType!=0)
					customPrizeLabel.text+="V$ ";
				customPrizeLabel.text+=(Mathf.Floor(customPrize*1.7f)).ToString("f0");
				if(customPrizeType==0)
					customPrizeLabel.text+=" credits";
				

				customMyScoreLabel.text = top_speed.ToString("f1")+" km/h";

				if(iamCreator==1)
				{
					customOpScoreLabel.text = "waiting";
					customLoseOrWinLabel.alpha = 0;
				}
				else
				{
					customOpScoreLabel.text = customOpScore+" km/h";
					if(customOpScore>top_speed)customLoseOrWinLabel.text="you lost";
					else
					{
						customLoseOrWinLabel.text="you won!";
						WinCash();
					}
				}

				StartCoroutine(getChallenges.PostCustom(multiChid, (int)top_speed));
			}
			
			StartCoroutine(DataspinManager.PostRace(score, (int)distance));
			StartCoroutine(music_fade());
			KamcordEnd();
		}

		/// <summary>
		/// Pays floor(customPrize * 1.7) into the "cash" key when customPrizeType is nonzero,
		/// matching the "V$" label, and into the "c" key otherwise, matching "credits"; the result
		/// is truncated back to int before saving.
		/// </summary>
		public virtual void WinCash()
		{
			if(customPrizeType!=0)
				CryptoPlayerPrefs.SetInt("cash", (int)(CryptoPlayerPrefs.GetInt("cash") + Mathf.Floor(customPrize*1.7f)));
			else
				CryptoPlayerPrefs.SetInt("c", (int)(CryptoPlayerPrefs.GetInt("c") + Mathf.Floor(customPrize*1.7f)));
		}

		/// <summary>
		/// Zero player counts are raised to 1 so the per-player averages never divide by zero.
		/// percentTop is the iOS share of the two averages; for example iOS 600 over 3 players
		/// (200) and Android 200 over 2 (100) gives 200 / 300, about 0.67.
		/// </summary>
		public virtual void updateDominationBar(int iosScore,int   iosPlayers,int   androidScore,int   androidPlayers,int prize)
		{
			if(iosPlayers==0)
				iosPlayers=1;
			if(androidPlayers==0)
				androidPlayers=1;
			float iosFactor = (iosScore*1.0f)/(iosPlayers*1.0f);
			float androidFactor =  (androidScore*1.0f)/(androidPlayers*1.0f);
			float percentTop = (iosFactor*1.0f)/(iosFactor*1.0f+androidFactor*1.0f);
			// These overrides test the raw scores, replacing the 0/0 result with an even 0.5 and
			// forcing a one-sided bar when only one platform has scored.
			if(iosScore==0 && androidScore==0)percentTop=0.5f;
			else if(iosScore==0)percentTop=0;
			else if(androidScore==0)percentTop=1;

			// Undoes the loading state that TruePlatformDead sets up, swapping the loading object
			// for the bar.
			PWloadingObject.SendMessage("Stop");
			NGUITools.SetActive(PWloadingObject,false);
			NGUITools.SetActive(dominationBar,true);

			platformWarBar.GetComponent<UISlider>().sliderValue=percentTop;

			// Label _1 shows the Android average and _2 the iOS average, both rounded to whole
			// numbers.
			platformWarAvgScoreLabel_1.GetComponent<UILabel>().text=androidFactor.ToString("f0");
			platformWarAvgScoreLabel_2.GetComponent<UILabel>().text=iosFactor.ToString("f0");
			platformWarPrizeLabel.text= ""+prize+" credits to win!";
		
	}

		
/// <summary>
/// Platform-war end, run as a coroutine so it can wait for an ad panel to fade in before building
/// the game-over screen. It restores timeScale to 1 first so timed UI work is not frozen.
/// </summary>
public virtual IEnumerator TruePlatformDead() {

UnityEngine.Time.timeScale = 1;
			isGameover = true;

			playing = 0;

			StopCoroutine("CountDown");


			// Ads are considered only while the "qwerty" pref is 0. shouldShowPWAd flips on every
			// call, so an ad is shown on every other platform-war run.
			if(PlayerPrefs.GetInt("qwerty")==0)
			{


				if(shouldShowPWAd)
				{
				shouldShowPWAd = false;

				// Shows an event house ad only when the event is active and the previous ad was
				// not one; otherwise it clears that flag and asks the ad manager, so the two kinds
				// alternate during the event.
				if(!lastShownWasNvidia && nvidia_event)
				{
					// lastNvidiaAdType is switched each time, so the two house ad panels take
					// turns.
					if(lastNvidiaAdType==2)
					{
						escapeHW.SetActive(145);
						NGUITools.SetActive(nvidia_houseAd_stiff,true);
						nvidia_houseAd_stiff.GetComponent<UIPanel>().enabled=true;
						TweenAlpha.Begin(nvidia_houseAd_stiff,0.5f,1);

						StartCoroutine(DataspinManager.CustomEvent(667));

						lastShownWasNvidia = true;
						lastNvidiaAdType=1;
						// Waits for the 0.5 second fade-in before continuing.
						yield return new WaitForSeconds(0.5f);
					}
					else
					{
						escapeHW.SetActive(145);
						NGUITools.SetActive(nvidia_houseAd_stiff_2,true);
						nvidia_houseAd_stiff_2.GetComponent<UIPanel>().enabled=true;
						TweenAlpha.Begin(nvidia_houseAd_stiff_2,0.5f,1);
						StartCoroutine(DataspinManager.CustomEvent(667));

						lastShownWasNvidia = true;
						lastNvidiaAdType=2;
						yield return new WaitForSeconds(0.5f);
					}
				}
				else
				{
					lastShownWasNvidia=false;
					ManagerOfAds.SendMessage("Show");
				}

				}
				else
					shouldShowPWAd = true;

				
			}
			realtimeManager.SendMessage("singleGameEnd");
			StartCoroutine(blackout());
			
				NGUITools.SetActive(platformWarGameOver,true);
			platformWarGameOver.GetComponent<UIPanel>().enabled=true;
			TweenAlpha.Begin(platformWarGameOver,1,1);

			StopCoroutine("RenderGameUI");

			StartCoroutine(music_fade());
						

				isCombo = false;
				combo_value = 0;
				TweenAlpha.Begin(near_miss_panel,0.2f,0);
				multiplayerRez.StopRezzing();

			playing = 0;
			isGameover = true;
			vehicle.rigidbody.isKinematic = true;

			swiatlo.GetComponent<Light>().color = Color.white;
			CancelInvoke ("InvokeMultiEvents");

			// Whole seconds since realtimeStartTime, measured in real time so timeScale changes do
			// not affect it.
			var timeElapsed = (int)(Time.realtimeSinceStartup - realtimeStartTime);
			

			// The loading object stays up and the domination bar hidden until updateDominationBar
			// swaps them back.
			NGUITools.SetActive(PWloadingObject,true);
			PWloadingObject.SendMessage("Hejka");
			NGUITools.SetActive(dominationBar,false);

			// Shows the chosen metric with a "+" prefix and posts it truncated to int.
			if(challengeType==1)
			{
				platformWarYourScore.GetComponent<UILabel>().text = "+"+przecinek.Dodaj(score);
				getChallenges.PostPlatform(multiChid, score);
			}
			else if(challengeType==2)
			{
				platformWarYourScore.GetComponent<UILabel>().text = "+"+przecinek.Dodaj((int)distance);
				getChallenges.PostPlatform(multiChid, (int)distance);
			}
			else if(challengeType==3)
			{
				platformWarYourScore.GetComponent<UILabel>().text = "+"+przecinek.Dodaj(near_miss_count);
				getChallenges.PostPlatform(multiChid, near_miss_count);
			}
			else if(challengeType==4)
			{
				platformWarYourScore.GetComponent<UILabel>().text = "+"+przecinek.Dodaj((int)multiTimer);
				getChallenges.PostPlatform(multiChid, (int)multiTimer);
			}
			else if(challengeType==5)
			{
				platformWarYourScore.GetComponent<UILabel>().text = "+"+przecinek.Dodaj((int)top_speed);
				getChallenges.PostPlatform(multiChid, (int)top_speed);
			}
			
			
			
			// Picks the motivation line from the two stored platform averages; equal averages fall
			// to the else text.
			if(platformWarAvgScore_1>platformWarAvgScore_2)
				platformWarMotivationSentence.text = "come on android! kick igamers asses!";
			else
				platformWarMotivationSentence.text = "droid gamers are dominating!";



			platformWarGameOver.GetComponent<UIPanel>().enabled=true;
			TweenAlpha.Begin(platformWarGameOver,1,1);

			NGUITools.SetActive(recruitPanel,true);
			recruitPanel.GetComponent<UIPanel>().enabled=true;
			TweenAlpha.Begin(recruitPanel,1,1);

			// The receiver gets the values as an ordered list: cubes caught, the two sponsored
			// amounts, elapsed seconds, then cubes rezzed.
			if(nvidia_event)
			{
				var lista = new List<int>();
				lista.Add(nvidia_cubesCaughtCount);
				lista.Add(nvidia_sponsoredVS);
				lista.Add(nvidia_sponsoredCr);
				lista.Add(timeElapsed);
				lista.Add(nvidia_cubesRezzed);
				game_camera_gameObject.SendMessage("submitInfo",lista);
			}

			KamcordEnd();

}

//COMPUTE HIGHSCORE
public virtual void computeHighscore () {
		// Only a strictly higher score replaces the saved high score; a tie shows the old best.
		if(score>PlayerPrefs.GetInt("highscore"))
		{
			highscore_label.GetComponent<UILabel>().text = "new highscore!";
			PlayerPrefs.SetInt("highscore", score);
		}
		else
			highscore_label.GetComponent<UILabel>().text = "best score: "+PlayerPrefs.GetInt("highscore");



}

/// <summary>
/// A short hit flash: plays the impact sound, fades a camera overlay to opaque in 0.2 s, then back
/// to clear in 0.5 s. The fades ignore timeScale, but the 0.3 s wait between them uses scaled time.
/// </summary>
public virtual IEnumerator blackout () {

		CreateSound(impactSound, 1, 1 * soundVolume, 0);
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 0.2f, "ignoretimescale", true));
		yield return new WaitForSeconds(.3f);
		iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", 0.5f, "ignoretimescale", true));

}



}
