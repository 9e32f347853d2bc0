/*
 * Each test starts the game with Play.Start, moves time on with Play.Run, and then checks
 * preferences, UI labels and the requests the backend got, which Play.Sent returns for one action
 * as JsonObjects in order of arrival. Play.backend.Stop and Listen take the backend down and bring
 * it back. Play.Start(sameBackend: true) restarts the game against a backend that keeps what it
 * already holds, and the cloud load and no-session tests depend on that. Coroutines of
 * DataspinManager are started by hand, so each check needs a run long enough for their replies.
 * The offline checks are the exception: they assert right after StartCoroutine, so the message
 * must be set before the coroutine first yields.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Jobs 23 to 28: the session, cloud save, data sync, the request tape, ads and events.</summary>
public class BackendTests
{
	/// <summary>
	/// Read again on every use, because loading a level replaces the manager; the cloud load test
	/// keeps the old one in loaded to show this.
	/// </summary>
	static DataspinManager Manager => Play.Get<DataspinManager>();

	[Fact]
	public void SessionGetsUidSessionBalancePricesAndAnAdAndEndsOnQuit()
	{
		// A fresh backend must hand out uid 1001 and session 1, and the 12 credits must show up
		// both as the stored value under c and as the label text.
		Play.Start(credits: 12);
		Assert.Equal("English", Localization.instance.currentLanguage);
		Assert.Equal(1001, Play.Uid);
		Assert.Equal(1, PlayerPrefs.GetInt("sessid"));
		Assert.Equal(12, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal("12 credits", Play.Label("cashAndCreditsLevel.creditsLabel").text);
		Assert.Equal(1, Manager.elgibleForCredits);
		Assert.True(Play.Get<DataspinPrices>().connectionEstablished);
		Assert.True(Manager.isAdAvailable());
		Assert.Same(Manager.cached_ad, Manager.dataspinAdSpace.mainTexture);
		// Broadcasting OnApplicationQuit imitates the app closing. The short run lets the appdata
		// request go out, and its sid must equal the session id 1 read above.
		Engine.Broadcast("OnApplicationQuit", null);
		Play.Run(0.1f);
		Assert.Equal("1", Play.Sent("appdata").Last()["sid"].ToString());
	}

	[Fact]
	public void WithoutTheBackendNoSessionStarts()
	{
		// The first Start sets up a backend and Stop takes it down. The second Start reuses that
		// stopped backend, so nothing answers the session start and the uid stays 0.
		Play.Start();
		Play.backend.Stop();
		Play.Start(sameBackend: true);
		Assert.Equal(0, Play.Uid);
		Assert.False(Play.Get<DataspinPrices>().connectionEstablished);
		Assert.False(Manager.isAdAvailable());
	}

	[Fact]
	public void CloudSaveThenCloudLoadOnAnotherPhoneRestoresTheProgress()
	{
		// The saved callback sets the local progress, and the cloud save must carry its cash of
		// 12345 to the backend balance.
		Play.Start(saved: () =>
		{
			CryptoPlayerPrefs.SetInt("cash", 12345);
			CryptoPlayerPrefs.SetInt("immune_level", 3);
			CryptoPlayerPrefs.SetInt("accel_level", 2);
		});
		Play.Run(1f);
		Manager.StartCoroutine(Manager.CloudSave(true));
		Play.Run(3f);
		Assert.Equal("save complete", Manager.cloudSaveInfoLabel.text);
		Assert.Equal(12345, Play.backend.Balance(Play.Uid).cash);
		// A restart with fresh preferences on the same backend stands for another phone, so
		// immune_level reads 0 until the cloud load.
		Play.Start(sameBackend: true);
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("immune_level"));
		Manager.StartCoroutine(Manager.CloudLoad());
		Play.Run(0.5f);
		string info = Manager.progressInfo.GetComponent<UILabel>().text;
		Assert.Contains("invulnerability level: 3", info);
		Assert.Contains("acceleration level: 2", info);
		Assert.Contains("cash: 12,345 V$", info);
		Assert.Equal(82, Play.Get<escapeHW>().activePanel);
		DataspinManager loaded = Manager;
		// LoadProgress writes the downloaded values and reloads the level, so the manager is a new
		// instance afterwards. The extra two seconds let the car pick up immune_level 3.
		Manager.StartCoroutine(Manager.LoadProgress());
		Play.Run(3.2f);
		Assert.Equal(3, CryptoPlayerPrefs.GetInt("immune_level"));
		Assert.Equal(12345, CryptoPlayerPrefs.GetInt("cash"));
		Assert.NotSame(loaded, Manager);
		Play.Run(2f);
		Assert.Equal(3f, Play.Car.immune_level);
	}

	[Fact]
	public void CloudSaveOfflineAsksForAConnection()
	{
		Play.Start();
		// Offline, the request fails at once, so the label must read the message with no run. With
		// the backend stopped instead, the request fails only over time, so that case needs a run.
		Application.internetReachability = NetworkReachability.NotReachable;
		Manager.StartCoroutine(Manager.CloudSave(true));
		Assert.Equal("check internet connection", Manager.cloudSaveInfoLabel.text);
		Assert.Empty(Play.Sent("addcoins"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Play.backend.Stop();
		Manager.StartCoroutine(Manager.CloudSave(true));
		Play.Run(1.5f);
		Assert.Equal("check internet connection", Manager.cloudSaveInfoLabel.text);
	}

	[Fact]
	public void DataSyncSendsTheCashTheBackendLacks()
	{
		// With 5000 held locally and nothing on the backend, the sync sends 5000 up and stores a
		// lastSync stamp.
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("cash", 5000));
		Manager.StartCoroutine(Manager.DataSync(true));
		Play.Run(1f);
		Assert.Equal("success!", Manager.dataSyncInfo.text);
		Assert.Equal(5000, Play.backend.Balance(Play.Uid).cash);
		Assert.True(PlayerPrefs.GetInt("lastSync") > 0);
	}

	[Fact]
	public void DataSyncTakesTheBackendsCashWhenItHoldsMore()
	{
		// With 100 held locally against 9000 on the backend, the sync takes 9000 down and sends no
		// addcoins.
		Play.Start(cash: 9000, saved: () => CryptoPlayerPrefs.SetInt("cash", 100));
		Manager.StartCoroutine(Manager.DataSync(false));
		Play.Run(1f);
		Assert.Equal(9000, CryptoPlayerPrefs.GetInt("cash"));
		Assert.Empty(Play.Sent("addcoins"));
		Manager.StartCoroutine(Manager.DataSync(true));
		Play.Run(1.2f);
		Assert.Equal("success!", Manager.dataSyncInfo.text);
		Assert.Equal(0f, Manager.dataSyncPanel.GetComponent<UIPanel>().alpha);
		// A uid the backend does not know, 999, must not lead to addcoins either.
		PlayerPrefs.SetInt("uid", 999);
		Manager.StartCoroutine(Manager.DataSync(false));
		Play.Run(1f);
		Assert.Empty(Play.Sent("addcoins"));
		Application.internetReachability = NetworkReachability.NotReachable;
		Manager.StartCoroutine(Manager.DataSync(true));
		Assert.Equal("please check your internet connection", Manager.dataSyncInfo.text);
	}

	[Fact]
	public void RequestThatFailedIsTapedAndReplayedOnceTheBackendIsBack()
	{
		Play.Start();
		// With the backend down, the race post fails and is stored as a single line of the tape.
		// GetBalance after Listen replays the tape, which empties it and lands the score 300 at
		// the backend.
		Play.backend.Stop();
		Manager.StartCoroutine(DataspinManager.PostRace(300, 1000));
		Play.Run(0.2f);
		Assert.Single(CryptoPlayerPrefs.GetString("tape").Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
		Play.backend.Listen();
		Manager.StartCoroutine(Manager.GetBalance());
		Play.Run(0.5f);
		Assert.Equal("", CryptoPlayerPrefs.GetString("tape"));
		Assert.Equal("300", Play.Sent("scores").Last()["s"].ToString());
	}

	/// <summary>
	/// Builds a request URL as the game does: the base address followed by the scrambled JSON.
	/// </summary>
	static string Request(string json) => DataspinManager.baseDataspinUrl + DS_Encrypt.scrambleJson(json);

	[Fact]
	public void TapeDropsBadAndUidlessRequestsAndKeepsRefusedOnes()
	{
		Play.Start();
		// The xx request cannot be read and the uid 0 request has no player, so both are dropped.
		// The purchase is refused and stays on the tape, alone with its newline, and the valid
		// score goes through.
		string refused = Request("{\"action\" : \"purchaseitem\",\"uid\" : \"1001\",\"iid\" : \"shield\",\"quantity\" : \"1\"}");
		Manager.addRequest(DataspinManager.baseDataspinUrl + "xx");
		Manager.addRequest(Request("{\"action\" : \"scores\",\"uid\" : \"0\",\"s\" : \"1\",\"d\" : \"1\"}"));
		Manager.addRequest(refused);
		Manager.addRequest(Request("{\"action\" : \"scores\",\"uid\" : \"1001\",\"s\" : \"5\",\"d\" : \"7\"}"));
		Manager.StartCoroutine(Manager.openTape());
		Play.Run(0.5f);
		Assert.Equal(refused + "\n", CryptoPlayerPrefs.GetString("tape"));
		Assert.Equal("5", Play.Sent("scores").Last()["s"].ToString());
	}

	[Fact]
	public void BackendAdIsShownTappedAndClosed()
	{
		// The first impression gets id 1, and the click URL carries it. After the tap no ad is
		// left, so GetAd loads impression 2, which tapping submitnick closes with closed 1.
		Play.Start();
		Manager.ShowAd();
		Play.Run(0.2f);
		Assert.Equal("1", Play.Sent("register_ad_impression").Single()["impression_id"].ToString());
		Assert.True(Play.Panel("dataspinAdPanel").enabled);
		Assert.Equal(145, Play.Get<escapeHW>().activePanel);
		Play.Tap("dataspinAdSpace");
		Play.Run(0.2f);
		Assert.Contains("OpenURL: http://vr2.dataspin.io/tune/click?impression=1&ref_id=1", Play.output.ToString());
		Assert.Equal("0", Play.Sent("register_ad_tap").Single()["closed"].ToString());
		Assert.False(Manager.isAdAvailable());
		Manager.StartCoroutine(Manager.GetAd());
		Play.Run(0.2f);
		Play.Tap("submitnick");
		Play.Run(0.2f);
		JsonObject closed = Play.Sent("register_ad_tap").Last();
		Assert.Equal("1", closed["closed"].ToString());
		Assert.Equal("2", closed["impression_id"].ToString());
	}

	[Fact]
	public void AdvertisingIdAndNotificationTapsAreRegistered()
	{
		Play.Start();
		// -1 comes first and must not be registered; only ad-7 reaches update_ad_id.
		Manager.OnGetAdvertisingId("-1");
		Manager.OnGetAdvertisingId("ad-7");
		Manager.StartCoroutine(Manager.reportNotificationTap("{\"cid\": 5}"));
		Play.Run(0.2f);
		Assert.Equal("ad-7", Play.Sent("update_ad_id").Single()["adid"].ToString());
		Assert.Equal("5", Play.Sent("notification").Single()["cid"].ToString());
	}

	[Fact]
	public void CustomEventsAndThePlayersIdAreRegistered()
	{
		Play.Start(saved: () => PlayerPrefs.SetString("playerId", "g-42"));
		// Ids 401, 402 and 403 must arrive and id 1 must not. The ids are sorted so that the check
		// does not depend on the order in which the requests arrive.
		Manager.StartCoroutine(DataspinManager.CustomEvent(401));
		Manager.StartCoroutine(DataspinManager.CustomEvent(1));
		Manager.StartCoroutine(Manager._CustomEvent(402));
		Manager.StartCoroutine(DataspinManager.CustomEvent(403, 9));
		Manager.StartCoroutine(DataspinManager.RegisterID());
		Play.Run(0.2f);
		Assert.Equal(new[] { "401", "402", "403" }, Play.Sent("register_event").Select(e => e["id"].ToString()).OrderBy(i => i));
		Assert.Equal("g-42", Play.Sent("register_gplus_user_id").Single()["gpuid"].ToString());
	}

	[Fact]
	public void SponsoredCubesSeenAndCaughtAreReportedAtGameOver()
	{
		// nvidia_event 667 in the save turns on the sponsored-cube tracking for the run. The
		// harvest cube placed 150 ahead is hit, then an obstacle ends the run, and event 666 must
		// report one cube shown and one caught.
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("nvidia_event", 667));
		mainSteering car = Play.StartRun();
		Assert.True(car.nvidia_event);
		Object.Instantiate(car.harvest_gameobject, car.transform.position + new Vector3(0f, 0f, 150f), Quaternion.identity);
		Play.Run(1.2f);
		Play.Hit("harvest");
		Play.Hit("Obstacle");
		Play.Run(4f);
		JsonObject report = Play.Sent("register_event").Single(e => e["id"].ToString() == "666");
		Assert.Equal("1", report["param"].ToString());
		Assert.Equal("1", report["param2"].ToString());
		Assert.NotEqual("0", report["duration"].ToString());
		Assert.Contains("Nvidia analytics - Caught: 1, Shown: 1", Play.output.ToString());
	}
}
