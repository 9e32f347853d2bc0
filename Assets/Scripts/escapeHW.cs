/*
 * Treats Escape, the Menu key or the pad's Back button as one step back through the UI, using the
 * integer activePanel as the code of the panel on top. SetActive stores a new code and keeps the
 * previous one in lastActive. Update does nothing while playing is nonzero. After a game over it
 * restarts, leaves the shop or goes to the menu. Otherwise it fades out the current panel, reveals
 * its parent and sets the parent's code. hideAll does the same hiding without any reveal, and
 * hideCurrentPanel runs it before opening the multiplayer menu.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Attributes;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class escapeHW : MonoBehaviour
{
	public mainSteering mainSteering;

	public GameObject menu_panel;

	public GameObject init_panel;

	public GameObject profile_panel;

	public GameObject settings_panel;

	public GameObject about_panel;

	public GameObject about_panel_scroll;

	public GameObject[] howToPlay_panels;

	public GameObject challenges_panel;

	public GameObject stats_panel;

	public GameObject cloud_save_panel;

	public GameObject cloud_addPanel;

	public GameObject cloud_ProgressLoadedPanel;

	public GameObject invitations_panel;

	public DataspinManager DataspinManager;

	public store_handler store_handler;

	public GameObject multi_menu_1;

	public GameObject multi_menu_2;

	public GameObject multi_menu_3;

	public GameObject multi_menu_4;

	public GameObject multi_menu_5;

	public GameObject multi_platform_1;

	public GameObject challenges_1;

	public GameObject challenges_2;

	public GameObject challenges_board;

	public GameObject multi_gameover;

	public GameObject war_gameover;

	public GameObject multi_notSkill;

	public GameObject recruitPanel;

	public GameObject customCreatePanel1;

	public GameObject customCreatePanel2;

	public GameObject customJoinPanel1;

	public GameObject customJoinPanel2;

	public GameObject customLoadingPanel1;

	public GameObject customLoadingPanel2;

	public GameObject energyPanel2;

	public GameObject energyPanel1;

	public invsHandler invsHandler;

	/// <summary>
	/// The code activePanel held before the latest SetActive call; code 33 returns to it.
	/// </summary>
	public int lastActive;

	/// <summary>
	/// Examples from the branches below: 0 start panel, 1 menu, 2 profile, 6 shop, 100 mode
	/// selectors, -1 exit prompt.
	/// </summary>
	public int activePanel;

	public GameObject settingsFlow;

	public GameObject pauseFlow;

	public GameObject realtimeLoadingPanel;

	public GameObject realtimeManager;

	public GameObject modeSelectorOne;

	public GameObject modeSelectorTwo;

	public getChallenges GetChallenges;

	public GameObject multiLoadingPanel;

	public GameObject mutliLoginPanel;

	public GameObject pleaseRate_1;

	public GameObject pleaseRate_2;

	public GameObject[] houseAds;

	public GameObject[] purchasingPanel;

	public GameObject exitPanel;

	public GameObject singleGameOver;

	public GameObject briefing;

	public GameObject leaderboards;

	public PadController padController;

	public virtual void Start()
	{
		// Resolved once at start from the scene object named ControllerObject; Update polls its
		// Back button every frame.
		padController = (PadController)GameObject.Find("ControllerObject").GetComponent(typeof(PadController));
	}

	public virtual void Update()
	{
		// GetKeyDown is true only on the frame of the press, so holding a key steps back once.
		if (mainSteering.playing != 0 || !(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || padController.isPressed(ControllerButtons.Back)))
		{
			return;
		}
		// After a game over, codes 145, 144 and 6 have their own handling, and every other code
		// goes straight to the menu instead of stepping to a parent panel.
		if (mainSteering.isGameover)
		{
			// Code 145 hides every house ad, and the game restarts only when platformWar is 0.
			if (activePanel == 145)
			{
				foreach (GameObject panel in houseAds)
				{
					StartCoroutine_Auto(Hide(panel));
					activePanel = 0;
				}
				if (mainSteering.platformWar == 0)
				{
					StartCoroutine_Auto(mainSteering.StartRestart());
				}
			}
			else if (activePanel == 144)
			{
				// Closes the custom-create panels and brings back the game-over, briefing and
				// leaderboard views.
				StartCoroutine_Auto(Hide(customCreatePanel1));
				StartCoroutine_Auto(Hide(customCreatePanel2));
				Reveal(singleGameOver);
				Reveal(briefing);
				Reveal(leaderboards);
				activePanel = 0;
			}
			else if (activePanel == 6)
			{
				Debug.Log("leaving shop");
				StartCoroutine_Auto(WyjscieZUpgrades());
			}
			else
			{
				// In a real-time game, the realtime manager is sent leaveRoom before the return to
				// the menu.
				if (mainSteering.realTimeGame == 1)
				{
					realtimeManager.SendMessage("leaveRoom");
				}
				StartCoroutine_Auto(mainSteering.wyjscie_do_menu());
			}
			return;
		}
		Debug.Log(RuntimeServices.op_Addition("chowam panel: ", activePanel));
		// -1 means the exit prompt is open. Back closes it and restores time scale 1, since
		// opening it set the scale to 0. The start panel's hide, stalled by that scale, is stopped
		// first so that it cannot disable the panel revealed here.
		if (activePanel == -1)
		{
			StopAllCoroutines();
			StartCoroutine_Auto(Hide(exitPanel));
			Time.timeScale = 1f;
			Reveal(init_panel);
			activePanel = 0;
		}
		else if (activePanel == 0)
		{
			// With a joystick connected, Back on the start panel opens a paused exit prompt.
			// Without one, it goes straight to Wyjscie, which fades out and quits.
			if (Input.GetJoystickNames().Length > 0)
			{
				activePanel = -1;
				Time.timeScale = 0f;
				Reveal(exitPanel);
				StartCoroutine_Auto(Hide(init_panel));
			}
			else
			{
				StartCoroutine_Auto(Wyjscie());
			}
		}
		else if (activePanel == 1)
		{
			// Each branch hides the current code's panels, reveals the parent and sets the
			// parent's code. For example, 2 (profile) goes back to 1 (menu), and 1 goes back to 0
			// (start).
			activePanel = 0;
			StartCoroutine_Auto(Hide(menu_panel));
			Reveal(init_panel);
		}
		else if (activePanel == 2)
		{
			activePanel = 1;
			StartCoroutine_Auto(Hide(profile_panel));
			Reveal(menu_panel);
		}
		else if (activePanel == 3)
		{
			activePanel = 1;
			StartCoroutine_Auto(Hide(settings_panel));
			Reveal(menu_panel);
		}
		else if (activePanel == 4)
		{
			StartCoroutine_Auto(Hide(about_panel));
			StartCoroutine_Auto(Hide(about_panel_scroll));
			Reveal(menu_panel);
			activePanel = 1;
		}
		else if (activePanel == 5)
		{
			StartCoroutine_Auto(Hide(challenges_panel));
			// Wjazd fades the profile panel in and slides it to local x 0, the reverse of Wyjazd's
			// move to x -500.
			Wjazd(profile_panel);
			activePanel = 2;
		}
		else if (activePanel == 6)
		{
			// Leaving the shop reloads the scene through WyjscieZUpgrades rather than revealing a
			// parent panel.
			StartCoroutine_Auto(WyjscieZUpgrades());
		}
		else if (activePanel == 61)
		{
			// Code 61 is a purchase dialog over the shop. It hides every purchase panel and
			// returns to 6 without leaving the scene.
			foreach (GameObject panel in purchasingPanel)
			{
				StartCoroutine_Auto(Hide(panel));
			}
			activePanel = 6;
		}
		else if (activePanel == 8)
		{
			Wjazd(profile_panel);
			StartCoroutine_Auto(Hide(stats_panel));
			activePanel = 2;
		}
		else if (activePanel == 9)
		{
			Wjazd(profile_panel);
			StartCoroutine_Auto(Hide(cloud_save_panel));
			activePanel = 2;
		}
		else if (activePanel == 10)
		{
			Reveal(menu_panel);
			foreach (GameObject panel in howToPlay_panels)
			{
				StartCoroutine_Auto(Hide(panel));
			}
			activePanel = 1;
		}
		else if (activePanel == 11)
		{
			Reveal(menu_panel);
			StartCoroutine_Auto(Hide(invitations_panel));
			invsHandler.Hide();
			activePanel = 1;
		}
		else if (activePanel == 20)
		{
			Reveal(menu_panel);
			StartCoroutine_Auto(Hide(multi_menu_1));
			StartCoroutine_Auto(Hide(multi_menu_2));
			StartCoroutine_Auto(Hide(multi_menu_3));
			StartCoroutine_Auto(Hide(multi_menu_4));
			StartCoroutine_Auto(Hide(multi_menu_5));
			activePanel = 1;
		}
		else if (activePanel == 21)
		{
			// Codes 21, 22, 31, 32 and 40 each go back to the mode selectors (100) and call
			// GetChallenges.Cancel while hiding their own panels.
			Reveal(modeSelectorOne);
			StartCoroutine_Auto(Hide(mutliLoginPanel));
			Reveal(modeSelectorTwo);
			activePanel = 100;
			StartCoroutine_Auto(Hide(multiLoadingPanel));
			GetChallenges.Cancel();
			StartCoroutine_Auto(Hide(challenges_1));
			StartCoroutine_Auto(Hide(challenges_2));
		}
		else if (activePanel == 22)
		{
			GetChallenges.Cancel();
			StartCoroutine_Auto(Hide(multiLoadingPanel));
			StartCoroutine_Auto(Hide(multi_platform_1));
			StartCoroutine_Auto(Hide(recruitPanel));
			Reveal(modeSelectorOne);
			Reveal(modeSelectorTwo);
			activePanel = 100;
		}
		else if (activePanel == 23)
		{
			// Codes 23 and 24 are overlays on the challenges screen, so Back returns to 21. For
			// 24, challenges_2 is shown again.
			StartCoroutine_Auto(Hide(challenges_board));
			activePanel = 21;
		}
		else if (activePanel == 24)
		{
			Reveal(challenges_2);
			StartCoroutine_Auto(Hide(multi_notSkill));
			activePanel = 21;
		}
		else if (activePanel == 31)
		{
			Reveal(modeSelectorOne);
			Reveal(modeSelectorTwo);
			activePanel = 100;
			GetChallenges.Cancel();
			StartCoroutine_Auto(Hide(customCreatePanel1));
			StartCoroutine_Auto(Hide(multiLoadingPanel));
			StartCoroutine_Auto(Hide(customCreatePanel2));
		}
		else if (activePanel == 32)
		{
			Reveal(modeSelectorOne);
			Reveal(modeSelectorTwo);
			activePanel = 100;
			GetChallenges.Cancel();
			StartCoroutine_Auto(Hide(customJoinPanel1));
			StartCoroutine_Auto(Hide(customJoinPanel2));
			StartCoroutine_Auto(Hide(customLoadingPanel1));
			StartCoroutine_Auto(Hide(customLoadingPanel2));
		}
		else if (activePanel == 40)
		{
			Reveal(modeSelectorOne);
			Reveal(modeSelectorTwo);
			activePanel = 100;
			GetChallenges.Cancel();
			StartCoroutine_Auto(Hide(customLoadingPanel1));
			StartCoroutine_Auto(Hide(customLoadingPanel2));
			StartCoroutine_Auto(Hide(realtimeLoadingPanel));
		}
		else if (activePanel == 33)
		{
			// The energy panel returns to whatever code SetActive saved. For example,
			// SetActive(33) while on 20 leaves lastActive at 20, so Back restores 20.
			StartCoroutine_Auto(Hide(energyPanel1));
			activePanel = lastActive;
		}
		else if (activePanel == 50)
		{
			// Code 50 always sends leaveRoom before returning to the mode selectors.
			realtimeManager.SendMessage("leaveRoom");
			StartCoroutine_Auto(Hide(realtimeLoadingPanel));
			Reveal(modeSelectorOne);
			Reveal(modeSelectorTwo);
			activePanel = 100;
		}
		else if (activePanel == 100)
		{
			// From the mode selectors, Back returns to the start panel (0).
			Reveal(init_panel);
			StartCoroutine_Auto(Hide(modeSelectorOne));
			StartCoroutine_Auto(Hide(modeSelectorTwo));
			activePanel = 0;
		}
		else if (activePanel == 144)
		{
			StartCoroutine_Auto(Hide(pleaseRate_2));
			StartCoroutine_Auto(Hide(pleaseRate_1));
			activePanel = 0;
		}
	}

	/// <summary>
	/// Hides the current panel through hideAll, waits 0.05 s, then shows multi_menu_1 and
	/// multi_menu_5 under code 20.
	/// </summary>
	public virtual IEnumerator hideCurrentPanel()
	{
		hideAll();
		yield return new WaitForSeconds(0.05f);
		activePanel = 20;
		Reveal(multi_menu_1);
		Reveal(multi_menu_5);
	}

	/// <summary>
	/// Uses the same per-code hiding as Update but reveals nothing. Most codes move activePanel to
	/// their parent. Codes 0, 20, 21 and 22 leave it unchanged, and 31 and 32 go to 21 here rather
	/// than to 100. Code 6 returns at once. Codes 81 and 82 are handled only here and return to 9.
	/// Unknown codes do nothing.
	/// </summary>
	public virtual void hideAll()
	{
		if (activePanel == 0)
		{
			StartCoroutine_Auto(Hide(init_panel));
		}
		else if (activePanel == 1)
		{
			activePanel = 0;
			StartCoroutine_Auto(Hide(menu_panel));
		}
		else if (activePanel == 2)
		{
			activePanel = 1;
			StartCoroutine_Auto(Hide(profile_panel));
		}
		else if (activePanel == 3)
		{
			activePanel = 1;
			StartCoroutine_Auto(Hide(settings_panel));
		}
		else if (activePanel == 4)
		{
			StartCoroutine_Auto(Hide(about_panel));
			StartCoroutine_Auto(Hide(about_panel_scroll));
			activePanel = 1;
		}
		else if (activePanel == 5)
		{
			StartCoroutine_Auto(Hide(challenges_panel));
			activePanel = 2;
		}
		else
		{
			if (activePanel == 6)
			{
				return;
			}
			if (activePanel == 8)
			{
				StartCoroutine_Auto(Hide(stats_panel));
				activePanel = 2;
			}
			else if (activePanel == 9)
			{
				StartCoroutine_Auto(Hide(cloud_save_panel));
				activePanel = 2;
			}
			else if (activePanel == 10)
			{
				foreach (GameObject panel in howToPlay_panels)
				{
					StartCoroutine_Auto(Hide(panel));
				}
				activePanel = 1;
			}
			else if (activePanel == 11)
			{
				StartCoroutine_Auto(Hide(invitations_panel));
				invsHandler.Hide();
				activePanel = 1;
			}
			else if (activePanel == 20)
			{
				StartCoroutine_Auto(Hide(multi_menu_3));
				StartCoroutine_Auto(Hide(multi_menu_2));
				StartCoroutine_Auto(Hide(multi_menu_1));
				StartCoroutine_Auto(Hide(multi_menu_4));
				StartCoroutine_Auto(Hide(multi_menu_5));
			}
			else if (activePanel == 21)
			{
				StartCoroutine_Auto(Hide(challenges_1));
				StartCoroutine_Auto(Hide(challenges_2));
			}
			else if (activePanel == 22)
			{
				StartCoroutine_Auto(Hide(multi_platform_1));
				StartCoroutine_Auto(Hide(recruitPanel));
			}
			else if (activePanel == 23)
			{
				StartCoroutine_Auto(Hide(challenges_board));
				activePanel = 21;
			}
			else if (activePanel == 24)
			{
				StartCoroutine_Auto(Hide(multi_notSkill));
				activePanel = 21;
			}
			else if (activePanel == 31)
			{
				StartCoroutine_Auto(Hide(customCreatePanel1));
				StartCoroutine_Auto(Hide(customCreatePanel2));
				activePanel = 21;
			}
			else if (activePanel == 32)
			{
				StartCoroutine_Auto(Hide(customJoinPanel1));
				StartCoroutine_Auto(Hide(customJoinPanel2));
				activePanel = 21;
			}
			else if (activePanel == 40)
			{
				StartCoroutine_Auto(Hide(customLoadingPanel1));
				StartCoroutine_Auto(Hide(customLoadingPanel2));
				activePanel = 20;
			}
			else if (activePanel == 33)
			{
				StartCoroutine_Auto(Hide(energyPanel1));
				activePanel = lastActive;
			}
			else if (activePanel == 81)
			{
				StartCoroutine_Auto(Hide(cloud_addPanel));
				activePanel = 9;
			}
			else if (activePanel == 82)
			{
				StartCoroutine_Auto(Hide(cloud_ProgressLoadedPanel));
				activePanel = 9;
			}
			else if (activePanel == 100)
			{
				StartCoroutine_Auto(Hide(modeSelectorOne));
				StartCoroutine_Auto(Hide(modeSelectorTwo));
				activePanel = 0;
			}
		}
	}

	/// <summary>
	/// Calling this twice with the same code makes lastActive equal to that code, so code 33 would
	/// then return to itself.
	/// </summary>
	public virtual void SetActive(int i)
	{
		lastActive = activePanel;
		activePanel = i;
	}

	/// <summary>
	/// Fades the alpha to 0 over 0.4 s, then disables the UIPanel. The wait uses scaled time, so at
	/// time scale 0 the panel stays enabled until the scale is restored or the coroutine is
	/// stopped.
	/// </summary>
	public virtual IEnumerator Hide(GameObject co)
	{
		TweenAlpha.Begin(co, 0.4f, 0f);
		yield return new WaitForSeconds(0.4f);
		((UIPanel)co.GetComponent(typeof(UIPanel))).enabled = false;
	}

	/// <summary>
	/// Enables the panel at once, then fades it in. A Hide still pending on the same object would
	/// disable it again when its wait ends, so that Hide must finish or be stopped first, as the -1
	/// branch does.
	/// </summary>
	public virtual void Reveal(GameObject co)
	{
		((UIPanel)co.GetComponent(typeof(UIPanel))).enabled = true;
		TweenAlpha.Begin(co, 0.4f, 1f);
	}

	/// <summary>
	/// Fades in over 0.5 s and moves to local x 0 over 1 s with cubic easing. The move ignores time
	/// scale, so it still runs while paused.
	/// </summary>
	public virtual void Wjazd(GameObject co)
	{
		TweenAlpha.Begin(co, 0.5f, 1f);
		((UIPanel)co.GetComponent(typeof(UIPanel))).enabled = true;
		GameObject item = co;
		Hash val = new Hash();
		val.Add("x", 0);
		val.Add("time", 1);
		val.Add("ignoretimescale", true);
		val.Add("easetype", "easeInOutCubic");
		val.Add("islocal", true);
		iTween.MoveTo(item, val);
	}

	/// <summary>
	/// Slides to local x -500 and fades out over 0.5 s, then disables the UIPanel after the fade.
	/// The 1 s slide may still be running at that point.
	/// </summary>
	public virtual IEnumerator Wyjazd(GameObject co)
	{
		GameObject item = co;
		Hash val = new Hash();
		val.Add("x", -500);
		val.Add("time", 1);
		val.Add("ignoretimescale", true);
		val.Add("easetype", "easeInOutCubic");
		val.Add("islocal", true);
		iTween.MoveTo(item, val);
		TweenAlpha.Begin(co, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		((UIPanel)co.GetComponent(typeof(UIPanel))).enabled = false;
	}

	/// <summary>
	/// Restores time scale 1 first, because the 1.5 s wait below uses scaled time and would never
	/// end at scale 0. It then starts the session-end call, fades the camera fully over 1.5 s and
	/// quits.
	/// </summary>
	public virtual IEnumerator Wyjscie()
	{
		Time.timeScale = 1f;
		StartCoroutine_Auto(DataspinManager.ZakonczenieSesji());
		iTween.CameraFadeAdd();
		Hash val = new Hash();
		val.Add("amount", 1);
		val.Add("time", 1.5f);
		val.Add("ignoretimescale", true);
		iTween.CameraFadeTo(val);
		yield return new WaitForSeconds(1.5f);
		Application.Quit();
	}

	/// <summary>
	/// Fades the object named main_menu_panel and the store panel together, then loads the scene
	/// named gra once the 0.5 s fade is done.
	/// </summary>
	public virtual IEnumerator WyjscieZUpgrades()
	{
		TweenAlpha.Begin(GameObject.Find("main_menu_panel"), 0.5f, 0f);
		StartCoroutine_Auto(store_handler.FadePanel());
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("gra");
	}

	public virtual void Main()
	{
	}
}
