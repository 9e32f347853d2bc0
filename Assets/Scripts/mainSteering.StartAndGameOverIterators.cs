/*
 * Runs the start and end of a run on mainSteering as coroutines. Each generator class stores its
 * arguments and returns a fresh Enumerator from GetEnumerator, and each MoveNext switches on
 * _state: the default case is the first entry, 2 or 3 resumes after a yielded wait, and 1 means
 * finished. The two start iterators reset the owner's per-run counters, flags, repeating invokes,
 * audio and physics, then wait one second before fading the UI in. GameoverPlatformWarIterator and
 * NotSoDeadPanelIterator end a run, and GameoverIterator only flashes the camera. They pass
 * information through owner fields, such as realtimeStartTime, which is set at start and read at
 * game over, and lastShownWasNvidia, which the ad choice reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

public partial class mainSteering : LGC
{
	[Serializable]
	internal sealed class StartSingleGameIterator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// Copied into every Enumerator, so each enumeration starts with this seed and its own
		/// _state.
		/// </summary>
		internal int seed;

		internal mainSteering owner;

		public StartSingleGameIterator(int seed, mainSteering self_)
		{
			this.seed = seed;
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(seed, owner);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// Kept as fields, not locals, because the enumerator holds its values between MoveNext
			/// calls; only used to zero the joint's z rotation at start.
			/// </summary>
			internal int jointTilt;

			internal Vector3 jointAngles;

			internal int seed;

			internal mainSteering owner;

			public Enumerator(int seed, mainSteering self_)
			{
				this.seed = seed;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Random.Range with int bounds excludes the maximum, so this picks 51..99,
					// which is 49 of 100 values, about a 49% chance. The flag makes the next
					// platform-war game over skip the house-ad branch.
					if (UnityEngine.Random.Range(0, 100) > 50)
					{
						owner.lastShownWasNvidia = true;
					}
					owner.CancelInvoke("Bonus_Rez");
					owner.CancelInvoke("Bonus_Rez");
					owner.nvidia_cubesRezzed = 0;
					// Truncated to whole seconds. GameoverPlatformWarIterator subtracts this from
					// the realtime clock to get playTime.
					owner.realtimeStartTime = (int)Time.realtimeSinceStartup;
					owner.nvidia_cubesCaughtCount = 0;
					owner.nvidia_sponsoredCr = 0;
					owner.nvidia_sponsoredVS = 0;
					GC.Collect();
					owner.scoreUsed = false;
					owner.quickShopShown = false;
					owner.shieldDialogShown = 0;
					owner.clickedShield = 0;
					owner.startedBuying = 0;
					owner.realtimeManager.SendMessage("singleGameStart");
					owner.score = 0;
					owner.top_speed = 0;
					owner.distance = 0;
					owner.multiTimer = 0;
					owner.near_miss_count = 0;
					owner.ManagerOfAds.SendMessage("loadAllAds");
					owner.shieldDialogShown = 0;
					owner.clickedShield = 0;
					owner.isGameover = false;
					owner.startedBuying = 0;
					owner.clickedShield = 0;
					RenderSettings.fogColor = new Color(0.933f, 0.933f, 0.933f);
					owner.game_camera.backgroundColor = new Color(0.933f, 0.933f, 0.933f);
					if ((bool)GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen("MultiGameStarted");
					}
					// The owner's three LGC generators and multiplayerRez all receive the same
					// seed, so their sequences start from that seed rather than from a random one.
					owner.theseed = seed;
					owner.LGC.SetSeed(seed);
					owner.bonux_LGC.SetSeed(seed);
					owner.event_LGC.SetSeed(seed);
					owner.multiplayerRez.seed = seed;
					owner.StartCoroutine_Auto(owner.PrepareMulti());
					owner.CastPrefsToVar();
					owner.StartCoroutine_Auto(owner.DisableSomePanels());
					owner.slowmosGained = 0;
					owner.multiTimer = 0;
					owner.bonusesGained = 0;
					owner.isTutorial = false;
					owner.StartCoroutine("RenderGameUI");
					if (((UIPanel)owner.multiplayerGameOver_panel.GetComponent(typeof(UIPanel))).enabled)
					{
						TweenAlpha.Begin(owner.multiplayerGameOver_panel, 0.2f, 0f);
					}
					// Every 30 seconds, with the first call after 30 seconds.
					// GameoverPlatformWarIterator cancels it by the same method name.
					owner.InvokeRepeating("InvokeMultiEvents", 30f, 30f);
					owner.multiplayerGame = 1;
					owner.currentLevel = PlayerPrefs.GetInt("player_level");
					owner.ostatnio_wylosowana = 6;
					owner.DezaktywujDzieci();
					owner.CreateSound(owner.startSound, 1f, 1f * owner.soundVolume, 0f);
					owner.StopCoroutine("Twister");
					owner.disortion.enabled = false;
					owner.isCombo = false;
					owner.HideComponents();
					owner.gameover_panel.enabled = false;
					owner.CancelInvoke("InvokeEvents");
					jointTilt = 0;
					// eulerAngles returns a copy, so the vector is edited and then written back as
					// a whole; only z is forced to 0.
					jointAngles = owner.joint.transform.eulerAngles;
					jointAngles.z = jointTilt;
					owner.joint.transform.eulerAngles = jointAngles;
					owner.CancelInvoke("zmien_trudnosc");
					owner.CancelInvoke("RezFalling");
					owner.CancelInvoke("Rez");
					owner.CancelInvoke("Rez");
					owner.CancelInvoke("RezGrowing");
					owner.event_now_panel.GetComponent<UIPanel>().alpha = 0f;
					// Average score per play, read before total_plays is incremented further down,
					// so the run that is starting is not counted. Example: total_score 80000 and
					// total_plays 4 give skill 20000.
					owner.skill = (float)PlayerPrefs.GetInt("total_score") * 1f / (float)PlayerPrefs.GetInt("total_plays");
					// A quarter of skill with a floor of 2500. Skill 20000 gives 5000, and skill
					// 6000 gives 1500, which is raised to 2500.
					owner.pointsToEvolve = (int)owner.skill / 4;
					if (owner.pointsToEvolve < 2500)
					{
						owner.pointsToEvolve = 2500;
					}
					// pointsToEvolve divided by 1000, e.g. 5000 gives 5.0 and the 2500 floor gives
					// 2.5.
					owner.evolveMinus = (float)owner.pointsToEvolve * 1f / 1000f;
					owner.evolvePoints = 0;
					owner.crooked = 0;
					owner.ui_panel.SendMessage("Black");
					// The warm-up and powerup grab run only when the game is neither real-time nor
					// a custom challenge.
					if (owner.realTimeGame == 0 && owner.customChallenge == 0)
					{
						owner.multiplayerRez.rozbiegowka = true;
						owner.StartCoroutine("GrabPowerup");
					}
					// Stopping before resetting the frequency and restarting means rezzing never
					// runs on a schedule left over from the previous run.
					owner.multiplayerRez.StopRezzing();
					owner.multiplayerRez.ResetFreq();
					owner.multiplayerRez.StartRezzing();
					((UIPanel)owner.customChallengesPanel1.GetComponent(typeof(UIPanel))).alpha = 0f;
					((UIPanel)owner.customChallengesPanel2.GetComponent(typeof(UIPanel))).alpha = 0f;
					owner.audio_camera.audio.Play();
					owner.audio_camera_2.audio.Play();
					owner.audio_camera.audio.volume = 1f * owner.musicVolume;
					// Only the first music source is audible at start; the second plays at zero
					// volume.
					owner.audio_camera_2.audio.volume = 0f * owner.musicVolume;
					owner.StartCoroutine_Auto(owner.music_start());
					owner.slowmotion = 1;
					owner.rez_freq = 0.3f;
					PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);
					owner.RenderShieldCount();
					owner.dieObstacles();
					owner.near_miss_count = 0;
					owner.fwd_speed = owner.default_velocity + 20;
					owner.playing = 1;
					owner.paused = 0;
					owner.isGameover = false;
					owner.vehicle.rigidbody.isKinematic = false;
					owner.transform.position = new Vector3(0f, 0.363188f, 0f);
					owner.start_panel.enabled = false;
					Physics.IgnoreLayerCollision(9, 10, false);
					Physics.IgnoreLayerCollision(12, 10, false);
					owner.cd = false;
					Time.timeScale = 1f;
					owner.fwd_accel = 0.01f;
					owner.tp_points = 0;
					if (owner.calibration == 0)
					{
						// Measured only when no calibration is stored yet. Atan2 gives radians,
						// 57.29578 converts them to degrees, and Abs keeps the tilt positive.
						owner.calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * -1f * 57.29578f);
					}
					// Resumes in case 2 after one scaled second; timeScale was set to 1 just
					// above.
					return Yield(2, new WaitForSeconds(1f));
				case 2:
					((UIPanel)owner.event_now_panel.GetComponent(typeof(UIPanel))).alpha = 0f;
					TweenAlpha.Begin(owner.ui_panel.gameObject, 0.5f, 1f);
					owner.InvokeRepeating("HighSpeedShakes", 0.1f, 0.1f);
					// A per-key counter: the key is "runsMultiToday" with owner.data appended, so
					// each distinct data value counts its own runs.
					PlayerPrefs.SetInt(RuntimeServices.op_Addition("runsMultiToday", owner.data), PlayerPrefs.GetInt(RuntimeServices.op_Addition("runsMultiToday", owner.data)) + 1);
					iTween.CameraFadeAdd();
					// Fades the camera overlay to transparent over one second, ignoring timeScale.
					iTween.CameraFadeTo(new Hash { { "amount", 0 }, { "time", 1 }, { "ignoretimescale", true } });
					owner.StartCoroutine_Auto(owner.DestroyGUILayer(1));
					owner.StopCoroutine("Twister");
					owner.StopCoroutine("CamInvert");
					owner.StopCoroutine("Inversion");
					owner.StopCoroutine("EarthQuake");
					if (!owner.isConsole)
					{
						owner.StartCoroutine("Recalibration");
					}
					NGUITools.SetActive(owner.start_panel_go, false);
					owner.slowmotion = 1;
					((UIPanel)owner.slowmo_panel.GetComponent(typeof(UIPanel))).enabled = false;
					owner.is_slowmo_inprogress = 0;
					// Marks the enumerator finished, and false ends the coroutine.
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class StartNvidiaGameIterator : GenericGenerator<WaitForSeconds>
	{
		internal mainSteering owner;

		public StartNvidiaGameIterator(mainSteering self_)
		{
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(owner);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal mainSteering owner;

			public Enumerator(mainSteering self_)
			{
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					owner.nvidia_cubesRezzed = 0;
					owner.realtimeStartTime = (int)Time.realtimeSinceStartup;
					// Unexplained constant assigned as the target score; other code reads it.
					owner.targetModuleScore = 900000000;
					owner.realtimeManager.SendMessage("singleGameStart");
					// Unlike the single-game start, the seed here comes from RandomizeSeed rather
					// than from a caller.
					owner.RandomizeSeed();
					owner.ManagerOfAds.SendMessage("loadAllAds");
					owner.quickShopShown = false;
					owner.expUsed = false;
					owner.scoreUsed = false;
					owner.harvesterUsed = false;
					if ((bool)GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen("Game Started");
					}
					owner.klatki = 0;
					owner.fps = 0f;
					owner.czas = 0;
					owner.shieldDialogShown = 0;
					owner.startedBuying = 0;
					owner.playing = 0;
					owner.isGameover = false;
					owner.multiplayerGame = 0;
					owner.rozbiegowka = true;
					owner.StartCoroutine_Auto(owner.stereoscopicSwicther.Sztarte());
					owner.StartCoroutine("RenderGameUI");
					owner.incrementAchievement("YOUR_ACHIEVEMENT_ID", 1);
					owner.StartCoroutine_Auto(owner.DisableSomePanels());
					owner.slowmosGained = 0;
					owner.bonusesGained = 0;
					owner.escapeHW.hideAll();
					owner.isTutorial = false;
					owner.raveModule.Check();
					owner.CastPrefsToVar();
					owner.currentLevel = PlayerPrefs.GetInt("player_level");
					owner.ostatnio_wylosowana = 6;
					owner.CreateSound(owner.startSound, 1f, 1f * owner.soundVolume, 0f);
					owner.disortion.enabled = false;
					owner.HideComponents();
					owner.gameover_panel.enabled = false;
					owner.CancelInvoke("InvokeEvents");
					owner.audio_camera.audio.volume = 1f * owner.musicVolume;
					owner.audio_camera_2.audio.volume = 0f * owner.musicVolume;
					// Zero means no interval was configured, so events default to every 40
					// seconds. Without this, InvokeRepeating would be asked to repeat every 0
					// seconds.
					if (owner.event_interval == 0)
					{
						owner.event_interval = 40;
					}
					// InvokeEvents was cancelled a few lines above, so this leaves only one
					// repeating schedule.
					owner.InvokeRepeating("InvokeEvents", owner.event_interval, owner.event_interval);
					owner.audio_camera.audio.Play();
					owner.audio_camera_2.audio.Play();
					owner.DezaktywujDzieci();
					owner.StartCoroutine_Auto(owner.music_start());
					owner.slowmotion = 1;
					owner.rez_freq = 0.3f;
					PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays") + 1);
					owner.dieObstacles();
					owner.near_miss_count = 0;
					// Starting speed grows with level, two units per level: level 5 gives
					// default_velocity + 10. The single-game start uses a flat +20.
					owner.fwd_speed = owner.default_velocity + owner.currentLevel * 2;
					owner.playing = 1;
					owner.paused = 0;
					owner.isGameover = false;
					// Random ids are fetched only when some network is reachable.
					if (Application.internetReachability != NetworkReachability.NotReachable)
					{
						owner.StartCoroutine_Auto(owner.targetWidget.getRandomIds());
					}
					owner.start_panel.enabled = false;
					owner.transform.position = new Vector3(0f, 0.363188f, 0f);
					Physics.IgnoreLayerCollision(9, 10, false);
					Physics.IgnoreLayerCollision(12, 10, false);
					owner.cd = false;
					Time.timeScale = 1f;
					owner.fwd_accel = 0.01f;
					owner.tp_points = 0;
					// Unlike the single-game start, calibration is always re-measured here.
					owner.calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * -1f * 57.29578f);
					return Yield(2, new WaitForSeconds(1f));
				case 2:
					owner.ui_panel.alpha = 1f;
					owner.InvokeRepeating("HighSpeedShakes", 0.1f, 0.1f);
					PlayerPrefs.SetInt(RuntimeServices.op_Addition("runsToday", owner.data), PlayerPrefs.GetInt(RuntimeServices.op_Addition("runsToday", owner.data)) + 1);
					iTween.CameraFadeAdd();
					// Same fade as the single start, but over two seconds, matching
					// DestroyGUILayer(2).
					iTween.CameraFadeTo(new Hash { { "amount", 0 }, { "time", 2 }, { "ignoretimescale", true } });
					owner.StartCoroutine_Auto(owner.DestroyGUILayer(2));
					if (!owner.isConsole)
					{
						owner.StartCoroutine("Recalibration");
					}
					NGUITools.SetActive(owner.start_panel_go, false);
					// The shield count is read from CryptoPlayerPrefs, not PlayerPrefs.
					owner.shieldCount = CryptoPlayerPrefs.GetInt("shield_count");
					owner.StartCoroutine("GrabPowerup");
					GC.Collect();
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class GameoverPlatformWarIterator : GenericGenerator<WaitForSeconds>
	{
		internal mainSteering owner;

		public GameoverPlatformWarIterator(mainSteering self_)
		{
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(owner);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// Only set to 0 here.
			/// </summary>
			internal float czas;

			internal int playTime;

			internal System.Collections.Generic.List<int> reportData;

			internal mainSteering owner;

			public Enumerator(mainSteering self_)
			{
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				// States 2 and 3 come back after the 0.5-second ad wait and fall through to the
				// shared game-over tail; state 1 is finished.
				case 1:
					return false;
				case 2:
				case 3:
					break;
				default:
					Time.timeScale = 1f;
					owner.isGameover = true;
					owner.playing = 0;
					owner.StopCoroutine("CountDown");
					// Ads are considered only while the "qwerty" preference is 0. shouldShowPWAd
					// alternates on each game over, so an ad appears at most every other one.
					if (PlayerPrefs.GetInt("qwerty") == 0)
					{
						if (owner.shouldShowPWAd)
						{
							owner.shouldShowPWAd = false;
							// The house-ad branch needs nvidia_event set and lastShownWasNvidia
							// false. Otherwise the flag is cleared and the ad manager is asked to
							// Show, so the next eligible game over can use the house ad again.
							if (!owner.lastShownWasNvidia && owner.nvidia_event)
							{
								// lastNvidiaAdType alternates between the two house-ad panels:
								// type 2 shows the first panel and sets 1, any other value shows
								// the second panel and sets 2.
								if (owner.lastNvidiaAdType == 2)
								{
									owner.escapeHW.SetActive(145);
									NGUITools.SetActive(owner.nvidia_houseAd_stiff, true);
									owner.nvidia_houseAd_stiff.GetComponent<UIPanel>().enabled = true;
									TweenAlpha.Begin(owner.nvidia_houseAd_stiff, 0.5f, 1f);
									owner.StartCoroutine_Auto(DataspinManager.CustomEvent(667));
									owner.lastShownWasNvidia = true;
									owner.lastNvidiaAdType = 1;
									// Waits half a second for the fade-in, then resumes in state 2
									// and continues with the shared tail.
									return Yield(2, new WaitForSeconds(0.5f));
								}
								owner.escapeHW.SetActive(145);
								NGUITools.SetActive(owner.nvidia_houseAd_stiff_2, true);
								owner.nvidia_houseAd_stiff_2.GetComponent<UIPanel>().enabled = true;
								TweenAlpha.Begin(owner.nvidia_houseAd_stiff_2, 0.5f, 1f);
								owner.StartCoroutine_Auto(DataspinManager.CustomEvent(667));
								owner.lastShownWasNvidia = true;
								owner.lastNvidiaAdType = 2;
								// Same as above, resuming in state 3; both states run the same
								// code.
								return Yield(3, new WaitForSeconds(0.5f));
							}
							owner.lastShownWasNvidia = false;
							owner.ManagerOfAds.SendMessage("Show");
						}
						else
						{
							owner.shouldShowPWAd = true;
						}
					}
					break;
				}
				owner.realtimeManager.SendMessage("singleGameEnd");
				owner.StartCoroutine_Auto(owner.blackout());
				czas = 0f;
				NGUITools.SetActive(owner.platformWarGameOver, true);
				owner.platformWarGameOver.GetComponent<UIPanel>().enabled = true;
				TweenAlpha.Begin(owner.platformWarGameOver, 1f, 1f);
				owner.StopCoroutine("RenderGameUI");
				owner.StartCoroutine_Auto(owner.music_fade());
				owner.isCombo = false;
				owner.combo_value = 0;
				TweenAlpha.Begin(owner.near_miss_panel, 0.2f, 0f);
				owner.multiplayerRez.StopRezzing();
				owner.playing = 0;
				owner.isGameover = true;
				owner.vehicle.rigidbody.isKinematic = true;
				((Light)owner.swiatlo.GetComponent(typeof(Light))).color = Color.white;
				owner.CancelInvoke("InvokeMultiEvents");
				// Whole seconds since the run began. Example: started at 120.7s (stored as 120)
				// and ended at 185.3s gives 65.
				playTime = (int)(Time.realtimeSinceStartup - owner.realtimeStartTime);
				NGUITools.SetActive(owner.PWloadingObject, true);
				owner.PWloadingObject.SendMessage("Hejka");
				NGUITools.SetActive(owner.dominationBar, false);
				// challengeType picks which run metric is shown with a leading "+" and posted for
				// multiChid: 1 score, 2 distance, 3 near misses, 4 multiTimer, 5 top speed. Any
				// other value posts nothing and leaves the label unchanged.
				if (owner.challengeType == 1)
				{
					((UILabel)owner.platformWarYourScore.GetComponent(typeof(UILabel))).text = RuntimeServices.op_Addition("+", przecinek.Dodaj(owner.score));
					owner.getChallenges.PostPlatform(owner.multiChid, owner.score);
				}
				else if (owner.challengeType == 2)
				{
					((UILabel)owner.platformWarYourScore.GetComponent(typeof(UILabel))).text = RuntimeServices.op_Addition("+", przecinek.Dodaj((int)owner.distance));
					owner.getChallenges.PostPlatform(owner.multiChid, (int)owner.distance);
				}
				else if (owner.challengeType == 3)
				{
					((UILabel)owner.platformWarYourScore.GetComponent(typeof(UILabel))).text = RuntimeServices.op_Addition("+", przecinek.Dodaj(owner.near_miss_count));
					owner.getChallenges.PostPlatform(owner.multiChid, owner.near_miss_count);
				}
				else if (owner.challengeType == 4)
				{
					((UILabel)owner.platformWarYourScore.GetComponent(typeof(UILabel))).text = RuntimeServices.op_Addition("+", przecinek.Dodaj((int)owner.multiTimer));
					owner.getChallenges.PostPlatform(owner.multiChid, (int)owner.multiTimer);
				}
				else if (owner.challengeType == 5)
				{
					((UILabel)owner.platformWarYourScore.GetComponent(typeof(UILabel))).text = RuntimeServices.op_Addition("+", przecinek.Dodaj((int)owner.top_speed));
					owner.getChallenges.PostPlatform(owner.multiChid, (int)owner.top_speed);
				}
				// A tie goes to the first message.
				if (owner.platformWarAvgScore_1 <= owner.platformWarAvgScore_2)
				{
					owner.platformWarMotivationSentence.text = "droid gamers are dominating!";
				}
				else
				{
					owner.platformWarMotivationSentence.text = "come on android! kick igamers asses!";
				}
				owner.platformWarGameOver.GetComponent<UIPanel>().enabled = true;
				TweenAlpha.Begin(owner.platformWarGameOver, 1f, 1f);
				NGUITools.SetActive(owner.recruitPanel, true);
				owner.recruitPanel.GetComponent<UIPanel>().enabled = true;
				TweenAlpha.Begin(owner.recruitPanel, 1f, 1f);
				if (owner.nvidia_event)
				{
					// The receiver gets the values by position: caught count, sponsored VS,
					// sponsored Cr, play time, then rezzed count.
					reportData = new System.Collections.Generic.List<int>();
					reportData.Add(owner.nvidia_cubesCaughtCount);
					reportData.Add(owner.nvidia_sponsoredVS);
					reportData.Add(owner.nvidia_sponsoredCr);
					reportData.Add(playTime);
					reportData.Add(owner.nvidia_cubesRezzed);
					owner.game_camera_gameObject.SendMessage("submitInfo", reportData);
				}
				owner.KamcordEnd();
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class GameoverIterator : GenericGenerator<WaitForSeconds>
	{
		internal mainSteering owner;

		public GameoverIterator(mainSteering self_)
		{
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(owner);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal mainSteering owner;

			public Enumerator(mainSteering self_)
			{
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Plays the impact sound, fades the camera overlay to opaque over 0.2 seconds,
					// and waits 0.3 seconds so the fade can finish.
					owner.CreateSound(owner.impactSound, 1f, 1f * owner.soundVolume, 0f);
					iTween.CameraFadeAdd();
					iTween.CameraFadeTo(new Hash { { "amount", 1 }, { "time", 0.2f }, { "ignoretimescale", true } });
					return Yield(2, new WaitForSeconds(0.3f));
				case 2:
					// Fades back to transparent over 0.5 seconds, completing the flash, then
					// finishes.
					iTween.CameraFadeTo(new Hash { { "amount", 0 }, { "time", 0.5f }, { "ignoretimescale", true } });
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class NotSoDeadPanelIterator : GenericGenerator<object>
	{
		internal mainSteering owner;

		public NotSoDeadPanelIterator(mainSteering self_)
		{
			owner = self_;
		}

		public override IEnumerator<object> GetEnumerator()
		{
			return new Enumerator(owner);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<object>, IEnumerator
		{
			/// <summary>
			/// Taken from the realtime clock, so the countdown is not slowed by Time.timeScale.
			/// </summary>
			internal float startTime;

			/// <summary>
			/// The remaining fraction of the 3.5-second countdown, from 1 down to 0.
			/// </summary>
			internal float czas;

			internal mainSteering owner;

			public Enumerator(mainSteering self_)
			{
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				// State 2 is a per-frame resume that goes straight back to the countdown check;
				// the default case only runs on the first entry.
				case 1:
					return false;
				case 2:
					break;
				default:
					Debug.Log("shieldDialogShowing!");
					czas = 0f;
					startTime = Time.realtimeSinceStartup;
					break;
				}
				// While 3.5 seconds have not passed, the circle's fill shrinks linearly: 1.75
				// seconds elapsed gives 0.5. Yielding null resumes on the next frame.
				if (startTime + 3.5f > Time.realtimeSinceStartup)
				{
					czas = 1 - (Time.realtimeSinceStartup - startTime) / 3.5f;
					((UISprite)owner.notSoDeadCircle.GetComponent(typeof(UISprite))).fillAmount = czas;
					return YieldDefault(2);
				}
				Debug.Log("koniec czasu!");
				Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("clickedShiled: ", owner.clickedShield), ", startedBuying: "), owner.startedBuying), ", isGameover: "), owner.isGameover));
				// The true death runs only if the game is not already over, the shield was not
				// clicked, and buying has not started. Otherwise the owner's shield or shop path
				// decides what happens next.
				if (!owner.isGameover && owner.clickedShield == 0 && owner.startedBuying != 1)
				{
					((UIPanel)owner.notSoDeadPanel.GetComponent(typeof(UIPanel))).alpha = 0f;
					// Checked in order: a single game first, then platform war, custom challenge
					// and real-time. Any other multiplayer game goes to TrueMultiDead. The
					// platform-war death is the only one run as a coroutine.
					if (owner.multiplayerGame == 0)
					{
						owner.TrueSingleDead();
					}
					else if (owner.platformWar == 1)
					{
						owner.StartCoroutine_Auto(owner.TruePlatformDead());
					}
					else if (owner.customChallenge == 1)
					{
						owner.TrueCustomDead();
					}
					else if (owner.realTimeGame == 1)
					{
						owner.TrueRealTimeDead();
					}
					else
					{
						owner.TrueMultiDead();
					}
					// Restored only on the death path.
					Time.timeScale = 1f;
				}
				// The quick shop is hidden whenever buying has not started, even if the shield was
				// clicked.
				if (owner.startedBuying == 0)
				{
					((UIPanel)owner.quickShopPanel.GetComponent(typeof(UIPanel))).alpha = 0f;
				}
				Debug.Log("koniec!");
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed partial class OnCollisionEnterIterator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// Stores the collision so each Enumerator it creates gets its own reference.
		/// </summary>
		internal Collision collision;

		internal mainSteering owner;

		public OnCollisionEnterIterator(Collision collision, mainSteering self_)
		{
			this.collision = collision;
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(collision, owner);
		}

		[Serializable]
		internal sealed partial class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Collision collision;

			internal mainSteering owner;

			/// <summary>
			/// Held on the enumerator so its value lasts across resumes of the coroutine.
			/// </summary>
			internal int reward;

			public Enumerator(Collision collision, mainSteering self_)
			{
				this.collision = collision;
				owner = self_;
			}
		}
	}
}
