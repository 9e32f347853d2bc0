// Plain stand-ins for services and devices that are not rebuilt here: sign-in and social
// (Prime31 PlayGameServices, the Google Play realtime room, Facebook, Google+, the share intent),
// ads (the ad managers, Vungle, Tapjoy), the Kamcord recorder, Google Analytics, the image effects
// and the local notifications of EtceteraAndroid. Each takes the game's calls and messages without
// an error and prints one line for what a person would have seen happen. Nobody is signed in
// until the player signs in to Play Games on the phone, and nothing is recording here.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	/// <summary>The phone's Play Games sign-in, not the game's: the start's signin command, or a test, sets it.</summary>
	public static bool signedIn;
	public static readonly List<string> calls = new List<string>();

	public static bool isSignedIn() => signedIn;

	public static void submitScore(string leaderboardId, long score) => Record("submitScore " + leaderboardId + " " + score);

	public static void unlockAchievement(string achievementId) => Record("unlockAchievement " + achievementId);

	public static void incrementAchievement(string achievementId, int numSteps) => Record("incrementAchievement " + achievementId + " " + numSteps);

	static void Record(string call)
	{
		calls.Add(call);
		Console.WriteLine("PlayGameServices: " + call);
	}
}

/// <summary>The Google Play realtime room: there is no rival here, so nothing comes back from it.</summary>
public class realtimeManager : MonoBehaviour
{
	public void leaveRoom() => Console.WriteLine("Realtime room: left");
	public void singleGameStart() { }
	public void singleGameEnd() { }
	public void isCrooked(bool crooked) { }
	public void sendMyScore(int score) { }
	public void sendMyPosition(Vector3 position) { }
	public void sendGameOverScore(int score) => Console.WriteLine("Realtime room: final score " + score + " sent");
	public void sendGameOverPosition(Vector3 position) { }
	public void calculatePrize() => Console.WriteLine("Realtime room: prize asked for");
	public void stopRezzing() { }
}

public class facebookShare : MonoBehaviour
{
	public void openFBDialog(string link) => Console.WriteLine("Facebook: share dialog for " + link);
}

public class gPlusSocialListener : MonoBehaviour
{
	public void getPoints(string points) => Console.WriteLine("Google+: share " + points + " points");
}

public class shareIntent : MonoBehaviour
{
	public int score;

	public void setScore(int value) => score = value;
}

public class ManagerOfAds : MonoBehaviour
{
	public void GetChartboostAds() { }
	public void GetAdMobAds() { }
	public void loadAllAds() { }
	public void ShowAd() => Console.WriteLine("Ads: interstitial shown");
	public void Show() => Console.WriteLine("Ads: interstitial shown");
}

/// <summary>No video ads are available here.</summary>
public class vungleManager : MonoBehaviour
{
	public void isVideosAvailable() { }
}

public static class TapjoyAndroid
{
	public static void showOffers() => Console.WriteLine("Tapjoy: offer wall shown");
}

public class offerwallClaimer : MonoBehaviour
{
	public void Click() => Console.WriteLine("Tapjoy: no points to claim");
}

public static class Kamcord
{
	public enum MetadataType { score }

	public static bool IsRecording() => false;
	public static bool IsEnabled() => false;
	public static void StopRecording() { }
	public static void SetVideoTitle(string title) { }
	public static void SetYouTubeSettings(string description, string tags) { }
	public static void SetDeveloperMetadata(MetadataType type, string name, string value) { }
	public static void SetFacebookDescription(string description) { }
	public static void SetTwitterDescription(string description) { }
	public static void ShowView() { }
}

/// <summary>The recorder's button on the HUD.</summary>
public class kamcordRecorder : MonoBehaviour
{
	public void stop() { }
}

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	public GoogleAnalytics() { instance = this; }

	public void LogScreen(string title) { }
}

/// <summary>An image effect on the game camera.</summary>
public class disortion : MonoBehaviour { }

/// <summary>The game camera's glitch effect.</summary>
public class glitchEffect : MonoBehaviour
{
	public void go(float strength) { }
}

public static class EtceteraAndroid
{
	static int lastId;
	public static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		scheduled[++lastId] = title;
		Console.WriteLine("Notification " + lastId + " scheduled in " + secondsFromNow + " s: " + title);
		return lastId;
	}

	public static void cancelNotification(int notificationId)
	{
		if (scheduled.Remove(notificationId))
			Console.WriteLine("Notification " + notificationId + " cancelled");
	}
}
