using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 to 15: seeded challenges, platform wars, custom challenges and duels.</summary>
public class MultiplayerTests
{
	/// <summary>A seeded game started as the challenge board starts it, run to its crash.</summary>
	static mainSteering SeededRun(int seed, int type, int chid)
	{
		// The fields are set before MultiStart so that the started run uses them; the held pose
		// keeps the steering level.
		mainSteering car = Play.Car;
		car.challengeType = type;
		car.multiChid = chid;
		car.multiGoalValue = 1000;
		Input.acceleration = Play.Held;
		car.SendMessage("MultiStart", seed);
		Play.Run(6f);
		return car;
	}

	/// <summary>
	/// Hits the tag, then runs 4 s so the game over finishes and its requests are sent.
	/// </summary>
	static void Crash(string tag)
	{
		Play.Hit(tag);
		Play.Run(4f);
	}

	[Fact]
	public void SeededChallengePostsTheChosenMetric()
	{
		Play.Start();
		// Type 2 posts distance. The post truncates with (int) while the label rounds with f0, so
		// 123.6 posts 123 and shows "124 meters".
		mainSteering car = SeededRun(4242, 2, 8);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("m_obstacle"));
		Crash("m_obstacle");
		Assert.True(car.isGameover);
		Assert.Equal(((int)car.distance).ToString(), Play.Sent("challenge_result").Single()["value"].ToString());
		Assert.Equal(car.distance.ToString("f0") + " meters", Play.Object("multiYourScore").GetComponent<UILabel>().text);
		// Exactly one scores request follows the challenge run.
		Assert.Single(Play.Sent("scores"));
	}

	/// <summary>
	/// Sorting by z and then x lets two runs be compared in the same order, whatever order Find
	/// returns the objects in.
	/// </summary>
	static List<Vector3> Spawned(string tag) =>
		GameObject.FindGameObjectsWithTag(tag).Select(o => o.transform.position).OrderBy(p => p.z).ThenBy(p => p.x).ToList();

	[Fact]
	public void TheSameSeedGivesTheSameObstaclesAndBonuses()
	{
		Play.Start();
		SeededRun(90210, 1, 8);
		// The positions are copied as Vector3 values, so they survive the rebuild of the scene by
		// the next Start.
		List<Vector3> obstacles = Spawned("m_obstacle");
		List<Vector3> bonuses = Spawned("points").Concat(Spawned("slowmo")).Concat(Spawned("immune")).ToList();
		Play.Start();
		SeededRun(90210, 1, 8);
		// More than ten obstacles means the equality check is not a trivial match of near-empty
		// lists.
		Assert.True(obstacles.Count > 10);
		Assert.Equal(obstacles, Spawned("m_obstacle"));
		Assert.Equal(bonuses, Spawned("points").Concat(Spawned("slowmo")).Concat(Spawned("immune")).ToList());
		Play.Start();
		// A seed one higher must give a different layout.
		SeededRun(90211, 1, 8);
		Assert.NotEqual(obstacles, Spawned("m_obstacle"));
	}

	[Fact]
	public void PlatformWarPostsTheScoreAndFillsTheDominationBar()
	{
		Play.Start();
		mainSteering car = Play.Car;
		car.thisIsWar();
		SeededRun(77, 1, 7);
		Crash("m_obstacle");
		JsonObject posted = Play.Sent("platform_challenge_result").Single();
		Assert.Equal(car.score.ToString(), posted["value"].ToString());
		// The expected slider value is 3000 divided by 3000 plus this quotient.
		float android = (60000 + car.score) / 31f;
		Assert.Equal(3000f / (3000f + android), Play.Object("platformWarBar").GetComponent<UISlider>().sliderValue, 3);
		Assert.Equal("50 credits to win!", Play.Label("platformWarPrizeLabel").text);
		Assert.True(Play.Object("dominationBar").activeSelf);
		Assert.False(Play.Object("PWloadingObject").activeSelf);
	}

	[Fact]
	public void WarPanelShowsTheLiveWar()
	{
		Play.Start();
		fasterGetWar war = Play.Get<fasterGetWar>();
		// load is a coroutine, so it is started on the component and given 0.2 s of frames to
		// finish against the backend.
		war.StartCoroutine(war.load());
		Play.Run(0.2f);
		Assert.True(war.thereIs);
		Assert.Equal(0.6f, war.slider.sliderValue, 3);
		Assert.True(war.thereIsWarObject.activeSelf);
		Assert.False(war.noWarObject.activeSelf);
		// A changed copy of data.json is written to a temp file, and the next Start serves it from
		// a new backend.
		string data = Path.Combine(Path.GetTempPath(), "new-war.json");
		JsonObject fresh = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data.json"))).AsObject();
		fresh["challenges"][0]["players_no_android"] = "0";
		fresh["challenges"][0]["score_total_android"] = "0";
		File.WriteAllText(data, fresh.ToJsonString());
		Play.Start(data: data);
		war = Play.Get<fasterGetWar>();
		war.StartCoroutine(war.load());
		Play.Run(0.2f);
		// With the Android player count and total zeroed, the bar fills completely.
		Assert.Equal(1f, war.slider.sliderValue);
	}

	[Fact]
	public void WarNotYetOpenShowsACountdownAndTheReminderToggles()
	{
		string data = Path.Combine(Path.GetTempPath(), "upcoming-war.json");
		JsonObject upcoming = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data.json"))).AsObject();
		// 7200 s is two hours, so the status reads "0d 2h".
		upcoming["challenges"][0]["starts_in"] = "7200";
		File.WriteAllText(data, upcoming.ToJsonString());
		Play.Start(data: data);
		fasterGetWar war = Play.Get<fasterGetWar>();
		war.StartCoroutine(war.load());
		Play.Run(0.2f);
		Assert.False(war.thereIs);
		Assert.StartsWith("war starts in 0d 2h", war.noPWStatusLabel.text);
		// Each call toggles the subscription: the first stores pwNotificationId and shows the
		// checkbox, and the second removes both.
		war.subscribeForWarNotification();
		Assert.True(PlayerPrefs.HasKey("pwNotificationId"));
		Assert.Equal(1f, war.pwCheckbox.alpha);
		war.subscribeForWarNotification();
		Assert.False(PlayerPrefs.HasKey("pwNotificationId"));
		Assert.Equal(0f, war.pwCheckbox.alpha);
	}

	[Fact]
	public void WarPanelOfflineSaysTheServerIsUnavailable()
	{
		Play.Start();
		Application.internetReachability = NetworkReachability.NotReachable;
		fasterGetWar war = Play.Get<fasterGetWar>();
		// No frames are run after this, so the offline status is set in the coroutine's first
		// step.
		war.StartCoroutine(war.load());
		Assert.Equal("server unavailable", war.statusLabel.text);
		Assert.False(war.downloaded);
	}

	/// <summary>
	/// The bar is the iOS average over the sum of both averages; for example 900/3 = 300 and 600/3
	/// = 200, giving 300/500 = 0.6. With no iOS score it is 0, with no Android score it is 1, and
	/// with no players at all it is 0.5.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, 0, 0.5f)]
	[InlineData(0, 5, 600, 2, 0f)]
	[InlineData(900, 3, 0, 0, 1f)]
	[InlineData(900, 3, 600, 3, 0.6f)]
	public void DominationBarIsTheIosShareOfThePerPlayerAverages(int iosScore, int iosPlayers, int androidScore, int androidPlayers, float expected)
	{
		Play.Start();
		Play.Car.updateDominationBar(iosScore, iosPlayers, androidScore, androidPlayers, 10);
		Assert.Equal(expected, Play.Object("platformWarBar").GetComponent<UISlider>().sliderValue, 3);
	}

	[Fact]
	public void CustomChallengeCreatorPublishesItAndWaits()
	{
		Play.Start();
		mainSteering car = Play.Car;
		car.thisIsCustom();
		// As creator, the run publishes the challenge with its chid and seed, posts its own
		// result, and then waits for a rival.
		car.IamCreator();
		car.customPrize = 10;
		car.theseed = 555;
		SeededRun(555, 1, 31);
		Crash("m_obstacle");
		JsonObject created = Play.Sent("create_custom_challenge").Single();
		Assert.Equal("31", created["chid"].ToString());
		Assert.Equal("555", created["seed"].ToString());
		Assert.Equal(car.score.ToString(), Play.Sent("custom_challenge_result").Single()["value"].ToString());
		Assert.Equal("waiting", car.customOpScoreLabel.text);
		Assert.Equal("prize: 17 credits", car.customPrizeLabel.text);
	}

	/// <summary>
	/// An opponent score of 0 is beaten. Prize type 0 pays credits into "c" and type 1 pays "cash".
	/// Against 1000000 the run loses and is paid nothing.
	/// </summary>
	[Theory]
	[InlineData(0, 0, "you won!", 17, 0)]
	[InlineData(0, 1, "you won!", 0, 17)]
	[InlineData(1000000, 0, "you lost", 0, 0)]
	public void CustomChallengeRivalWinsOnAnEqualOrBetterResult(int opponent, int prizeType, string result, int credits, int cash)
	{
		Play.Start();
		mainSteering car = Play.Car;
		car.thisIsCustom();
		car.customPrize = 10;
		car.customPrizeType = prizeType;
		car.customOpScore = opponent;
		SeededRun(555, 3, 31);
		Crash("m_obstacle");
		Assert.Equal(result, car.customLoseOrWinLabel.text);
		Assert.Equal(credits, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal(cash, CryptoPlayerPrefs.GetInt("cash"));
		// A non-creator never sends a create request.
		Assert.Empty(Play.Sent("create_custom_challenge"));
	}

	/// <summary>A duel as the realtime room starts it: the interval, then the start and the go.</summary>
	static mainSteering Duel(bool scoring = true)
	{
		Play.Start();
		mainSteering car = Play.Car;
		// The interval is set before thisIsRealTime and the two start messages, in the order the
		// room sends them.
		car.setRealTimeDataInterval(0.5f);
		car.thisIsRealTime();
		Input.acceleration = Play.Held;
		car.SendMessage("realtimeStart");
		car.SendMessage("trueRealtimeGo");
		// Without the tilt the car stays held, so a test can compare scores.
		if (scoring)
			Input.acceleration = Play.Tilted;
		Play.Run(3f);
		return car;
	}

	[Fact]
	public void DuelIsWonWhenTheRivalDiesWithLess()
	{
		mainSteering car = Duel();
		Assert.StartsWith("time left: 5", Play.Label("timerLabel").text);
		Play.Hit("event_cube");
		Assert.True(car.isGameover);
		// The game over sends the final score to the room, which the log records.
		Assert.Contains("Realtime room: final score " + car.score + " sent", Play.output.ToString());
		// A rival who died with one point less makes this run the winner, and the prize is then
		// requested.
		car.rivalDied(car.score - 1);
		Assert.Equal("you win!", Play.Label("realtimeWinOrLoseLabel").text);
		Assert.Contains("Realtime room: prize asked for", Play.output.ToString());
		car.SendMessage("realtimePrizeValue", 150);
		Assert.Equal("V$ won: ", Play.Label("realtimePrizeWonLabel").text);
		Assert.Equal("150", Play.Label("realtimePrizeLabel").text);
	}

	[Theory]
	[InlineData(1, "you lose")]
	[InlineData(0, "draw!")]
	public void DuelIsLostToAHigherScoreAndDrawnOnAnEqualOne(int more, string result)
	{
		mainSteering car = Duel(scoring: false);
		// The rival dies first and the car crashes afterwards; one point more means a loss and an
		// equal score means a draw, and in neither case is a prize shown.
		car.rivalDied(car.score + more);
		Play.Hit("event_cube");
		Assert.Equal(result, Play.Label("realtimeWinOrLoseLabel").text);
		Assert.Equal(0f, Play.Label("realtimePrizeLabel").alpha);
	}

	[Theory]
	[InlineData(10f, "game failed")]
	[InlineData(40f, "you win")]
	public void DuelRivalLeavingEarlyFailsTheGameAndLateIsASurrender(float seconds, string result)
	{
		mainSteering car = Duel();
		// Duel has already run 3 s, so the rival leaves at 10 s or 40 s in all: early it fails the
		// game, late it counts as a win.
		Play.Run(seconds - 3f);
		car.rivalLeft();
		Assert.Equal(result, Play.Label("realtimeWinOrLoseLabel").text);
		Assert.True(car.isGameover);
	}

	[Fact]
	public void DuelEndsWhenItsMinuteIsUpAndAMissingRivalLosesAfterFifteenSeconds()
	{
		mainSteering car = Duel();
		// 3 s + 58 s passes the duel's minute, which ends the run.
		Play.Run(58f);
		Assert.True(car.isGameover);
		// No rival score arrives within the next 15.5 s, so the rival is shown as missing and the
		// run wins.
		Play.Run(15.5f);
		Assert.Equal("m.i.a.", Play.Label("realtimeRivalScore").text);
		Assert.Equal("you win!", Play.Label("realtimeWinOrLoseLabel").text);
	}
}
