using UnityEngine;
using Xunit;

/// <summary>Jobs 29 to 32: the back key, the panels, the stats screen and the debug console.</summary>
public class MenuTests
{
	/// <summary>
	/// Presses Escape, then runs one frame so that an update reading the key happens before the
	/// caller's asserts.
	/// </summary>
	static void Back()
	{
		Input.PressKey(KeyCode.Escape);
		Play.Run(Scene.FrameTime);
	}

	[Fact]
	public void BackClosesTheRatingPromptGoesToTheParentPanelAndFromTheStartPanelQuits()
	{
		Play.Start(saved: () => PlayerPrefs.SetInt("timeForReview", 1));
		escapeHW escape = Play.Get<escapeHW>();
		UIPanel prompt = Play.Get<pleaseRate>().panel.GetComponent<UIPanel>();
		Assert.True(prompt.enabled);
		Back();
		// The prompt's close takes effect only after this half second, not in the frame of the key
		// press.
		Play.Run(0.5f);
		Assert.False(prompt.enabled);
		Assert.Equal(0, escape.activePanel);
		escape.SetActive(2);
		Back();
		Assert.Equal(1, escape.activePanel);
		Play.Run(0.5f);
		Assert.False(Play.Panel("profile_panel").enabled);
		Assert.True(Play.Panel("menu_panel").enabled);
		// Two presses from the start panel request a quit, but only after a delay: it is not
		// requested at once and is requested 1.6 s later.
		Back();
		Back();
		Assert.False(Application.quitRequested);
		Play.Run(1.6f);
		Assert.True(Application.quitRequested);
		// The second appdata request recorded, at index 1, must carry sid 1.
		Assert.Equal("1", Play.Sent("appdata")[1]["sid"].ToString());
	}

	/// <summary>
	/// Each row pairs a panel code with the code that Back leaves in activePanel; for example 23
	/// goes to 21, and 21 goes to 100.
	/// </summary>
	[Theory]
	[InlineData(1, 0)]
	[InlineData(3, 1)]
	[InlineData(4, 1)]
	[InlineData(5, 2)]
	[InlineData(8, 2)]
	[InlineData(9, 2)]
	[InlineData(10, 1)]
	[InlineData(11, 1)]
	[InlineData(20, 1)]
	[InlineData(21, 100)]
	[InlineData(22, 100)]
	[InlineData(23, 21)]
	[InlineData(24, 21)]
	[InlineData(31, 100)]
	[InlineData(32, 100)]
	[InlineData(40, 100)]
	[InlineData(50, 100)]
	[InlineData(61, 6)]
	[InlineData(100, 0)]
	[InlineData(144, 0)]
	public void BackFromEachPanelCodeGoesToItsParent(int code, int parent)
	{
		Play.Start();
		escapeHW escape = Play.Get<escapeHW>();
		// Setting activePanel directly, rather than through SetActive, tests only the Back
		// mapping.
		escape.activePanel = code;
		Back();
		Assert.Equal(parent, escape.activePanel);
	}

	[Fact]
	public void BackFromTheEnergyPanelReturnsWhereItWasOpened()
	{
		Play.Start();
		escapeHW escape = Play.Get<escapeHW>();
		escape.activePanel = 21;
		// Panel 33 has no fixed parent: opened with SetActive from 21, Back returns to 21.
		escape.SetActive(33);
		Back();
		Assert.Equal(21, escape.activePanel);
	}

