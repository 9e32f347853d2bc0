public partial class mainSteering : LGC {
	/// <summary>
	/// Ends a single-player run. Time scale goes back to 1 first, since NotSoDeadBaby may have left
	/// it at 0 and the tweens and coroutines started below depend on it.
	/// </summary>
	public virtual void TrueSingleDead() {
		UnityEngine.Time.timeScale = 1;
		realtimeManager.SendMessage("singleGameEnd");
		StartCoroutine_Auto(blackout());
		StopCoroutine("GrabPowerup");
		// The two counters are copied as floats so the aggressiveness percentage below is computed
		// in floating point rather than integer division.
		float aggressiveCount = agressive;
		float passiveCount = passive;
		targetWidget.isEnabled = false;
		TweenAlpha.Begin(notSoDeadPanel, 0.2f, 0);
		NGUITools.SetActive(gameoverpanel_gameObject, true);
		NGUITools.SetActive(leaderboards_panel, true);
		((UIPanel) briefing_panel.GetComponent(typeof(UIPanel))).enabled = true;
		((UIPanel) leaderboards_panel.GetComponent(typeof(UIPanel))).enabled = true;
		NGUITools.SetActive(briefing_panel, true);
		StopCoroutine("RenderGameUI");
		evolvePoints = 0;
		isGameover = true;
		// klatki over czas; the 1f factor forces float division. If czas is zero the result is
		// infinity or NaN rather than an exception.
		fps = klatki * 1f / czas;
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("GameOver");
		}
		TweenAlpha.Begin(near_miss_panel, 0.2f, 0);
		gameover_panel.enabled = true;
		((UIPanel) event_survived_panel.GetComponent(typeof(UIPanel))).enabled = false;
		// runsWithoutBonuses is a streak: a run with no bonuses raises it by one (for example 2
		// becomes 3), and any bonus resets it to 0.
		if (bonusesGained == 0) {
			UnityEngine.PlayerPrefs.SetInt("runsWithoutBonuses", UnityEngine.PlayerPrefs.GetInt("runsWithoutBonuses") + 1);
		} else {
			UnityEngine.PlayerPrefs.SetInt("runsWithoutBonuses", 0);
		}
		CancelInvoke("InvokeEvents");
		Write();
		gameoverpanel_gameObject.SendMessage("ForceDisable", false);
		TweenAlpha.Begin(gameoverpanel_gameObject, 1, 1);
		TweenAlpha.Begin(leaderboards_panel, 1, 1);
		TweenAlpha.Begin(briefing_panel, 1, 1);
		TweenAlpha.Begin(UI_gameObject, 1, 0);
		// The "n2" format gives two decimals with group separators, for example 1234.5 becomes
		// "1,234.50" in an English culture; the result follows the current culture.
		and_flew.text = distance.ToString("n2");
		nearMissesLabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("near misses: ", near_miss_count);
		eventsSurvivedLabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("events survived: ", events_survived);
		bonusesGainedLabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("bonuses gained: ", bonusesGained);
		// Share of aggressive moves as a percentage. With agressive 3 and passive 1 it is 3 / 4 *
		// 100 = 75. With both at 0, Max(1, 0) keeps the divisor at 1, giving 0 instead of NaN.
		agresivenessLabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("agressiveness: ", aggressiveCount * 1f / UnityEngine.Mathf.Max(1, aggressiveCount + passiveCount) * 100), "%");
		topSpeedLabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("high speed points: ", total_tp_points);
		// Leaderboards are sent only when signed in, and they get score before the doubling below.
		// Distance and top speed are truncated to whole numbers, so 812.9 is sent as 812.
		if (PlayGameServices.isSignedIn()) {
			PlayGameServices.submitScore("LEADERBOARD_SCORE_ID", score);
			PlayGameServices.submitScore("LEADERBOARD_DISTANCE_ID", (long) distance);
			PlayGameServices.submitScore("LEADERBOARD_TOP_SPEED_ID", (long) top_speed);
			PlayGameServices.submitScore("LEADERBOARD_NEAR_MISSES_ID", near_miss_count);
			PlayGameServices.submitScore("LEADERBOARD_COMBO_ID", biggestCombo);
		}
		// When scoreUsed is set the score is doubled here. Everything after this line uses the
		// doubled value: the share button, the cash label, the stored cash, the analytics posts
		// and total_score.
		if (scoreUsed) {
			score *= 2;
			((UILabel)multiYourScore.GetComponent(typeof(UILabel))).text = score.ToString();
		} else {
			((UILabel) doubler.GetComponent(typeof(UILabel))).alpha = 0;
		}
		computeHighscore();
		// Experience comes from distance, not score. With expUsed set, a distance of 123.7 yields
		// (int)247.4 = 247; otherwise it yields 123.
		if (expUsed) {
			StartCoroutine_Auto(this.levelSystem.AddExp((int)(distance * 2)));
			((UILabel) doubler_b.GetComponent(typeof(UILabel))).alpha = 1;
		} else {
			StartCoroutine_Auto(this.levelSystem.AddExp((int) distance));
			((UILabel) doubler_b.GetComponent(typeof(UILabel))).alpha = 0;
		}
		scoreShareIntentButton.SendMessage("setScore", score);
		this.dailyChallenge.Sprawdz();
		// The cash label shows the score formatted by przecinek.Dodaj, and the same score is added
		// to the stored cash a few lines below.
		amount_cash.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("V$ ", przecinek.Dodaj(score));
		StartCoroutine_Auto(music_fade());
		((UnityEngine.Light) swiatlo.GetComponent(typeof(UnityEngine.Light))).color = UnityEngine.Color.white;
		isGameover = true;
		// Making the vehicle kinematic stops physics from moving it after the run ends; Resume
		// turns this back off.
		vehicle.rigidbody.isKinematic = true;
		playing = 0;
		isEventInProgress = false;
		UnityEngine.GameObject.Find("gPlusSocialListener").SendMessage("getPoints", score.ToString());
		// Lifetime totals in PlayerPrefs are running sums: each run reads the stored value and
		// writes it back with this run's count added.
		UnityEngine.PlayerPrefs.SetInt("total_events_survived", UnityEngine.PlayerPrefs.GetInt("total_events_survived") + events_survived);
		UnityEngine.PlayerPrefs.SetInt("passiveee", UnityEngine.PlayerPrefs.GetInt("passiveee") + passive);
		UnityEngine.PlayerPrefs.SetInt("agressiveee", UnityEngine.PlayerPrefs.GetInt("agressiveee") + agressive);
		// Cash goes through CryptoPlayerPrefs, not the plain PlayerPrefs used for the statistics,
		// so it must be read and written through the same class.
		CryptoPlayerPrefs.SetInt("cash", CryptoPlayerPrefs.GetInt("cash") + score);
		StartCoroutine_Auto(this.cashAndCreditsLevel.UpdateVs());
		StartCoroutine_Auto(this.cashAndCreditsLevel.UpdateCr());
		CancelInvoke("InvokeEvents");
		// Wall-clock length of the run, measured with realtimeSinceStartup so pauses at time scale
		// 0 are included. It is used only in the event report below.
		float raceTime = (UnityEngine.Time.realtimeSinceStartup - realtimeStartTime);
		StartCoroutine_Auto(global::DataspinManager.PostRace(score, (int) distance));
		StartCoroutine_Auto(global::DataspinManager.AddCoins(score, "GAME", "false"));
		combo_value = 0;
		UnityEngine.PlayerPrefs.SetInt("total_score", UnityEngine.PlayerPrefs.GetInt("total_score") + score);
		// Distance is a float here. The sum is taken in float and then truncated, so a stored
		// total of 1000 plus a distance of 250.8 becomes 1250.
		UnityEngine.PlayerPrefs.SetInt("total_distance", (int) (UnityEngine.PlayerPrefs.GetInt("total_distance") + distance));
		UnityEngine.PlayerPrefs.SetInt("total_misses", UnityEngine.PlayerPrefs.GetInt("total_misses") + near_miss_count);
		KamcordEnd();
		if (nvidia_event) {
			// The receiver gets the five counters as a positional list, so the order of these Add
			// calls is part of the message format: cubes caught, sponsored V$, sponsored Cr, race
			// seconds, cubes rezzed.
			System.Collections.Generic.List<int> eventInfo = new System.Collections.Generic.List<int>();
			eventInfo.Add(nvidia_cubesCaughtCount);
			eventInfo.Add(nvidia_sponsoredVS);
			eventInfo.Add(nvidia_sponsoredCr);
			eventInfo.Add((int) raceTime);
			eventInfo.Add(nvidia_cubesRezzed);
			game_camera_gameObject.SendMessage("submitInfo", eventInfo);
		}
		this.submitPlay.Submit();
		CalculateUpgrades();
	}

	/// <summary>
	/// Closes a screen recording if one is running and opens the share view with titles,
	/// descriptions and the score as metadata. The sprite stop and the time-scale reset happen even
	/// when nothing was recording.
	/// </summary>
	public virtual void KamcordEnd() {
		if (Kamcord.IsRecording() && Kamcord.IsEnabled()) {
			Kamcord.StopRecording();
			Kamcord.SetVideoTitle("Voxel Rush Gameplay!");
			Kamcord.SetYouTubeSettings(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Voxel Rush gameplay on ", UnityEngine.SystemInfo.deviceModel), " #voxelrush Get it for Android http://app.example/android or iOS http://app.example/ios"), "voxel,rush,gameplay,android,mobile,game,run,fast,speed,fun");
			Kamcord.SetDeveloperMetadata(Kamcord.MetadataType.score, "Score", score.ToString());
			Kamcord.SetFacebookDescription("Voxel Rush gameplay recorded with Kamcord! #voxelrush Get it for Android http://app.example/android or iOS http://app.example/ios");
			Kamcord.SetTwitterDescription("Voxel Rush gameplay recorded with Kamcord! #voxelrush Get it for Android http://app.example/android or iOS http://app.example/ios");
			Kamcord.ShowView();
			StartCoroutine_Auto(global::DataspinManager.CustomEvent(401));
		}
		kamcordSprite.gameObject.SendMessage("stop");
		UnityEngine.Time.timeScale = 1;
	}

	public virtual void stopCountDown() {
		StopCoroutine("CountDown");
	}

	/// <summary>
	/// Shield-offer countdown of 3.5 seconds. It uses realtimeSinceStartup because NotSoDeadBaby
	/// sets the time scale to 0; yielding null still resumes every frame while scaled time is
	/// frozen.
	/// </summary>
	public virtual System.Collections.IEnumerator CountDown() {
		UnityEngine.Debug.Log("shieldDialogShowing!");
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		while (startTime + 3.5f > UnityEngine.Time.realtimeSinceStartup) {
			((UISprite) notSoDeadCircle.GetComponent(typeof(UISprite))).fillAmount = 1 - ((UnityEngine.Time.realtimeSinceStartup - startTime) / 3.5f);
			yield return null;
		}
		UnityEngine.Debug.Log("koniec czasu!");
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("clickedShiled: ", clickedShield), ", startedBuying: "), startedBuying), ", isGameover: "), isGameover));
		// The run ends only if nothing else has ended it, the shield button was not pressed
		// (clickedShield 0) and no purchase is running (startedBuying not 1). Otherwise the
		// handler for that action is left to continue.
		if (!isGameover && clickedShield == 0 && startedBuying != 1) {
			((UIPanel) notSoDeadPanel.GetComponent(typeof(UIPanel))).alpha = 0;
			// Mode flags are checked in a fixed order: not multiplayer means single-player;
			// otherwise platform war, then custom challenge, then real-time, then plain
			// multiplayer.
			if (multiplayerGame == 0) {
				TrueSingleDead();
			} else if (platformWar == 1) {
				StartCoroutine_Auto(TruePlatformDead());
			} else if (customChallenge == 1) {
				TrueCustomDead();
			} else if (realTimeGame == 1) {
				TrueRealTimeDead();
			} else {
				TrueMultiDead();
			}
			// Restores normal time after the frozen shield dialog, whichever end-of-run handler
			// ran.
			UnityEngine.Time.timeScale = 1;
		}
		// The quick-shop panel is hidden only when no purchase has started, so a purchase in
		// progress keeps it on screen.
		if (startedBuying == 0) {
			((UIPanel) quickShopPanel.GetComponent(typeof(UIPanel))).alpha = 0;
		}
		UnityEngine.Debug.Log("koniec!");
	}

	public virtual void setRealTimeDataInterval(float interval) {
		realtimeDataInterval = interval;
	}

	/// <summary>
	/// Starts a real-time duel. Both repeats read realtimeDataInterval at this moment, so
	/// setRealTimeDataInterval must be called first, and later changes do not affect them.
	/// TrueRealTimeDead and TrueRealTimeLeave cancel them.
	/// </summary>
	public virtual void thisIsRealTime() {
		realTimeGame = 1;
		realtimeRivalAlive = true;
		InvokeRepeating("sendParticipantPositionInfo", realtimeDataInterval, realtimeDataInterval);
		InvokeRepeating("sendParticipantScoreInfo", realtimeDataInterval, realtimeDataInterval);
	}

	public virtual void sendParticipantPositionInfo() {
		realtimeManager.SendMessage("sendMyPosition", transform.position);
	}

	public virtual void sendParticipantScoreInfo() {
		realtimeManager.SendMessage("sendMyScore", score);
	}

	/// <summary>
	/// Sends the final score and position to the real-time manager; both real-time end handlers
	/// call this.
	/// </summary>
	public virtual void realTimeRaceEnded() {
		realtimeManager.SendMessage("sendGameOverScore", score);
		realtimeManager.SendMessage("sendGameOverPosition", transform.position);
	}

	/// <summary>
	/// tab is read by position: 0 is my name, 1 my picture, 2 the rival's name, 3 the rival's
	/// picture. Any entry not already of the right type is coerced, and fewer than four entries
	/// throws.
	/// </summary>
	public virtual void setNamesAndPics(object[] tab) {
		// The panel is switched on while its four widgets are filled and switched off again at the
		// end; the real-time end handlers show it later.
		NGUITools.SetActive(realTimeGameOver_panel, true);
		object myName = tab[0];
		if (!(myName is string)) {
			myName = Boo.Lang.Runtime.RuntimeServices.Coerce(myName, typeof(string));
		}
		realtimeMyName.text = (string) myName;
		object myPic = tab[1];
		if (!(myPic is UnityEngine.Texture)) {
			myPic = Boo.Lang.Runtime.RuntimeServices.Coerce(myPic, typeof(UnityEngine.Texture));
		}
		realtimeMyPic.mainTexture = (UnityEngine.Texture) myPic;
		object rivalName = tab[2];
		if (!(rivalName is string)) {
			rivalName = Boo.Lang.Runtime.RuntimeServices.Coerce(rivalName, typeof(string));
		}
		realtimeRivalName.text = (string) rivalName;
		object rivalPic = tab[3];
		if (!(rivalPic is UnityEngine.Texture)) {
			rivalPic = Boo.Lang.Runtime.RuntimeServices.Coerce(rivalPic, typeof(UnityEngine.Texture));
		}
		realtimeRivalPic.mainTexture = (UnityEngine.Texture) rivalPic;
		NGUITools.SetActive(realTimeGameOver_panel, false);
	}

	public virtual void createExplosion(UnityEngine.Vector3 pos) {
	}

	/// <summary>
	/// Only reacts during an active, unfinished run. Under 30 on timerFloat the duel counts as
	/// failed ("rivalLeave"); at 30 or more, for example 30.0, it counts as a rival surrender and a
	/// win.
	/// </summary>
	public virtual void rivalLeft() {
		if (playing != 0 && !isGameover) {
			if (!(timerFloat >= 30)) {
				TrueRealTimeLeave("rivalLeave");
			} else {
				TrueRealTimeLeave("rivalSurrender");
			}
		}
	}

	/// <summary>
	/// Stopping rivalLeaveTimer first keeps its 15-second fallback from overwriting the result
	/// decided here. The score is stored before realtimeWinOrLose compares it.
	/// </summary>
	public virtual void rivalDied(long score) {
		StopCoroutine("rivalLeaveTimer");
		realtimeRivalIntScore = (int) score;
		realtimeRivalAlive = false;
		realtimeRivalScore.text = przecinek.Dodaj((int) score);
		realtimeWinOrLose();
	}

	public virtual void realtimeWinOrLose() {
		if (!realtimeRivalAlive) {
			StartCoroutine_Auto(global::DataspinManager.CustomEvent(374));
			if (realtimeRivalIntScore > score) {
				realtimeWinOrLoseLabel.text = "you lose";
				realtimePrizeWonLabel.alpha = 0;
				realtimePrizeLabel.alpha = 0;
				realtimeMyFrame.color = new UnityEngine.Color(1, 0, 0);
				realtimeRivalFrame.color = new UnityEngine.Color(0.4f, 1, 0);
			} else if (realtimeRivalIntScore == score) {
				realtimePrizeWonLabel.alpha = 0;
				realtimePrizeLabel.alpha = 0;
				realtimeWinOrLoseLabel.text = "draw!";
				realtimeMyFrame.color = new UnityEngine.Color(0.22f, 0.675f, 1);
				realtimeRivalFrame.color = new UnityEngine.Color(0.22f, 0.675f, 1);
			} else {
				realtimePrizeWonLabel.alpha = 1;
				realtimePrizeLabel.alpha = 1;
				realtimeWinOrLoseLabel.text = "you win!";
				realtimeMyFrame.color = new UnityEngine.Color(0.4f, 1, 0);
				realtimeRivalFrame.color = new UnityEngine.Color(1, 0, 0);
				realtimeManager.SendMessage("calculatePrize");
			}
		}
	}

	/// <summary>
	/// Fallback for a rival that never reports its death. It waits 15 one-second steps in scaled
	/// time, which runs at normal speed because the end handlers reset the time scale to 1, and
	/// then awards a win with the rival shown as "m.i.a.".
	/// </summary>
	public virtual System.Collections.IEnumerator rivalLeaveTimer() {
		float time = 0;
		while (time < 15f) {
			yield return new UnityEngine.WaitForSeconds(1);
			time++;
		}
		realtimePrizeWonLabel.alpha = 1;
		realtimePrizeLabel.alpha = 1;
		realtimeRivalScore.text = "m.i.a.";
		realtimeWinOrLoseLabel.text = "you win!";
		realtimeMyFrame.color = new UnityEngine.Color(0.4f, 1, 0);
		realtimeRivalFrame.color = new UnityEngine.Color(1, 0, 0);
		realtimeManager.SendMessage("calculatePrize");
	}

	/// <summary>
	/// Local death in a real-time duel. The guard on isGameover and playing makes it run at most
	/// once per race. It stops rezzing, reports the final score and position, and tears down the
	/// game UI and the position and score repeats.
	/// </summary>
	public virtual void TrueRealTimeDead() {
		if (!isGameover && playing == 1) {
			playing = 0;
			realtimeManager.SendMessage("stopRezzing");
			realTimeRaceEnded();
			isGameover = true;
			realtimeMyScore.text = przecinek.Dodaj(score.ToString());
			StartCoroutine("music_fade");
			UnityEngine.Time.timeScale = 1;
			StopCoroutine("GrabPowerup");
			StopCoroutine("RenderGameUI");
			NGUITools.SetActive(realTimeGameOver_panel, true);
			((UIPanel) realTimeGameOver_panel.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(realTimeGameOver_panel, 1, 1);
			TweenAlpha.Begin(UI_gameObject, 0.5f, 0);
			vehicle.rigidbody.isKinematic = true;
			CancelInvoke("sendParticipantPositionInfo");
			CancelInvoke("sendParticipantScoreInfo");
			TweenAlpha.Begin(timerPanel, 0.5f, 0);
			// If the rival already died, the result is known now; otherwise the result waits for
			// rivalDied or for the 15-second fallback.
			if (!realtimeRivalAlive) {
				realtimeWinOrLose();
			} else {
				StartCoroutine("rivalLeaveTimer");
			}
		}
	}

	/// <summary>
	/// Same teardown as TrueRealTimeDead, but the result comes from reason instead of from
	/// comparing scores. Only "rivalSurrender" requests a prize, and a reason matching none of the
	/// four strings leaves the result labels unchanged.
	/// </summary>
	public virtual void TrueRealTimeLeave(string reason) {
		if (!isGameover && playing == 1) {
			playing = 0;
			realtimeManager.SendMessage("stopRezzing");
			realTimeRaceEnded();
			isGameover = true;
			StartCoroutine("music_fade");
			UnityEngine.Time.timeScale = 1;
			StopCoroutine("GrabPowerup");
			StopCoroutine("RenderGameUI");
			NGUITools.SetActive(realTimeGameOver_panel, true);
			((UIPanel) realTimeGameOver_panel.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(realTimeGameOver_panel, 1, 1);
			TweenAlpha.Begin(UI_gameObject, 0.5f, 0);
			vehicle.rigidbody.isKinematic = true;
			CancelInvoke("sendParticipantPositionInfo");
			CancelInvoke("sendParticipantScoreInfo");
			TweenAlpha.Begin(timerPanel, 0.5f, 0);
			if (reason == "leave") {
				realtimeWinOrLoseLabel.text = "game failed";
				realtimePrizeWonLabel.alpha = 0;
				realtimePrizeLabel.alpha = 0;
				realtimeMyScore.text = "left";
				realtimeMyFrame.color = new UnityEngine.Color(1, 0, 0);
				realtimeRivalFrame.color = new UnityEngine.Color(0.4f, 1, 0);
			} else if (reason == "surrender") {
				realtimeWinOrLoseLabel.text = "you lose";
				realtimeMyScore.text = "m.i.a.";
				realtimePrizeWonLabel.alpha = 0;
				realtimePrizeLabel.alpha = 0;
				realtimeMyFrame.color = new UnityEngine.Color(1, 0, 0);
				realtimeRivalFrame.color = new UnityEngine.Color(0.4f, 1, 0);
			} else if (reason == "rivalSurrender") {
				realtimeWinOrLoseLabel.text = "you win";
				realtimePrizeWonLabel.alpha = 1;
				realtimePrizeLabel.alpha = 1;
				realtimeMyScore.text = score.ToString();
				realtimeRivalScore.text = "m.i.a.";
				realtimeRivalFrame.color = new UnityEngine.Color(1, 0, 0);
				realtimeMyFrame.color = new UnityEngine.Color(0.4f, 1, 0);
				realtimeManager.SendMessage("calculatePrize");
			} else if (reason == "rivalLeave") {
				realtimeWinOrLoseLabel.text = "game failed";
				realtimePrizeWonLabel.alpha = 0;
				realtimePrizeLabel.alpha = 0;
				realtimeMyScore.text = score.ToString();
				realtimeRivalScore.text = "left";
				realtimeRivalFrame.color = new UnityEngine.Color(1, 0, 0);
				realtimeMyFrame.color = new UnityEngine.Color(0.4f, 1, 0);
			}
		}
	}

	/// <summary>
	/// Prizes under 100 are labelled as credits and 100 or more as V$, so 99 shows "credits won: "
	/// and 100 shows "V$ won: ".
	/// </summary>
	public virtual void realtimePrizeValue(int howMany) {
		if (howMany < 100) {
			realtimePrizeWonLabel.text = "credits won: ";
		} else {
			realtimePrizeWonLabel.text = "V$ won: ";
		}
		realtimePrizeLabel.text = howMany.ToString();
	}

	/// <summary>
	/// Opens the shield dialog at most once per run: shieldDialogShown stays 1 afterwards, so a
	/// later call does nothing.
	/// </summary>
	public virtual void NotSoDeadBaby() {
		if (shieldDialogShown == 0) {
			NGUITools.SetActive(notSoDeadPanel, true);
			vungleManager.SendMessage("isVideosAvailable");
			shieldDialogShown = 1;
			// Turns off collisions between layers 9 and 10 while the dialog decides the outcome.
			UnityEngine.Physics.IgnoreLayerCollision(9, 10, true);
			((UIPanel) notSoDeadPanel.GetComponent(typeof(UIPanel))).enabled = true;
			((UIPanel) notSoDeadPanel.GetComponent(typeof(UIPanel))).alpha = 1f;
			((UnityEngine.AudioSource) audio_camera.GetComponent(typeof(UnityEngine.AudioSource))).pitch = 0.5f;
			((UnityEngine.AudioSource) audio_camera_2.GetComponent(typeof(UnityEngine.AudioSource))).pitch = 0.5f;
			// Freezing the time scale stops the game while the dialog is open; CountDown or the
			// chosen action must restore it.
			UnityEngine.Time.timeScale = 0;
			StartCoroutine("CountDown");
		}
	}

	/// <summary>
	/// Pickups by tag and the tutorial gates by name; the body is OnCollisionEnterIterator.
	/// </summary>
	public virtual System.Collections.IEnumerator OnCollisionEnter(UnityEngine.Collision collision) {
		// A new iterator object is built for each collision, so each collision's coroutine keeps
		// its own state.
		return new OnCollisionEnterIterator(collision, this).GetEnumerator();
	}

	public virtual System.Collections.IEnumerator OnCollisionStay(UnityEngine.Collision collision) {
		// Obstacle contacts are handled only during active, unpaused play. contacts[0] is the only
		// contact point examined.
		if (collision.gameObject.tag == "Obstacle" && playing == 1 && paused == 0) {
			// A contact normal with |x| above 0.1 counts as a side scrape when crooked is 0.
			// Anything else, including every contact when crooked is not 0, is treated as a fatal
			// hit.
			if (!(UnityEngine.Mathf.Abs(collision.contacts[0].normal.x) <= 0.1f) && crooked == 0) {
				// Pushes along local x by 5000 times the normal's x, with the sign following it: a
				// normal x of 0.5 gives +2500 and -0.5 gives -2500.
				rigidbody.AddRelativeForce(UnityEngine.Vector3.left * -5000 * collision.contacts[0].normal.x);
				StartCoroutine_Auto(Bamp(collision.contacts[0].normal.x * UnityEngine.Vector3.left));
				// Combo feedback (light, shake, glitch, sound, schowaj_sie) plays only while a
				// combo is active.
				if (isCombo) {
					((UnityEngine.Light) swiatlo.GetComponent(typeof(UnityEngine.Light))).color = UnityEngine.Color.white;
					ThinksquirrelSoftware.Utilities.CameraShake.Shake();
					glitch();
					CreateSound(hitSound, 1.2f, 1 * soundVolume, 0);
					StartCoroutine_Auto(schowaj_sie());
				}
			} else if (!isGameover) {
				// The first fatal hit offers the shield dialog, or uses the shield module
				// automatically if one is fitted and enabled. A later hit ends the run.
				if (!shield_used) {
					if (shield_module != 1) {
						NotSoDeadBaby();
					} else {
						shield_used = true;
						StartCoroutine_Auto(SecondChance());
						shield_count.text = "Shield module used";
					}
				} else {
					TrueSingleDead();
				}
			}
		} else if (collision.gameObject.tag == "event_cube" && playing == 1 && paused == 0) {
			// Event cubes are fatal on any contact, with no side-scrape check. Each mode offers
			// the shield dialog first, except real-time duels, which end at once.
			if (multiplayerGame == 0) {
				if (!shield_used) {
					NotSoDeadBaby();
				} else {
					TrueSingleDead();
				}
			} else if (platformWar == 1) {
				if (!shield_used) {
					NotSoDeadBaby();
				} else {
					StartCoroutine_Auto(TruePlatformDead());
				}
			} else if (customChallenge == 1) {
				if (!shield_used) {
					NotSoDeadBaby();
				} else {
					TrueCustomDead();
				}
			} else if (realTimeGame == 1) {
				TrueRealTimeDead();
			} else if (!shield_used) {
				NotSoDeadBaby();
			} else {
				TrueMultiDead();
			}
		} else if (collision.gameObject.tag == "m_obstacle" && playing == 1 && paused == 0 && multiplayerGame == 1) {
			if (!(UnityEngine.Mathf.Abs(collision.contacts[0].normal.x) <= 0.1f) && crooked == 0) {
				rigidbody.AddRelativeForce(UnityEngine.Vector3.left * -5000 * collision.contacts[0].normal.x);
				StartCoroutine_Auto(Bamp(UnityEngine.Vector3.left * collision.contacts[0].normal.x));
				if (isCombo) {
					((UnityEngine.Light) swiatlo.GetComponent(typeof(UnityEngine.Light))).color = UnityEngine.Color.white;
					ThinksquirrelSoftware.Utilities.CameraShake.Shake();
					glitch();
					CreateSound(hitSound, 1.2f, 1 * soundVolume, 0);
					StartCoroutine_Auto(schowaj_sie());
				}
			} else if (platformWar == 1) {
				if (!shield_used) {
					NotSoDeadBaby();
				} else {
					StartCoroutine_Auto(TruePlatformDead());
				}
			} else if (customChallenge == 1) {
				if (!shield_used) {
					NotSoDeadBaby();
				} else {
					TrueCustomDead();
				}
			} else if (!shield_used) {
				NotSoDeadBaby();
			} else {
				TrueMultiDead();
			}
		} else if (collision.gameObject.tag == "realtimeObstacle" && playing == 1 && paused == 0 && multiplayerGame == 1) {
			((UIPanel) near_miss_panel.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(near_miss_panel, 0.1f, 1);
			((UnityEngine.Light) swiatlo.GetComponent(typeof(UnityEngine.Light))).color = UnityEngine.Color.white;
			ThinksquirrelSoftware.Utilities.CameraShake.Shake();
			glitch();
			CreateSound(hitSound, 1.2f, 1 * soundVolume, 0);
			// Destroying the obstacle makes each real-time obstacle cost the 500 points once
			// instead of on every Stay callback.
			UnityEngine.Object.Destroy(collision.gameObject);
			StartCoroutine_Auto(cooldown(2));
			// The penalty can take the score below zero, and the combo is reset along with it.
			score -= 500;
			isCombo = false;
			combo_value = 0;
			((UILabel) miss_label.GetComponent(typeof(UILabel))).color = UnityEngine.Color.red;
			Wibruj();
			((UILabel) miss_label.GetComponent(typeof(UILabel))).text = "-500 points!";
			// After 2 seconds the near-miss panel is hidden unless a new combo has started in the
			// meantime.
			yield return new UnityEngine.WaitForSeconds(2);
			if (!isCombo) {
				((UIPanel) near_miss_panel.GetComponent(typeof(UIPanel))).enabled = false;
			}
		}
	}

	public virtual System.Collections.IEnumerator PrepareMulti() {
		// (int)0.5f truncates to 0, so DestroyGUILayer gets 0.
		float layerDelay = 0.5f;
		TweenAlpha.Begin(multiPanel_1, 1, 0);
		TweenAlpha.Begin(multiPanel_2, 1, 0);
		iTween.CameraFadeAdd();
		Boo.Lang.Hash fadeOut = new Boo.Lang.Hash();
		fadeOut.Add("amount", 1);
		fadeOut.Add("time", 0.5f);
		fadeOut.Add("ignoretimescale", true);
		// The fade ignores the time scale, so it still runs if time is frozen; the panels are
		// disabled only once the screen is fully covered.
		iTween.CameraFadeTo(fadeOut);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		((UIPanel) multiPanel_2.GetComponent(typeof(UIPanel))).enabled = false;
		((UIPanel) multiPanel_1.GetComponent(typeof(UIPanel))).enabled = false;
		Boo.Lang.Hash fadeIn = new Boo.Lang.Hash();
		fadeIn.Add("amount", 0);
		fadeIn.Add("time", 0.5f);
		fadeIn.Add("ignoretimescale", true);
		iTween.CameraFadeTo(fadeIn);
		StartCoroutine_Auto(DestroyGUILayer((int) layerDelay));
	}

	/// <summary>
	/// Unpauses: restores physics, time scale, UI alpha and audio pitch, then reapplies the sound
	/// and music settings from PlayerPrefs.
	/// </summary>
	public virtual System.Collections.IEnumerator Resume() {
		vehicle.rigidbody.isKinematic = false;
		paused = 0;
		UnityEngine.Time.timeScale = 1;
		TweenAlpha.Begin(pause_panel_gameObject, 0.25f, 0);
		TweenAlpha.Begin(UI_gameObject, 0.25f, 1);
		audio_camera.audio.pitch = 1;
		audio_camera_2.audio.pitch = 1;
		if (UnityEngine.PlayerPrefs.GetInt("sounds") == 0) {
			soundVolume = 0;
			NGUITools.soundVolume = 0;
		} else {
			soundVolume = 1;
			NGUITools.soundVolume = 0.4f;
		}
		// Both tracks are always restarted. With music off both are silent; with music on, crooked
		// picks which of the two is heard at volume 1.
		if (UnityEngine.PlayerPrefs.GetInt("music") == 0) {
			musicVolume = 0;
			audio_camera.audio.volume = 0;
			audio_camera_2.audio.volume = 0;
			audio_camera.audio.Play();
			audio_camera_2.audio.Play();
		} else {
			musicVolume = 0.8f;
			if (crooked == 0) {
				audio_camera.audio.volume = 1f;
				audio_camera_2.audio.volume = 0;
			} else {
				audio_camera_2.audio.volume = 1f;
				audio_camera.audio.volume = 0;
			}
			audio_camera.audio.Play();
			audio_camera_2.audio.Play();
		}
		yield return new UnityEngine.WaitForSeconds(0.25f);
		// The pause panel is disabled only after its 0.25-second fade-out finishes.
		pause_panel.enabled = false;
	}

	public virtual System.Collections.IEnumerator wyjscie() {
		// czas is added to the stored play time, truncated to whole units, before the fade and
		// quit.
		UnityEngine.PlayerPrefs.SetInt("time_played", (int) (UnityEngine.PlayerPrefs.GetInt("time_played") + czas));
		iTween.CameraFadeAdd();
		Boo.Lang.Hash fadeOut = new Boo.Lang.Hash();
		fadeOut.Add("amount", 1);
		fadeOut.Add("time", 0.5f);
		fadeOut.Add("ignoretimescale", true);
		iTween.CameraFadeTo(fadeOut);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		UnityEngine.Application.Quit();
	}

	/// <summary>
	/// Back to the menu: like wyjscie, but the "gra" scene is loaded again instead of quitting.
	/// </summary>
	public virtual System.Collections.IEnumerator wyjscie_do_menu() {
		// Play time is saved before the scene reload.
		UnityEngine.PlayerPrefs.SetInt("time_played", (int) (UnityEngine.PlayerPrefs.GetInt("time_played") + czas));
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 0.5f, "ignoretimescale", true));
		yield return new UnityEngine.WaitForSeconds(0.5f);
		UnityEngine.Application.LoadLevel("gra");
	}
}
