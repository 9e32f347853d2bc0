using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 11: a run, from the start button to its game over.</summary>
public class RunTests
{
	[Fact]
	public void SingleRunEndsWithHighscoreCashAndPostRace()
	{
		Play.Start();
		// The tilted pose pushes forward speed above 90.
		mainSteering car = Play.StartRun(fast: true);
		Assert.True(car.score > 0);
		Assert.True(car.fwd_speed > 90);
		Assert.Equal("Distance: " + car.distance.ToString("f1"), Play.Label("distance_label").text);
		Play.Hit("Obstacle");
		// A crash stops time at once; the game over follows within the 4 s.
		Assert.Equal(0f, Time.timeScale);
		Play.Run(4f);
		Assert.True(car.isGameover);
		Assert.Equal(car.score, PlayerPrefs.GetInt("highscore"));
		// Starting cash is 0, so after the run cash equals the score, and experience is the
		// truncated distance.
		Assert.Equal(car.score, CryptoPlayerPrefs.GetInt("cash"));
		Assert.Equal("new highscore!", Play.Label("highscore_label").text);
		Assert.Equal((int)car.distance, PlayerPrefs.GetInt("experience"));
		Assert.Equal(car.score.ToString(), (string)Play.Sent("scores")[0]["s"]);
		Assert.Equal(car.score, Play.backend.Balance(Play.Uid).cash);
	}