	[Fact]
	public void BackWithAPadAsksBeforeQuitting()
	{
		Play.Start();
		// Once a joystick name is reported, the first Back pauses with panel -1 and timeScale 0,
		// and the second Back resumes without quitting.
		Input.SetJoystickNames("pad");
		escapeHW escape = Play.Get<escapeHW>();
		Back();
		Assert.Equal(-1, escape.activePanel);
		Assert.Equal(0f, Time.timeScale);
		Back();
		Assert.Equal(0, escape.activePanel);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Application.quitRequested);
		Play.Run(1f);
		Assert.True(Play.Panel("init_panel").enabled);
	}

	[Fact]
	public void BackIsIgnoredDuringARunAndLeavesTheShopOnGameOver()
	{
		Play.Start();
		mainSteering car = Play.StartRun();
		escapeHW escape = Play.Get<escapeHW>();
		escape.activePanel = 2;
		Play.Hit("Obstacle");
		Play.Run(4f);
		// After the crash and its 4 s, Back on panel 6 reloads the scene, so Play.Car becomes a
		// different instance.
		escape.activePanel = 6;
		Back();
		Play.Run(0.6f);
		Assert.NotSame(car, Play.Car);
	}

	[Fact]
	public void PanelsSlideFadeHighlightAndNotify()
	{
		Play.Start(saved: () =>
		{
			PlayerPrefs.SetInt("timeForReview", 1);
			CryptoPlayerPrefs.SetInt("allbought", 1);
		});
		Assert.Equal(144, Play.Get<escapeHW>().activePanel);
		Assert.Equal(0, PlayerPrefs.GetInt("timeForReview"));
		Assert.Equal("premium player", Play.Label("label1").text);
		Assert.True(Play.Get<loadingCircle>().spinning);
		Play.Tap("wysunPanel");
		Play.Run(0.6f);
		// Both slide positions are compared to one decimal place.
		Assert.Equal(300f, Play.Get<wysunPanel>().co.transform.localPosition.x, 1);
		Play.Tap("wyjazdZPanelem");
		Play.Run(1.1f);
		GameObject slid = Play.Get<wyjazdZPanelem>().co;
		Assert.Equal(-500f, slid.transform.localPosition.x, 1);
		Assert.False(slid.GetComponent<UIPanel>().enabled);
		vsOrCr toggle = Play.Get<vsOrCr>();
		toggle.CR();
		Assert.Equal(0, toggle.current);
		Play.Tap("vsOrCr");
		Assert.Equal(0.7372f, toggle.vs.GetComponent<UILabel>().color.g, 3);
		// The notification is given 1 s, but its panel is checked only after 2.2 s.
		Play.Get<notif>().StartCoroutine(notif.ShowNotif("hello", 1f));
		Assert.Equal("hello", Play.Label("notif_label").text);
		Play.Run(2.2f);
		Assert.False(Play.Panel("notification").enabled);
	}

	[Fact]
	public void WidgetIsHiddenWhenThePhoneStartsOffline()
	{
		Play.Start();
		Assert.True(Play.Get<widgetSwitcher>().widget.activeSelf);
		// widgetSwitcher reads reachability in Start, so Start is called again after the change.
		Application.internetReachability = NetworkReachability.NotReachable;
		Play.Get<widgetSwitcher>().Start();
		Assert.False(Play.Get<widgetSwitcher>().widget.activeSelf);
	}

	[Fact]
	public void StatsScreenShowsTheTotalsAndSkill()
	{
		Play.Start(saved: () =>
		{
			PlayerPrefs.SetInt("total_score", 50000);
			PlayerPrefs.SetInt("total_plays", 10);
			// 3725 s is 3600 + 120 + 5, which the label shows as 1h 2min 5 sec.
			PlayerPrefs.SetInt("time_played", 3725);
			PlayerPrefs.SetInt("total_distance", 777);
		});
		string stats = Play.Label("statystyki").text;
		Assert.Contains("total distance :777", stats);
		Assert.Contains("time played: 1h 2min 5 sec", stats);
		Assert.Contains("Skill: 50.00", stats);
		Assert.Equal("agressive 50.00% / passive 50.00%", Play.Label("agressive_label").text);
	}

	[Fact]
	public void DebugConsoleShowsTheBackendsLogInDevTestModeOnly()
	{
		// Backend log lines reach the debug list only with devTestMode saved at this value; the
		// plain Start that follows wipes prefs, so the list stays empty.
		Play.Start(saved: () => PlayerPrefs.SetInt("devTestMode", 2133));
		Assert.Contains("DS: uid set!", Play.Get<UITextList>().lines);
		Play.Start();
		Assert.Empty(Play.Get<UITextList>().lines);
	}
}
