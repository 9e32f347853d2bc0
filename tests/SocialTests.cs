/*
 * Checks the social features by reading what the Play harness records: opened URLs and service
 * calls written to Play.output, PlayGameServices.calls, and panel and label state. Tests turn off
 * the network by setting Application.internetReachability to NotReachable, so the failure path
 * runs after a successful one. Leaderboard builds the JSON fed to the leaderboard layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 33 to 37: mail links, sharing, the Facebook leaderboard, achievements and offers, the scenery.</summary>
public class SocialTests
{
	[Fact]
	public void MailLinksAreOpened()
	{
		Play.Start();
		Play.Tap("feedbackMail");
		Play.Tap("recruitMail");
		Play.Tap("socialShare");
		string opened = Play.output.ToString();
		// Subject and body text are URL-escaped. The invite link's own query separators are
		// written as %26 inside the mail body.
		Assert.Matches("OpenURL: mailto:feedback@studio.example\\?subject=[^&]+&body=Describe%20please%2C%20what", opened);
		Assert.Contains("OpenURL: mailto:pick@yourfriend.com?subject=" + WWW.EscapeURL("Join me!") + "&body=" + WWW.EscapeURL("Race me in this game:") + "%0ahttp://app.example/invite?d=" + SystemInfo.deviceUniqueIdentifier + "%26c=95842510%26p=a", opened);
		Assert.Contains("Check%20it%20out!\n%20" + WWW.EscapeURL("http://app.example/share?d=" + SystemInfo.deviceUniqueIdentifier + "&c=95842510"), opened);
	}

	[Fact]
	public void ShareStartsAndFailsWithNoConnection()
	{
		Play.Start();
		Play.Tap("shareStart");
		Play.Run(0.2f);
		// With a connection, the sharing panel opens and the status label stays hidden at alpha 0.
		// Without one, the status reads "failed" and the panel closes.
		Assert.True(Play.Get<sharingInfos>().panel.activeSelf);
		Assert.Equal(0f, Play.Get<sharingInfos>().status.GetComponent<UILabel>().alpha);
		Application.internetReachability = NetworkReachability.NotReachable;
		Play.Tap("shareStart");
		Play.Run(0.2f);
		Assert.Equal("failed", Play.Get<sharingInfos>().status.GetComponent<UILabel>().text);
		Assert.False(Play.Get<sharingInfos>().panel.activeSelf);
	}

	[Fact]
	public void PictureTakenInARunIsUploadedAndHandedToTheShareDialog()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		Play.Tap("takePicSprite");
		// Taking a picture pauses the game by setting timeScale to 0. The preview texture is as
		// wide as the screen.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Panel("sharePicPanel").enabled);
		Assert.Equal(Screen.width, Play.Get<picToDsUploader>().ramka.mainTexture.width);
		Play.Tap("picToDsUploader");
		Assert.True(Play.RunUntil(() => Play.output.ToString().Contains("Facebook: share dialog for http://uploads.example/pictures/")));
		Assert.Equal("Uploaded!", Play.Get<picToDsUploader>().statusLabel.text);
		Assert.False(Play.Get<picToDsUploader>().panel_c.GetComponent<UIPanel>().enabled);
		Application.internetReachability = NetworkReachability.NotReachable;
		Play.Tap("picToDsUploader");
		Assert.True(Play.RunUntil(() => !Play.Get<picToDsUploader>().panel_c.GetComponent<UIPanel>().enabled));
		Assert.Equal("fail!", Play.Get<picToDsUploader>().statusLabel.text);
		// Escape closes the share panel, sets timeScale back to 1 and resets the car's takePic to
		// 0.
		Input.PressKey(KeyCode.Escape);
		Play.Run(Scene.FrameTime);
		Assert.False(Play.Panel("sharePicPanel").enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, car.takePic);
	}

	/// <summary>
	/// Builds a leaderboard of the given size, with score 1000×i, name "Ann{i} Lee" and id "fb{i}".
	/// For example, row 2 has score 2000 and id fb2.
	/// </summary>
	static string Leaderboard(int rows) =>
		"{\"data\": [" + string.Join(",", Enumerable.Range(1, rows).Select(i =>
			"{\"score\": " + (1000 * i) + ", \"user\": {\"name\": \"Ann" + i + " Lee\", \"id\": \"fb" + i + "\"}}")) + "]}";

	[Fact]
	public void FacebookLeaderboardShowsFiveRowsAndIsCleanedAndHidden()
	{
		Play.Start();
		facebookLeaderboardLayout layout = Play.Get<facebookLeaderboardLayout>();
		layout.StartCoroutine(layout.CreateLeaderboardGUI(Leaderboard(6)));
		Play.Run(0.3f);
		Transform[] rows = layout.panel.GetComponentsInChildren(typeof(Transform)).Cast<Transform>().Where(t => t.name == "fbcell(Clone)").ToArray();
		// Six entries are capped at five rows. A row shows only the first word of the name, its
		// score with separators, and the user id as the name of child 2.
		Assert.Equal(5, rows.Length);
		Assert.Equal("Ann1", rows[0].transform.GetChild(1).GetComponent<UILabel>().text);
		Assert.Equal("5,000", rows[4].transform.GetChild(3).GetComponent<UILabel>().text);
		Assert.Equal("fb2", rows[1].transform.GetChild(2).name);
		layout.StartCoroutine(layout.CreateLeaderboardGUI(Leaderboard(2)));
		Play.Run(0.3f);
		// Building again with two entries leaves five cells, not seven.
		Assert.Equal(5, layout.panel.GetComponentsInChildren(typeof(Transform)).Count(t => t.name == "fbcell(Clone)"));
		layout.Clean();
		// One frame must pass before the removed cells are gone, because Unity's Destroy takes
		// effect at the end of the frame.
		Play.Run(Scene.FrameTime);
		Assert.Equal(0, layout.panel.GetComponentsInChildren(typeof(Transform)).Count(t => t.name == "fbcell(Clone)"));
		layout.Hide();
		Play.Run(0.6f);
		Assert.Equal(0f, layout.panel.GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void AchievementsReachPlayGamesOnlyWhenSignedInAndTheOfferwallIsClaimedOnReturn()
	{
		Play.Start(cash: 300000, saved: () => PlayerPrefs.SetInt("boughtsCount", 1));
		PlayGameServices.calls.Clear();
		mainSteering car = Play.StartRun();
		Play.Hit("Obstacle");
		// Crashing while not signed in makes no game-service calls. After signing in, the same
		// crash unlocks achievements, increments one and submits the distance as an int.
		Play.Run(4f);
		Assert.Empty(PlayGameServices.calls);
		PlayGameServices.signedIn = true;
		car.SendMessage("Restart");
		Play.Run(1f);
		Play.Hit("Obstacle");
		Play.Run(4f);
		Assert.Contains("unlockAchievement ACHIEVEMENT_ID_PLACEHOLDER_2", PlayGameServices.calls);
		Assert.Contains("unlockAchievement ACHIEVEMENT_ID_PLACEHOLDER_12", PlayGameServices.calls);
		Assert.Contains("incrementAchievement ACHIEVEMENT_ID_PLACEHOLDER 1", PlayGameServices.calls);
		Assert.Contains("submitScore LEADERBOARD_DISTANCE_ID " + (int)car.distance, PlayGameServices.calls);
		Play.Tap("tapjoyShowOfferwall");
		// Two resume broadcasts after one offer-wall showing produce exactly one claim attempt.
		Engine.Broadcast("OnApplicationPause", false);
		Engine.Broadcast("OnApplicationPause", false);
		string output = Play.output.ToString();
		Assert.Contains("Tapjoy: offer wall shown", output);
		Assert.Single(output.Split('\n'), l => l.StartsWith("Tapjoy: no points to claim"));
	}

	[Fact]
	public void SceneryIsSpawnedAndColumnsFallThenGo()
	{
		Play.Start();
		obstacleSpawner spawner = Play.Get<obstacleSpawner>();
		Assert.Equal(10, spawner.i);
		GameObject[] blocks = Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "obstacleSpawner.prefab(Clone)").ToArray();
		Assert.Equal(10, blocks.Length);
		// Ten blocks spaced 40 apart from z 200 put the last one at 200 + 40×9 = 560.
		Assert.Contains(blocks, b => b.transform.position.z == 200 + 40 * 9);
		mainSteering car = Play.Car;
		car.RezFalling();
		GameObject column = GameObject.Find("falling_obstacle(Clone)");
		Play.Run(Scene.FrameTime);
		// The column's x and z scales are equal, between 10 and 29. It has tilted by 3 seconds and
		// is destroyed by 10. The == null check relies on Unity treating a destroyed object as
		// null.
		Assert.InRange(column.transform.localScale.x, 10, 29);
		Assert.Equal(column.transform.localScale.x, column.transform.localScale.z);
		Play.Run(3f);
		Assert.True(column.transform.eulerAngles.z > 0);
		Play.Run(7f);
		Assert.True(column == null);
	}
}
