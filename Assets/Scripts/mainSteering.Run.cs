/*
 * Runs the active game for the car object. Each frame, Update turns phone tilt or the left stick
 * into a steering angle and turns sharp steering into points. It also fills a meter that switches
 * the world into the crooked mode (Crook) and back (Straighten), and casts rays to each side that
 * start near_miss combos. The start coroutines (StartGry for single play, MultiStart, and
 * realtimeStart with trueRealtimeGo for matches) reset the shared run state, set playing to 1 and
 * start repeating Invoke calls. MultiStart gives one seed to LGC, bonux_LGC and event_LGC, so
 * Bonus_Rez and InvokeMultiEvents draw their values from that seed. Update's back-button chain and
 * FasterDead choose a pause, exit or death path from the mode flags.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class mainSteering : LGC
{
	public virtual void Update()
	{
		if (!isConsole)
		{
			// The pitch from the accelerometer is converted from radians to degrees (57.29578 is
			// 180/π) and its sign is flipped.
			angle = Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * (float)-1 * 57.29578f;
			// The angle is measured against the calibration captured at game start. For example, a
			// raw reading of -20 with a calibration of 10 gives |−20| − 10 = 10 degrees.
			angle = (float)((double)Mathf.Abs(angle) - calibration);
			// Both input paths end up limited to ±15, so the scoring below never sees an angle
			// larger than 15.
			angle = Mathf.Clamp(angle, -15, 15);
		}
		else
		{
			// The stick value is scaled by 15, so a value of 1 gives the same 15 as the upper tilt
			// clamp.
			angle = padController.getAnalog(ControllerAnalogs.LEFTSTICK_X) * 15;
		}
		if (playing == 1)
		{
			if (paused == 0)
			{
				// Pressing LB sends the same OnClick that a tap on the picture sprite sends, but
				// only when no picture is already being taken.
				if (padController.isPressed(ControllerButtons.LB) && takePic == 0)
				{
					takePicSprite.gameObject.SendMessage("OnClick");
				}
				multiTimer += Time.deltaTime;
				// top_speed keeps the highest value of fwd_speed × modifier seen so far. Frames
				// during a headstart are left out of the record.
				if (!(fwd_speed * (double)modifier <= top_speed) && !headstartInProgress)
				{
					top_speed = fwd_speed * (double)modifier;
				}
				// Any angle above 5 counts as aggressive steering and earns points on every frame
				// it lasts.
				if (!(angle <= 5))
				{
					tp_label.alpha = 1f;
					if (crooked == 0)
					{
						// Points depend on angle plus accel_level and are doubled while crooked.
						// Angle 15 with accel_level 5 gives 2 per frame when normal and 4 when
						// crooked. score is truncated to an int each frame, so a per-frame gain
						// below 1 leaves score unchanged while tp_points still grows.
						score = (int)((float)score + (angle + accel_level) / 10f);
						tp_points += (angle + accel_level) / 10f;
						// The evolve meter only fills in the normal state. While crooked, it only
						// drains.
						evolvePoints += (angle + accel_level) / 10f;
					}
					else
					{
						score = (int)((float)score + (angle + accel_level) / 5f);
						tp_points += (angle + accel_level) / 5f;
					}
					agressive++;
				}
				else
				{
					// When the player stops steering hard, the current streak in tp_points is
					// added to total_tp_points and the streak label is hidden.
					total_tp_points = (int)(total_tp_points + tp_points);
					tp_label.alpha = 0f;
					tp_points = 0.0;
					passive++;
				}
				if (!(evolvePoints < pointsToEvolve) && crooked == 0)
				{
					// The meter is capped at the threshold before Crook, so the drain below always
					// starts from a full meter.
					evolvePoints = pointsToEvolve;
					Crook();
				}
				if (crooked == 1)
				{
					// The meter drains by evolveMinus every frame, which is one thousandth of
					// pointsToEvolve. The crooked mode therefore lasts about 1000 frames (2500
					// drains at 2.5 per frame) and then calls Straighten.
					evolvePoints -= evolveMinus;
					if (!(evolvePoints > 0f))
					{
						Straighten();
					}
				}
				// Two rays start at the car's position, one pointing left and one pointing right.
				// An obstacle with one of the three obstacle tags within raydist of either ray
				// counts as a near miss.
				ray_l = new Ray(base.transform.position, Vector3.left);
				ray_r = new Ray(base.transform.position, Vector3.right);
				if (Physics.Raycast(ray_r, out hit, raydist) && ((hit.collider.gameObject.tag == "Obstacle" || hit.collider.gameObject.tag == "m_obstacle" || hit.collider.gameObject.tag == "realtimeObstacle") && !cd))
				{
					combo_value++;
					// near_miss receives the combo count as it stands now. Later near misses in
					// the same combo start their own coroutines with higher counts.
					StartCoroutine("near_miss", combo_value);
					StartCoroutine(PingPong(right_gradient));
					// cooldown sets cd before its first yield, so the left-ray check on this same
					// frame already sees cd set. At most one near miss is scored per 0.45 seconds,
					// even when both sides hit.
					StartCoroutine(cooldown(0.45f));
				}
				// This check reuses the hit field, which the right-side raycast above overwrote on
				// this frame.
				if (Physics.Raycast(ray_l, out hit, raydist) && ((hit.collider.gameObject.tag == "Obstacle" || hit.collider.gameObject.tag == "m_obstacle" || hit.collider.gameObject.tag == "realtimeObstacle") && !cd))
				{
					combo_value++;
					StartCoroutine("near_miss", combo_value);
					StartCoroutine(PingPong(left_gradient));
					StartCoroutine(cooldown(0.45f));
				}
			}
			// The back key, the menu key and the pad's START button share one chain. The first
			// state that matches wins: resume from pause, close the picture panel, give up the
			// shield offer, pause a non-realtime game, or leave a realtime match.
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || padController.isPressed(ControllerButtons.START))
			{
				if (paused == 1)
				{
					StartCoroutine(Resume());
				}
				else if (takePic == 1)
				{
					// Time is set back to normal speed and the share-picture panel is hidden and
					// disabled.
					Time.timeScale = 1f;
					((UIPanel)sharePicPanel.GetComponent(typeof(UIPanel))).alpha = 0f;
					((UIPanel)sharePicPanel.GetComponent(typeof(UIPanel))).enabled = false;
					takePic = 0;
				}
				else if (shieldDialogShown == 1)
				{
					// Pressing back while the shield offer is shown skips the offer and goes
					// straight to the death path for the current mode.
					FasterDead();
					TweenAlpha.Begin(notSoDeadPanel, 0.2f, 0f);
					TweenAlpha.Begin(quickShopPanel, 0.2f, 0f);
				}
				else if (realTimeGame != 1)
				{
					// Pausing shows the pause flow, fades out the game UI, silences both music
					// sources by setting pitch to 0, freezes the car's rigidbody and stops game
					// time.
					NGUITools.SetActive(settingsFlow, false);
					NGUITools.SetActive(pauseFlow, true);
					NGUITools.SetActive(pause_panel_gameObject, true);
					pause_panel.enabled = true;
					TweenAlpha.Begin(pause_panel_gameObject, 0.25f, 1f);
					TweenAlpha.Begin(UI_gameObject, 0.25f, 0f);
					audio_camera_2.audio.pitch = 0f;
					audio_camera.audio.pitch = 0f;
					vehicle.rigidbody.isKinematic = true;
					paused = 1;
					Time.timeScale = 0f;
				}
				else if (timerFloat >= 30f)
				{
					// How a realtime match is left depends on timerFloat. At 30 or more it is
					// recorded as "surrender", below 30 as "leave". Either way the room is left
					// and the prize label shows 0.
					realtimeWinOrLoseLabel.text = "m.i.a.";
					realtimeManager.SendMessage("leaveRoom");
					TrueRealTimeLeave("surrender");
					realtimePrizeLabel.text = "0";
				}
				else
				{
					realtimeWinOrLoseLabel.text = "game failed";
					realtimeManager.SendMessage("leaveRoom");
					TrueRealTimeLeave("leave");
					realtimePrizeLabel.text = "0";
				}
			}
		}
		// czas and klatki keep counting on every frame, even when no game is playing. StartGry
		// resets both to zero.
		czas += Time.deltaTime;
		klatki++;
	}

	/// <summary>
	/// While cd is set, the near-miss rays score nothing.
	/// </summary>
	public virtual IEnumerator cooldown(float time)
	{
		cd = true;
		yield return new WaitForSeconds(time);
		cd = false;
	}

	/// <summary>
	/// Started by name with the combo count. Each near miss pays 100 points times the combo; the
	/// combo ends when comboWaitTime passes without another one, or on a scrape (schowaj_sie).
	/// </summary>
	public virtual IEnumerator near_miss(int combo)
	{
		// Each call adds one to the near-miss count and may raise biggestCombo. Because score adds
		// 100 × combo, a three-miss combo pays 100 + 200 + 300 = 600.
		isCombo = true;
		near_miss_count++;
		if (combo > biggestCombo)
		{
			biggestCombo = combo;
		}
		score += 100 * combo;
		((UILabel)miss_label.GetComponent(typeof(UILabel))).color = Color.white;
		((UILabel)miss_label.GetComponent(typeof(UILabel))).text = "near miss x" + combo + "!";
		((UIPanel)near_miss_panel.GetComponent(typeof(UIPanel))).enabled = true;
		TweenAlpha.Begin(near_miss_panel, 0.1f, 1f);
		// swooshCd limits the near-miss sound to one every 0.2 seconds, however fast the near
		// misses come.
		if (!swooshCd)
		{
			CreateSound(nearSound, 1f, 1f * soundVolume, 0f);
			StartCoroutine(SwooshSoundCooldown());
		}
		yield return new WaitForSeconds(comboWaitTime);
		// Only the latest near miss of the combo ends it.
		if (isCombo && combo_value == combo)
		{
			isCombo = false;
			combo_value = 0;
			TweenAlpha.Begin(near_miss_panel, 0.2f, 0f);
		}
	}

	/// <summary>
	/// Sets swooshCd for 0.2 seconds so that near_miss skips its sound while the flag is set.
	/// </summary>
	public virtual IEnumerator SwooshSoundCooldown()
	{
		swooshCd = true;
		yield return new WaitForSeconds(0.2f);
		swooshCd = false;
	}

	/// <summary>
	/// Broadcasts "Castling" five times, one second apart, and then starts EndEvent.
	/// </summary>
	public virtual IEnumerator Castling()
	{
		Broadcast("Castling");
		yield return new WaitForSeconds(1f);
		Broadcast("Castling");
		yield return new WaitForSeconds(1f);
		Broadcast("Castling");
		yield return new WaitForSeconds(1f);
		Broadcast("Castling");
		yield return new WaitForSeconds(1f);
		Broadcast("Castling");
		yield return new WaitForSeconds(1f);
		StartCoroutine(EndEvent());
	}

	public virtual void Crook()
	{
		// Enters the crooked mode. The match manager is told, and a Crook broadcast goes out. The
		// first music source is muted and musicCome(1) is started, the UI turns white, and the fog
		// and background become near-black. From then on, Update doubles the steering points and
		// Rez spawns tilted obstacles.
		realtimeManager.SendMessage("isCrooked", true);
		Broadcast("Crook");
		crooked = 1;
		CreateSound(boom_2, 1f, 1f * soundVolume, 0f);
		ThinksquirrelSoftware.Utilities.CameraShake.Shake();
		glitch();
		audio_camera.audio.volume = 0f * musicVolume;
		ui_panel.SendMessage("White");
		StartCoroutine(musicCome(1));
		RenderSettings.fogColor = new Color(0.05f, 0.05f, 0.05f);
		game_camera.backgroundColor = new Color(0.05f, 0.05f, 0.05f);
	}

	public virtual void Straighten()
	{
		// Reverses Crook. The manager is told the flag is now false, the second music source is
		// muted and musicCome(0) is started, the UI turns black, and the fog and background become
		// near-white.
		realtimeManager.SendMessage("isCrooked", false);
		Broadcast("Straighten");
		StartCoroutine(musicCome(0));
		crooked = 0;
		ui_panel.SendMessage("Black");
		ThinksquirrelSoftware.Utilities.CameraShake.Shake();
		glitch();
		audio_camera_2.audio.volume = 0f * musicVolume;
		CreateSound(boom_2, 1f, 1f * soundVolume, 0f);
		RenderSettings.fogColor = new Color(0.988f, 0.988f, 0.988f);
		game_camera.backgroundColor = new Color(0.988f, 0.988f, 0.988f);
	}

	public virtual void InvokeMultiEvents()
	{
		// Runs every 30 seconds once MultiStart sets up the repeat. The event number comes from
		// event_LGC with theseed, and MultiStart seeds both from the match seed, so the draw
		// follows that seed. The check stops events after game over or when playing is not 1.
		if (!isGameover && playing == 1)
		{
			Debug.Log("losowanie eventu bazujac na lgc");
			StartCoroutine(EventAnnounce(event_LGC.LGC_rand(theseed, 39, 27, 7)));
			isEventInProgress = true;
			Debug.Log("wylosowane i pozamiatane");
		}
	}

	public virtual void awardPoints()
	{
		score += 10000;
	}

	public virtual IEnumerator realtimeStart()
	{
		// Resets the run state for a realtime match without starting music or the score timer.
		// trueRealtimeGo does that afterwards.
		score = 0;
		top_speed = 0.0;
		distance = 0.0;
		multiTimer = 0f;
		near_miss_count = 0;
		shieldDialogShown = 0;
		clickedShield = 0;
		isGameover = false;
		startedBuying = 0;
		clickedShield = 0;
		if ((bool)GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("realTimeGameStarted");
		}
		slowmosGained = 0;
		multiTimer = 0f;
		bonusesGained = 0;
		takePicSprite.alpha = 0f;
		takePicSprite.enabled = false;
		kamcordSprite.alpha = 0f;
		kamcordSprite.enabled = false;
		isTutorial = false;
		ostatnio_wylosowana = 6;
		DezaktywujDzieci();
		StopCoroutine("Twister");
		disortion.enabled = false;
		isCombo = false;
		HideComponents();
		gameover_panel.enabled = false;
		CancelInvoke("InvokeEvents");
		Vector3 eulerAngles = joint.transform.eulerAngles;
		eulerAngles.z = 0;
		joint.transform.eulerAngles = eulerAngles;
		CancelInvoke("zmien_trudnosc");
		CancelInvoke("RezFalling");
		CancelInvoke("Rez");
		CancelInvoke("Rez");
		CancelInvoke("RezGrowing");
		multiplayerGame = 1;
		slowmotion = 1;
		rez_freq = 0.3f;
		// total_plays is also the divisor for the skill average in trueRealtimeGo and MultiStart.
		PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);
		RenderShieldCount();
		dieObstacles();
		near_miss_count = 0;
		fwd_speed = default_velocity + 20.0;
		playing = 1;
		paused = 0;
		isGameover = false;
		vehicle.rigidbody.isKinematic = false;
		base.transform.position = new Vector3(0f, 0.363188f, 0f);
		start_panel.enabled = false;
		// Turns collision back on between layer 10 and layers 9 and 12.
		Physics.IgnoreLayerCollision(9, 10, false);
		Physics.IgnoreLayerCollision(12, 10, false);
		cd = false;
		Time.timeScale = 1f;
		fwd_accel = 0.01f;
		tp_points = 0.0;
		// Calibration is captured only while it is still 0.0. Later match starts keep the existing
		// zero point, while StartGry always captures it again.
		if (calibration == 0.0)
		{
			calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * (float)-1 * 57.29578f);
		}
		yield return new WaitForSeconds(1f);
		((UIPanel)event_now_panel.GetComponent(typeof(UIPanel))).alpha = 0f;
		InvokeRepeating("HighSpeedShakes", 0.1f, 0.1f);
		// The per-day counter key is "runsMultiToday" with data appended, so each different data
		// value has its own count.
		PlayerPrefs.SetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("runsMultiToday", data), PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("runsMultiToday", data)) + 1);
		StartCoroutine(DestroyGUILayer(1));
		StopCoroutine("Twister");
		StopCoroutine("CamInvert");
		StopCoroutine("Inversion");
		StopCoroutine("EarthQuake");
		if (!isConsole)
		{
			StartCoroutine("Recalibration");
		}
		NGUITools.SetActive(start_panel_go, false);
		slowmotion = 1;
		((UIPanel)slowmo_panel.GetComponent(typeof(UIPanel))).enabled = false;
		is_slowmo_inprogress = 0;
		takePicSprite.alpha = 0f;
		takePicSprite.enabled = false;
		kamcordSprite.alpha = 0f;
		kamcordSprite.enabled = false;
	}

	public virtual IEnumerator trueRealtimeGo()
	{
		((UIPanel)event_now_panel.GetComponent(typeof(UIPanel))).alpha = 0f;
		// skill is the average score per play. pointsToEvolve is a quarter of it, with a floor of
		// 2500. For example, 40000 over 4 plays gives 2500, while 100000 over 4 plays gives 6250
		// with evolveMinus at 6.25.
		skill = (float)PlayerPrefs.GetInt("total_score") * 1f / (float)PlayerPrefs.GetInt("total_plays");
		pointsToEvolve = skill / 4f;
		if (!(pointsToEvolve >= 2500f))
		{
			pointsToEvolve = 2500f;
		}
		evolveMinus = pointsToEvolve * 1f / 1000f;
		evolvePoints = 0f;
		crooked = 0;
		RenderSettings.fogColor = new Color(0.933f, 0.933f, 0.933f);
		game_camera.backgroundColor = new Color(0.933f, 0.933f, 0.933f);
		ui_panel.SendMessage("Black");
		takePicSprite.alpha = 0f;
		takePicSprite.enabled = true;
		TweenAlpha.Begin(ui_panel.gameObject, 0.5f, 1f);
		CreateSound(startSound, 1f, 1f * soundVolume, 0f);
		StartCoroutine("RenderGameUI");
		audio_camera.audio.Play();
		audio_camera_2.audio.Play();
		audio_camera.audio.volume = 1f * musicVolume;
		audio_camera_2.audio.volume = 0f * musicVolume;
		// Starts realtimeTimer together with the music.
		StartCoroutine(realtimeTimer());
		NGUITools.SetActive(takePicSprite.gameObject, false);
		yield return new WaitForSeconds(1f);
		takePicSprite.alpha = 0f;
		takePicSprite.enabled = true;
		kamcordSprite.alpha = 0f;
		kamcordSprite.enabled = false;
	}

	public virtual IEnumerator MultiStart(int seed)
	{
		if (UnityEngine.Random.Range(0, 100) > 50)
		{
			lastShownWasNvidia = true;
		}
		CancelInvoke("Bonus_Rez");
		CancelInvoke("Bonus_Rez");
		nvidia_cubesRezzed = 0;
		realtimeStartTime = (int)UnityEngine.Time.realtimeSinceStartup;
		nvidia_cubesCaughtCount = 0;
		nvidia_sponsoredCr = 0;
		nvidia_sponsoredVS = 0;
		System.GC.Collect();
		scoreUsed = false;
		quickShopShown = false;
		shieldDialogShown = 0;
		clickedShield = 0;
		startedBuying = 0;
		realtimeManager.SendMessage("singleGameStart");
		score = 0;
		top_speed = 0.0;
		distance = 0.0;
		multiTimer = 0f;
		near_miss_count = 0;
		ManagerOfAds.SendMessage("loadAllAds");
		shieldDialogShown = 0;
		clickedShield = 0;
		isGameover = false;
		startedBuying = 0;
		clickedShield = 0;
		RenderSettings.fogColor = new Color(0.933f, 0.933f, 0.933f);
		game_camera.backgroundColor = new Color(0.933f, 0.933f, 0.933f);
		if ((bool)GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("MultiGameStarted");
		}
		// Every generator gets the same seed, so the spawns and events drawn from LGC, bonux_LGC,
		// event_LGC and multiplayerRez follow that seed.
		theseed = seed;
		LGC.SetSeed(seed);
		bonux_LGC.SetSeed(seed);
		event_LGC.SetSeed(seed);
		multiplayerRez.seed = seed;
		StartCoroutine(PrepareMulti());
		CastPrefsToVar();
		StartCoroutine(DisableSomePanels());
		slowmosGained = 0;
		multiTimer = 0f;
		bonusesGained = 0;
		isTutorial = false;
		StartCoroutine("RenderGameUI");
		if ((bool)multiplayerGameOver_panel.GetComponent<UIPanel>().enabled)
		{
			TweenAlpha.Begin(multiplayerGameOver_panel, 0.2f, 0f);
		}
		// The first seeded event fires 30 seconds into the match, and another follows every 30
		// seconds.
		InvokeRepeating("InvokeMultiEvents", 30f, 30f);
		multiplayerGame = 1;
		currentLevel = PlayerPrefs.GetInt("player_level");
		ostatnio_wylosowana = 6;
		DezaktywujDzieci();
		CreateSound(startSound, 1f, 1f * soundVolume, 0f);
		StopCoroutine("Twister");
		disortion.enabled = false;
		isCombo = false;
		HideComponents();
		gameover_panel.enabled = false;
		CancelInvoke("InvokeEvents");
		Vector3 eulerAngles = joint.transform.eulerAngles;
		eulerAngles.z = 0;
		joint.transform.eulerAngles = eulerAngles;
		CancelInvoke("zmien_trudnosc");
		CancelInvoke("RezFalling");
		CancelInvoke("Rez");
		CancelInvoke("Rez");
		CancelInvoke("RezGrowing");
		((UIPanel)event_now_panel.GetComponent(typeof(UIPanel))).alpha = 0f;
		skill = (float)PlayerPrefs.GetInt("total_score") * 1f / (float)PlayerPrefs.GetInt("total_plays");
		pointsToEvolve = skill / 4f;
		if (!(pointsToEvolve >= 2500f))
		{
			pointsToEvolve = 2500f;
		}
		evolveMinus = pointsToEvolve * 1f / 1000f;
		evolvePoints = 0f;
		crooked = 0;
		ui_panel.SendMessage("Black");
		// Only plain seeded matches, neither realtime nor custom challenge, start with rozbiegowka
		// set and GrabPowerup running.
		if (realTimeGame == 0 && customChallenge == 0)
		{
			multiplayerRez.rozbiegowka = true;
			StartCoroutine("GrabPowerup");
		}
		// Spawning is stopped before the frequency is reset and then started again, so the spawner
		// restarts with its reset frequency.
		multiplayerRez.StopRezzing();
		multiplayerRez.ResetFreq();
		multiplayerRez.StartRezzing();
		((UIPanel)customChallengesPanel1.GetComponent(typeof(UIPanel))).alpha = 0f;
		((UIPanel)customChallengesPanel2.GetComponent(typeof(UIPanel))).alpha = 0f;
		audio_camera.audio.Play();
		audio_camera_2.audio.Play();
		audio_camera.audio.volume = 1f * musicVolume;
		audio_camera_2.audio.volume = 0f * musicVolume;
		StartCoroutine(music_start());
		slowmotion = 1;
		rez_freq = 0.3f;
		PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);
		RenderShieldCount();
		dieObstacles();
		near_miss_count = 0;
		// Seeded matches start at default_velocity plus a fixed 20, no matter what the player's
		// level is.
		fwd_speed = default_velocity + 20.0;
		playing = 1;
		paused = 0;
		isGameover = false;
		vehicle.rigidbody.isKinematic = false;
		base.transform.position = new Vector3(0f, 0.363188f, 0f);
		start_panel.enabled = false;
		Physics.IgnoreLayerCollision(9, 10, false);
		Physics.IgnoreLayerCollision(12, 10, false);
		cd = false;
		Time.timeScale = 1f;
		fwd_accel = 0.01f;
		tp_points = 0.0;
		if (calibration == 0.0)
		{
			calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * (float)-1 * 57.29578f);
		}
		yield return new WaitForSeconds(1f);
		((UIPanel)event_now_panel.GetComponent(typeof(UIPanel))).alpha = 0f;
		TweenAlpha.Begin(ui_panel.gameObject, 0.5f, 1f);
		InvokeRepeating("HighSpeedShakes", 0.1f, 0.1f);
		PlayerPrefs.SetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("runsMultiToday", data), PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("runsMultiToday", data)) + 1);
		// The camera fade goes to 0 over 1 second without regard to timeScale. DestroyGUILayer(1)
		// then removes the fade object once that time has passed.
		iTween.CameraFadeAdd();
		Boo.Lang.Hash fadeArgs = new Boo.Lang.Hash();
		fadeArgs.Add("amount", 0);
		fadeArgs.Add("time", 1);
		fadeArgs.Add("ignoretimescale", true);
		iTween.CameraFadeTo(fadeArgs);
		StartCoroutine(DestroyGUILayer(1));
		StopCoroutine("Twister");
		StopCoroutine("CamInvert");
		StopCoroutine("Inversion");
		StopCoroutine("EarthQuake");
		if (!isConsole)
		{
			StartCoroutine("Recalibration");
		}
		NGUITools.SetActive(start_panel_go, false);
		slowmotion = 1;
		((UIPanel)slowmo_panel.GetComponent(typeof(UIPanel))).enabled = false;
		is_slowmo_inprogress = 0;
	}

	public virtual IEnumerator Bamp(Vector3 wektor)
	{
		GameObject gameObject = null;
		// A vector with x at 0 or above uses cube_r, and a negative x uses cube_l.
		gameObject = ((!(wektor.x >= 0f)) ? cube_l : cube_r);
		gameObject.particleSystem.startColor = light_colour;
		gameObject.particleSystem.Play();
		// Particles are emitted for 0.2 seconds. A second later the remaining particles are
		// cleared.
		yield return new WaitForSeconds(0.2f);
		gameObject.particleSystem.Stop();
		yield return new WaitForSeconds(1f);
		gameObject.particleSystem.Clear();
	}

	/// <summary>
	/// Starts a single-player run. The seed is randomized, multiplayerGame is 0, rozbiegowka is
	/// set, and events repeat every event_interval seconds.
	/// </summary>
	public virtual IEnumerator StartGry()
	{
		nvidia_cubesRezzed = 0;
		realtimeStartTime = (int)UnityEngine.Time.realtimeSinceStartup;
		targetModuleScore = 900000000;
		realtimeManager.SendMessage("singleGameStart");
		RandomizeSeed();
		ManagerOfAds.SendMessage("loadAllAds");
		quickShopShown = false;
		expUsed = false;
		scoreUsed = false;
		harvesterUsed = false;
		if ((bool)GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Game Started");
		}
		klatki = 0;
		fps = 0.0;
		czas = 0f;
		shieldDialogShown = 0;
		startedBuying = 0;
		// playing stays 0 while the setup runs and becomes 1 only after the world has been cleared
		// and the speed has been set.
		playing = 0;
		isGameover = false;
		multiplayerGame = 0;
		rozbiegowka = true;
		StartCoroutine(stereoscopicSwicther.Sztarte());
		StartCoroutine("RenderGameUI");
		incrementAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 1);
		StartCoroutine(DisableSomePanels());
		slowmosGained = 0;
		bonusesGained = 0;
		escapeHW.hideAll();
		isTutorial = false;
		raveModule.Check();
		CastPrefsToVar();
		currentLevel = PlayerPrefs.GetInt("player_level");
		ostatnio_wylosowana = 6;
		CreateSound(startSound, 1f, 1f * soundVolume, 0f);
		disortion.enabled = false;
		HideComponents();
		gameover_panel.enabled = false;
		CancelInvoke("InvokeEvents");
		audio_camera.audio.volume = 1f * musicVolume;
		audio_camera_2.audio.volume = 0f * musicVolume;
		// An event_interval of 0.0 means it was never set, so it falls back to 40 seconds.
		if (event_interval == 0.0)
		{
			event_interval = 40f;
		}
		InvokeRepeating("InvokeEvents", event_interval, event_interval);
		audio_camera.audio.Play();
		audio_camera_2.audio.Play();
		DezaktywujDzieci();
		StartCoroutine(music_start());
		slowmotion = 1;
		rez_freq = 0.3f;
		PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);
		dieObstacles();
		near_miss_count = 0;
		// The starting speed grows with the player's level. Level 5 adds 10 to default_velocity.
		fwd_speed = default_velocity + currentLevel * 2f;
		playing = 1;
		paused = 0;
		isGameover = false;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			StartCoroutine(targetWidget.getRandomIds());
		}
		start_panel.enabled = false;
		base.transform.position = new Vector3(0f, 0.363188f, 0f);
		Physics.IgnoreLayerCollision(9, 10, false);
		Physics.IgnoreLayerCollision(12, 10, false);
		cd = false;
		Time.timeScale = 1f;
		fwd_accel = 0.01f;
		tp_points = 0.0;
		// Unlike the match starts, calibration is always captured again here, from how the phone
		// is held at this moment.
		calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * (float)-1 * 57.29578f);
		yield return new WaitForSeconds(1f);
		ui_panel.alpha = 1f;
		InvokeRepeating("HighSpeedShakes", 0.1f, 0.1f);
		PlayerPrefs.SetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("runsToday", data), PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("runsToday", data)) + 1);
		iTween.CameraFadeAdd();
		Boo.Lang.Hash fadeArgs = new Boo.Lang.Hash();
		fadeArgs.Add("amount", 0);
		// This fade lasts 2 seconds, and DestroyGUILayer(2) waits the same time before removing
		// the fade object.
		fadeArgs.Add("time", 2);
		fadeArgs.Add("ignoretimescale", true);
		iTween.CameraFadeTo(fadeArgs);
		StartCoroutine(DestroyGUILayer(2));
		if (!isConsole)
		{
			StartCoroutine("Recalibration");
		}
		NGUITools.SetActive(start_panel_go, false);
		shieldCount = CryptoPlayerPrefs.GetInt("shield_count");
		StartCoroutine("GrabPowerup");
		System.GC.Collect();
	}

	public virtual IEnumerator DestroyGUILayer(int time)
	{
		yield return new WaitForSeconds(time);
		// Removes the camera fade object by name after the given number of seconds.
		UnityEngine.Object.Destroy(GameObject.Find("iTween Camera Fade"));
	}

	public virtual void EnableGUILayer()
	{
	}

	public virtual void Refresh()
	{
		if (playing == 1 && paused == 0)
		{
			// The acceleration itself grows by derivative on every call, so the speed rises faster
			// and faster. After n calls, speed has gained 0.01n + derivative·n(n−1)/2.
			fwd_speed += fwd_accel;
			fwd_accel += derivative;
		}
	}

	/// <summary>
	/// Spawns one pickup ahead of the car: points, slow motion or invulnerability, and harvest cubes
	/// while the harvester is on. Seeded games draw it from bonux_LGC, so every player gets the same.
	/// </summary>
	public virtual void Bonus_Rez()
	{
		if (playing == 1 && paused == 0 && !isTutorial && !rozbiegowka)
		{
			// Seeded matches take the draw from bonux_LGC and fold it to zero or above with
			// Mathf.Abs. Other games use Random.Range(0, 100), which gives 0 to 99.
			int lot = (multiplayerGame == 1) ? Mathf.Abs(bonux_LGC.LGC_rand(theseed, 17, 11, 100)) : UnityEngine.Random.Range(0, 100);
			// Draws below 40 give points, 40–59 slow motion and 60–79 invulnerability. 80 and
			// above give a harvest cube while harvesterUsed is set, and points otherwise.
			GameObject bonus = (lot < 40) ? points_gameobject : (lot < 60) ? slowmo_gameobject : (lot < 80) ? immune_gameobject : harvesterUsed ? harvest_gameobject : points_gameobject;
			if (bonus == harvest_gameobject)
			{
				// Counts how many harvest cubes have been spawned in this run.
				nvidia_cubesRezzed++;
			}
			// The draw also sets the sideways position: lot × 8 − 400 puts 0 at −400 and 99 at
			// 392. The pickup appears 400 units ahead of obecna_pozycja.
			UnityEngine.Object.Instantiate(bonus, obecna_pozycja + new Vector3(lot * 8 - 400, 0f, 400f), Quaternion.identity);
		}
	}

	public virtual void Rez()
	{
		// Unlike Bonus_Rez, this spawner checks only pause, tutorial and rozbiegowka, not playing.
		if (paused == 0 && !isTutorial && !rozbiegowka)
		{
			if (crooked == 1)
			{
				// In the crooked mode, each obstacle pair gets one random tilt per axis from −15
				// to 14 (the integer Range excludes 15). Otherwise the obstacles stand upright.
				kwaternion = Quaternion.Euler(UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-15, 15));
			}
			else
			{
				kwaternion = Quaternion.identity;
			}
			float x = LGC_rand(seed, 13, 7, 817) - 400;
			// Two obstacles are placed 360 and 410 units ahead, each with its own LGC_rand offset,
			// and both share kwaternion.
			pool.Rez(obecna_pozycja + new Vector3(x, 0f, 360f), kwaternion);
			pool.Rez(obecna_pozycja + new Vector3((float)LGC_rand(seed, 13, 7, 817) - 400f, 0f, 410f), kwaternion);
		}
	}

	public virtual void FasterDead()
	{
		// The first mode flag that matches chooses the death path: single play first, then
		// platform war, custom challenge and realtime, with plain multiplayer as the fallback.
		notSoDeadPanel.GetComponent<UIPanel>().alpha = 0f;
		if (multiplayerGame == 0)
		{
			TrueSingleDead();
		}
		else if (platformWar == 1)
		{
			StartCoroutine(TruePlatformDead());
		}
		else if (customChallenge == 1)
		{
			TrueCustomDead();
		}
		else if (realTimeGame == 1)
		{
			TrueRealTimeDead();
		}
		else
		{
			TrueMultiDead();
		}
	}
}