	[Fact]
	public void TiltSteersTheCarSideways()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		float x = car.transform.position.x;
		// A tilt of +0.2 on x moves the car more than 10 units towards -x within one second.
		Input.acceleration = Play.Held + new Vector3(0.2f, 0f, 0f);
		Play.Run(1f);
		Assert.True(car.transform.position.x < x - 10);
	}

	[Fact]
	public void NearMissesBuildAComboThatAScrapeLoses()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		obstaclesPool pool = Play.Get<obstaclesPool>();
		// Pooled obstacles are cleared so that only the two placed 9 units to either side, 60 and
		// 120 ahead, cause near misses.
		pool.ResetAll();
		int score = car.score;
		pool.Rez(car.transform.position + new Vector3(9, 0, 60), Quaternion.identity);
		pool.Rez(car.transform.position + new Vector3(-9, 0, 120), Quaternion.identity);
		// RunUntil stops after 5 s of wall clock, so a miss that never comes fails the test rather
		// than hanging it.
		Assert.True(Play.RunUntil(() => car.near_miss_count == 1));
		Assert.Equal("near miss x1!", Play.Label("miss_label").text);
		Assert.True(Play.RunUntil(() => car.near_miss_count == 2));
		// The two near misses add 300 in total.
		Assert.Equal(score + 300, car.score);
		Assert.Equal(2, car.near_miss_count);
		Assert.Equal("near miss x2!", Play.Label("miss_label").text);
		// A hit with normalX 0.5 is a scrape: it clears the combo and sets cd for about two
		// seconds without ending the run.
		Play.Hit("Obstacle", 0.5f);
		Assert.Equal("Combo lost", Play.Label("miss_label").text);
		Assert.Equal(0, car.combo_value);
		Assert.True(car.cd);
		Play.Run(2.1f);
		Assert.False(car.cd);
		Assert.False(car.isGameover);
	}

	[Fact]
	public void NearMissComboEndsWhenItsTimeRunsOut()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		car.combo_value = 1;
		car.StartCoroutine("near_miss", 1);
		// The window restarts with the second near miss. That miss starts at W/2, so at W + 0.1
		// the combo still holds even though the first window has passed, and by 3W/2 + 0.1 the
		// second window is over and the combo resets.
		Play.Run(car.comboWaitTime / 2);
		car.combo_value = 2;
		car.StartCoroutine("near_miss", 2);
		Play.Run(car.comboWaitTime / 2 + 0.1f);
		Assert.True(car.isCombo);
		Play.Run(car.comboWaitTime / 2);
		Assert.False(car.isCombo);
		Assert.Equal(0, car.combo_value);
	}

	[Fact]
	public void PickupsPayPointsSlowTimeAndProtect()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		Play.Run(2f);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("points").Concat(GameObject.FindGameObjectsWithTag("slowmo")).Concat(GameObject.FindGameObjectsWithTag("immune")));
		int score = car.score;
		Play.Hit("points");
		// A points pickup adds 500.
		Assert.Equal(score + 500, car.score);
		Play.Hit("slowmo");
		Play.Run(0.1f);
		Assert.Equal(0.5f, Time.timeScale);
		Play.Hit("immune");
		Play.Run(0.1f);
		Play.Hit("Obstacle");
		// With immune active, an obstacle hit does not stop time.
		Assert.Equal(0.5f, Time.timeScale);
		Play.Run(5f);
		// After 5 s the slow motion has ended; after 4 more s the protection is gone too, so the
		// next hit stops time.
		Assert.Equal(1f, Time.timeScale);
		Play.Run(4f);
		Play.Hit("Obstacle");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, car.slowmosGained);
	}

	[Fact]
	public void HarvestCubePaysCashOrACredit()
	{
		Play.Start();
		Play.StartRun();
		Play.Hit("harvest");
		int cash = CryptoPlayerPrefs.GetInt("cash"), credits = CryptoPlayerPrefs.GetInt("c");
		// A harvest cube pays either one credit or cash in the range 1000 to 4999, and the backend
		// holds the same balance half a second later.
		Assert.True(credits == 1 || cash >= 1000 && cash < 5000);
		Play.Run(0.5f);
		Assert.Equal(credits, Play.backend.Balance(Play.Uid).credits);
		Assert.Equal(cash, Play.backend.Balance(Play.Uid).cash);
	}

	[Fact]
	public void FirstEventIsAnEarthquakeAndEndingItPaysTheBonus()
	{
		Play.Start();
		mainSteering car = Play.StartRun(nearMisses: false);
		int score = car.score;
		// With no events saved as served, the first draw is the Earthquake.
		car.InvokeEvents();
		Play.Run(0.5f);
		Assert.Equal("Earthquake", Play.Label("event_now_label").text);
		Play.Run(11f);
		Assert.Equal(1, PlayerPrefs.GetInt("total_e_srv"));
		Assert.Equal("+5000 points", Play.Label("event_points_label").text);
		Assert.Equal(score + 5000, car.score);
		Assert.False(car.isEventInProgress);
	}

	[Theory]
	[InlineData(1, "Total Collapse")]
	[InlineData(2, "crushers")]
	[InlineData(5, "growing voxels")]
	[InlineData(6, "Twister")]
	public void EveryEventEndsAndPaysItsBonus(int lot, string name)
	{
		// At event_b_level 3, each event listed pays 6500; 20 s covers the longest of them.
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("event_b_level", 3));
		mainSteering car = Play.StartRun(nearMisses: false);
		int score = car.score;
		car.StartCoroutine(car.EventAnnounce(lot));
		Play.Run(0.5f);
		Assert.Equal(name, Play.Label("event_now_label").text);
		Play.Run(20f);
		Assert.Equal(score + 6500, car.score);
		Assert.Equal("+6500 points", Play.Label("event_points_label").text);
	}

	[Fact]
	public void TunnelOfDeathStopsTheSpawnersUntilItsCheckpoint()
	{
		Play.Start();
		mainSteering car = Play.StartRun(nearMisses: false);
		int score = car.score;
		// Lot 0 stops the Rez spawner and places big_cubes, and the checkpoint hit starts Rez
		// again.
		car.StartCoroutine(car.EventAnnounce(0));
		Play.Run(0.5f);
		Assert.False(car.IsInvoking("Rez"));
		Assert.NotNull(GameObject.Find("big_cubes(Clone)"));
		Play.Hit("checkpoint");
		Assert.True(car.IsInvoking("Rez"));
		Play.Run(1f);
		Assert.Equal(score + 5000, car.score);
	}

	[Fact]
	public void CrushersMoveTheObstaclesAcrossTheCar()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		// An obstacle off the car's line is chosen, so that mirroring it actually moves it.
		GameObject obstacle = GameObject.FindGameObjectsWithTag("Obstacle").First(o => o.transform.position.x != car.transform.position.x);
		float x = obstacle.transform.position.x;
		car.StartCoroutine(car.Castling());
		Play.Run(0.6f);
		// Castling mirrors an obstacle about the car's x: with the car at 0, an obstacle at 5 ends
		// at -5.
		Assert.Equal(2 * car.transform.position.x - x, obstacle.transform.position.x, 1);
	}

	[Fact]
	public void AFewEventsFromLevelOneOnAreDrawnAtRandom()
	{
		// With two events already served, the draw is random, never picks 6, and never repeats the
		// previous one.
		Play.Start(saved: () => PlayerPrefs.SetInt("total_e_srv", 2));
		mainSteering car = Play.StartRun();
		car.InvokeEvents();
		Assert.NotEqual(6, car.ostatnio_wylosowana);
		Assert.True(car.isEventInProgress);
		int drawn = car.ostatnio_wylosowana;
		// Clearing the flag lets InvokeEvents draw again.
		car.isEventInProgress = false;
		car.InvokeEvents();
		Assert.NotEqual(drawn, car.ostatnio_wylosowana);
	}

	[Fact]
	public void RiskyTiltFillsTheEvolveBarIntoCrookedModeAndItDrainsBack()
	{
		Play.Start();
		mainSteering car = Play.StartRun(fast: true);
		Assert.True(Play.Object("evolveBar").GetComponent<UISlider>().sliderValue > 0);
		// Ten points short, the fast tilt fills the rest within 0.2 s, which switches on crooked
		// mode, darkens the fog and rotates the obstacles.
		car.evolvePoints = car.pointsToEvolve - 10;
		Play.Run(0.2f);
		Assert.Equal(1, car.crooked);
		Assert.Equal(0.05f, RenderSettings.fogColor.r, 3);
		Assert.Equal(Color.white.r, Play.Label("ui_panel").color.r);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Obstacle"), o => o.transform.eulerAngles != Vector3.zero);
		// After 17 s the bar has drained and everything is back to normal.
		Play.Run(17f);
		Assert.Equal(0, car.crooked);
		Assert.Equal(0.988f, RenderSettings.fogColor.r, 3);
		Assert.All(GameObject.FindGameObjectsWithTag("Obstacle"), o => Assert.Equal(Vector3.zero, o.transform.eulerAngles));
	}

	[Fact]
	public void ShieldGivesASecondChanceAfterACrash()
	{
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("shield_count", 1));
		mainSteering car = Play.StartRun();
		Play.Hit("Obstacle");
		Assert.Equal(1f, Play.Panel("notSoDeadPanel").alpha);
		// The stored shield pays for the second chance and starts the rewind; after 4.5 s the
		// rewind is over and layers 9 and 10 collide again.
		car.SendMessage("BoughtSecondChance");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("shield_count"));
		Assert.True(RewindManager.RewindStarted);
		Play.Run(4.5f);
		Assert.False(car.isGameover);
		Assert.False(RewindManager.RewindStarted);
		Assert.False(Physics.GetIgnoreLayerCollision(9, 10));
		Assert.Equal("344", (string)Play.Sent("register_event").Last()["id"]);
	}

	[Fact]
	public void SecondChanceCostsThreeCreditsAndWithoutThemOpensTheQuickShop()
	{
		Play.Start(credits: 3);
		mainSteering car = Play.StartRun();
		Play.Hit("Obstacle");
		// Three credits pay for one second chance, and the next crash after it ends the run.
		car.SendMessage("BoughtSecondChance");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("c"));
		Play.Run(4.5f);
		Play.Hit("Obstacle");
		Assert.True(car.isGameover);
		car.SendMessage("Restart");
		Play.Run(1f);
		Play.Hit("Obstacle");
		// With no credits left, the purchase opens the quick shop, and the run is not over 4 s
		// later.
		car.SendMessage("BoughtSecondChance");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal(1, car.startedBuying);
		Assert.Equal(1f, Play.Panel("quickShopPanel").alpha);
		Play.Run(4f);
		Assert.False(car.isGameover);
	}

	[Fact]
	public void ShieldModuleTakesTheFirstCrashByItselfUnlessDisabled()
	{
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("shield_module", 1));
		mainSteering car = Play.StartRun();
		Play.Hit("Obstacle");
		Assert.Equal("Shield module used", Play.Label("shield_count").text);
		Play.Run(4.5f);
		Play.Hit("Obstacle");
		Assert.True(car.isGameover);
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("shield_module", -1));
		Play.StartRun();
		Play.Hit("Obstacle");
		Assert.NotEqual("Shield module used", Play.Label("shield_count").text);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void HeadstartAndQuickShopBoosts()
	{
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("headstart_count", 2));
		mainSteering car = Play.StartRun();
		car.SendMessage("UseHeadstart");
		// Only one headstart is used per run, so the second call leaves the count at 1.
		car.SendMessage("UseHeadstart");
		Assert.Equal(500, car.fwd_speed);
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("headstart_count"));
		Assert.Equal("activated!", Play.Label("headstartCountLabel").text);
		// With no doubler in stock, the call pauses and opens the quick shop; buying from it
		// resumes the run, marks the doubler used and sends the purchase.
		car.SendMessage("UseScoreDoubler");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Object("QuickShopPanel").activeSelf);
		car.SendMessage("BoughtFromQuickShop");
		Assert.Equal(1f, Time.timeScale);
		Play.Run(0.5f);
		Assert.True(car.scoreUsed);
		Assert.False(Play.Object("QuickShopPanel").activeSelf);
		Assert.Equal("vs_doubler_1", (string)Play.Sent("purchaseitem").Last()["iid"]);
	}

	[Fact]
	public void BoostsBoughtWithCreditsAndDoublersUsedDoubleTheRun()
	{
		Play.Start(credits: 4, saved: () => CryptoPlayerPrefs.SetInt("score_doubler", 1));
		mainSteering car = Play.StartRun(nearMisses: false);
		// The stocked doubler is used, and the experience doubler and harvester together cost the
		// 4 credits.
		car.SendMessage("UseScoreDoubler");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("score_doubler"));
		car.SendMessage("UseExpDoubler");
		car.SendMessage("UseHarvester");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("c"));
		Assert.True(car.expUsed && car.harvesterUsed);
		Play.Hit("points");
		int score = car.score;
		Play.Hit("Obstacle");
		Play.Run(4f);
		// The score captured before the crash is doubled in the highscore, and the distance is
		// doubled in experience.
		Assert.Equal(2 * score, PlayerPrefs.GetInt("highscore"));
		Assert.Equal((int)(car.distance * 2), PlayerPrefs.GetInt("experience"));
		Play.Run(0.5f);
		Assert.Equal(0, Play.backend.Balance(Play.Uid).credits);
	}

	[Fact]
	public void BackPausesAndResumesThenGameOverRestartsAndLeaves()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		// Escape toggles the pause during a run; after game over it loads a new scene with a car
		// that is not playing.
		Input.PressKey(KeyCode.Escape);
		Play.Run(Scene.FrameTime);
		Assert.Equal(1, car.paused);
		Assert.Equal(0f, Time.timeScale);
		Input.PressKey(KeyCode.Escape);
		Play.Run(Scene.FrameTime);
		Assert.Equal(0, car.paused);
		Assert.Equal(1f, Time.timeScale);
		Play.Hit("Obstacle");
		Play.Run(4f);
		car.SendMessage("Restart");
		Play.Run(1f);
		Assert.False(car.isGameover);
		Assert.Equal(1, car.playing);
		Assert.Equal(0, car.score);
		Play.Hit("Obstacle");
		Play.Run(4f);
		Input.PressKey(KeyCode.Escape);
		Play.Run(1f);
		Assert.NotSame(car, Play.Car);
		Assert.Equal(0, Play.Car.playing);
	}

	[Fact]
	public void EveryOtherRestartShowsAnAdAndTheThirdAHouseAd()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		Play.Hit("Obstacle");
		Play.Run(4f);
		// play_count 1 and a fixed Random.seed make this restart show an ad, which registers one
		// impression and sets panel 145.
		car.play_count = 1;
		UnityEngine.Random.seed = 1;
		car.SendMessage("Restart");
		Play.Run(0.1f);
		Assert.Single(Play.Sent("register_ad_impression"));
		Assert.Equal(145, Play.Get<escapeHW>().activePanel);
		Input.PressKey(KeyCode.Escape);
		Play.Run(1f);
		Assert.Equal(1, car.playing);
		Play.Hit("Obstacle");
		Play.Run(4f);
		// The next restart shows house ad 4.
		car.SendMessage("Restart");
		Assert.Equal(145, Play.Get<escapeHW>().activePanel);
		Assert.True(Play.Panel("houseAd4").enabled);
	}

	[Fact]
	public void SecondChanceBoughtInTheDialogRewindsTheRunAndColumnsRiseAgain()
	{
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("shield_count", 1));
		mainSteering car = Play.StartRun(fast: true);
		car.rewindCol = Color.red;
		car.RezFalling();
		Play.Run(1f);
		GameObject column = GameObject.Find("falling_obstacle(Clone)");
		float fallen = column.transform.eulerAngles.z;
		Assert.True(fallen > 0);
		double distance = car.distance;
		Play.Hit("Obstacle");
		Play.Run(2f);
		car.SendMessage("BoughtSecondChance");
		Play.Run(1f);
		// One second into the rewind, the distance has rolled back more than 20 and the column has
		// risen.
		Assert.True(car.distance < distance - 20);
		Assert.True(column.transform.eulerAngles.z < fallen);
		Assert.Equal(1f, Play.Object("rewind_left").GetComponent<UISprite>().color.r);
		Play.Run(2f);
		Assert.False(RewindManager.RewindStarted);
		Play.Run(1f);
		Assert.True(car.distance > distance - 20);
	}

	[Fact]
	public void SettingsChangeVibrationsInversionPadAndSound()
	{
		Play.Start();
		mainSteering car = Play.Car;
		// Each setting is read when its message arrives, so the pref is saved first.
		PlayerPrefs.SetInt("vibrations", 1);
		car.SendMessage("OnChangeVibes");
		car.Wibruj();
		Assert.Contains("Handheld: vibrate", Play.output.ToString());
		PlayerPrefs.SetInt("axis_invert", 1);
		car.SendMessage("OnActivate");
		Assert.Equal(1, car.a_invert);
		Input.SetJoystickNames("pad");
		PlayerPrefs.SetInt("enableJoystickController", 1);
		car.SendMessage("OnChangeControllerSupport");
		Input.SetAxis("Horizontal", 1f);
		Play.Run(Scene.FrameTime);
		// With the pad enabled, a Horizontal axis of 1 gives an angle of 15.
		Assert.Equal(15f, car.angle);
		PlayerPrefs.SetInt("music", 0);
		car.SendMessage("OnCheckbox");
		Play.Run(Scene.FrameTime);
		Assert.Equal(0f, car.musicVolume);
		Assert.Equal(0f, Play.Object("audio_camera").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void RecalibrationTakesTheHeldPoseAsLevel()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		// Right after the start the held pose counts as level, so the angle is 0; a later tilt
		// raises it above 5.
		Assert.Equal(0f, car.angle, 3);
		Play.Run(1f);
		Assert.False(car.recalibrating);
		Input.acceleration = Play.Tilted;
		Play.Run(Scene.FrameTime);
		Assert.True(car.angle > 5);
	}

	[Fact]
	public void TargetToBeatIsSetAndDefeated()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		targetScoreModule target = Play.Get<targetScoreModule>();
		Assert.True(target.isEnabled);
		Assert.Equal(10, target.randomIds.length);
		Assert.Equal(target.targetScore, car.targetModuleScore);
		// The target lies between 1125 and 1375 and is shared with the car.
		Assert.InRange(target.targetScore, 1125, 1375);
		Assert.Equal(target.targetScore.ToString(), Play.Label("targetScoreLabel").text);
		// A score just past the target advances the milestone to 2 and shows "you passed".
		car.score = target.targetScore + 1;
		Play.Run(0.5f);
		Assert.Equal(2, target.milestoneInterator);
		Assert.Contains("you passed", Play.Label("notif_label").text);
	}
}
