/*
 * Runs the in-game boosts (experience doubler and headstart), the paid quick-shop prompt, a few
 * timed event coroutines and the reset that starts a bonus run. Both boosts first spend an owned
 * item, then fall back to spending 2 of the "c" balance, and otherwise open the quick shop and
 * record the wanted item in wantedToBuy. ShowQuickShopPanel freezes time for a four-second
 * countdown, and BoughtFromQuickShop stops it by name and applies whatever wantedToBuy holds.
 * Bonus sets multiplayerGame to 1, which makes later purchases report the ch_ item ids.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class mainSteering : LGC
{
	public virtual void UseExpDoubler(){
		// expUsed gates the whole method, so the doubler applies at most once while the flag stays
		// set. The shop branch leaves expUsed false, so a later tap can reach the shop again,
		// where quickShopShown blocks a second panel.
		if (!expUsed){
			if(experience_doubler > 0){
				StartCoroutine(DataspinManager.CustomEvent(342));
				expUsed = true;
				experience_doubler--;
				Debug.Log("exp doubler used");
				CryptoPlayerPrefs.SetInt("experience_doubler",experience_doubler);
				expCountLabel.text = "activated!";
				expCountLabel.color = new Color(1, 0.7f, 0);
				CreateSound(impactSound,1,0.5f*soundVolume,0);
			}else{
				// The price is 2 of the "c" balance, read once to test and again to deduct; for
				// example, a balance of 5 becomes 3.
				if(CryptoPlayerPrefs.GetInt("c") >= 2){
					StartCoroutine(DataspinManager.CustomEvent(342));
					Debug.Log("exp doubler bought");
					CryptoPlayerPrefs.SetInt("c",(CryptoPlayerPrefs.GetInt("c")-2));
					StartCoroutine(DataspinManager.PurchaseItem("exp_doubler_1",1));
					expUsed = true;
					expCountLabel.text = "activated!";
					CreateSound(cashSound,1,1*soundVolume,0);
					expCountLabel.color = new Color(1, 0.7f, 0);
				}else{
					// The coroutine is started by name so that BoughtFromQuickShop can end it with
					// StopCoroutine("ShowQuickShopPanel").
					StartCoroutine("ShowQuickShopPanel");
					wantedToBuy = "exp";
					Debug.Log("not enough cash to buy exp doubler");
				}
			}
		}
	}

	public virtual void UseHeadstart(){
		if (!headUsed){
			if(headstart1 > 0){
				headUsed = true;
				// All three headstart paths pass the same 5000 to Headstart.
				StartCoroutine(Headstart(5000));
				StartCoroutine(DataspinManager.CustomEvent(343));
				headstart1--;
				CryptoPlayerPrefs.SetInt("headstart_count",headstart1);
				headstartCountLabel.text = "activated!";
				headstartCountLabel.color = new Color(1, 0.7f, 0);
				CreateSound(impactSound,1,0.5f*soundVolume,0);
			}else{
				if(CryptoPlayerPrefs.GetInt("c") >= 2){
					headUsed = true;
					StartCoroutine(DataspinManager.CustomEvent(343));
					CryptoPlayerPrefs.SetInt("c",(CryptoPlayerPrefs.GetInt("c")-2));
					StartCoroutine(Headstart(5000));
					// multiplayerGame 0 reports the plain item id and any other value reports the
					// ch_ id.
					if(multiplayerGame == 0)
						StartCoroutine(DataspinManager.PurchaseItem("headstart_1",1));
					else
						StartCoroutine(DataspinManager.PurchaseItem("ch_headstart_1",1));
					CreateSound(cashSound,1,1*soundVolume,0);
					headstartCountLabel.color = new Color(1, 0.7f, 0);
					headstartCountLabel.text = "activated!";
				}else{
					// headUsed is set even though nothing was bought yet, so further taps do
					// nothing while the shop is open. BoughtFromQuickShop's final branch then
					// starts the headstart.
					headUsed = true;
					StartCoroutine("ShowQuickShopPanel");
					wantedToBuy = "headstart";
					Debug.Log("not enough cash to buy headstart");
				}
			}
		}
	}

	public virtual IEnumerator ShowQuickShopPanel(){
		// Nothing in this method clears quickShopShown, so a later call does nothing while the
		// flag stays true.
		if (!quickShopShown){
			quickShopShown = true;
			Time.timeScale = 0f;
			NGUITools.SetActive(QuickShopPanel, true);
			((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = true;
			((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).alpha = 1;
			float startTime = 0;
			float fill;
			// Real time is used because timeScale 0 freezes scaled time. After 1 real second, fill
			// is 1 - 1/4 = 0.75 and the timer reads "3.00".
			startTime = Time.realtimeSinceStartup;
			while(startTime+4 > Time.realtimeSinceStartup){
				fill = 1 -(Time.realtimeSinceStartup - startTime) /4;
				quickShopCircle.fillAmount = fill;
				quickShopTimer.text = (fill*4).ToString("f2");
				yield return null;
			}
			// Time is restored before WaitForSeconds because that wait counts scaled time and
			// would never finish at timeScale 0.
			Time.timeScale = 1;
			TweenAlpha.Begin(QuickShopPanel, 0.25f,  0);
			yield return new WaitForSeconds(0.25f);
			((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = false;
			NGUITools.SetActive(QuickShopPanel, false);
		}
	}

	public virtual IEnumerator BoughtFromQuickShop(){
		StopCoroutine("ShowQuickShopPanel");
		// As in ShowQuickShopPanel, this must come before the 0.25-second wait, because the
		// countdown was stopped while time was still frozen.
		Time.timeScale = 1;
		TweenAlpha.Begin(QuickShopPanel, 0.25f,  0);
		yield return new WaitForSeconds(0.25f);
		((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = false;
		NGUITools.SetActive(QuickShopPanel, false);
		// Every value other than "score", "exp" and "harvester", including "headstart", takes the
		// final branch. Each branch deducts 2 from "c".
		if(wantedToBuy == "score"){
			Debug.Log("score doubler bought through quickshop");
			CryptoPlayerPrefs.SetInt("c",(CryptoPlayerPrefs.GetInt("c")-2));
			scoreUsed = true;
			if(multiplayerGame == 0)
				StartCoroutine(DataspinManager.PurchaseItem("vs_doubler_1",1));
			else
				StartCoroutine(DataspinManager.PurchaseItem("ch_vs_doubler_1",1));
			scoreCountLabel.text = "activated!";
			CreateSound(cashSound,1,1*soundVolume,0);
			scoreCountLabel.color = new Color(1, 0.7f, 0);
		}else if(wantedToBuy == "exp"){
			Debug.Log("exp doubler bought through quickshop");
			CryptoPlayerPrefs.SetInt("c",(CryptoPlayerPrefs.GetInt("c")-2));
			StartCoroutine(DataspinManager.PurchaseItem("exp_doubler_1",1));
			expUsed = true;
			expCountLabel.text = "activated!";
			CreateSound(cashSound,1,1*soundVolume,0);
			expCountLabel.color = new Color(1, 0.7f, 0);
		}else if(wantedToBuy == "harvester"){
			Debug.Log("harvester bought through quickshop");
			CryptoPlayerPrefs.SetInt("c",(CryptoPlayerPrefs.GetInt("c")-2));
			StartCoroutine(DataspinManager.PurchaseItem("harvester_1",1));
			harvesterUsed = true;
			harvesterCountLabel.text = "activated!";
			CreateSound(cashSound,1,1*soundVolume,0);
			harvesterCountLabel.color = new Color(1, 0.7f, 0);
		}else{
			Debug.Log("headstart bought through quickshop");
			if(multiplayerGame == 0)
				StartCoroutine(DataspinManager.PurchaseItem("headstart_1",1));
			else
				StartCoroutine(DataspinManager.PurchaseItem("ch_headstart_1",1));
			CryptoPlayerPrefs.SetInt("c",(CryptoPlayerPrefs.GetInt("c")-2));
			StartCoroutine(Headstart(5000));
			CreateSound(cashSound,1,1*soundVolume,0);
		}
	}

	public virtual IEnumerator SkipGrab(){
		if(!nvidia_event){
			StopCoroutine("GrabPowerup");
			TweenAlpha.Begin(grabPowerupPanel, 0.5f,  0);
			// rozbiegowka is cleared both here and on multiplayerRez so that the two copies agree.
			rozbiegowka = false;
			this.multiplayerRez.rozbiegowka = false;
			yield return new WaitForSeconds(0.5f);
			((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
			NGUITools.SetActive(grabPowerupPanel, false);
		}else{
			// With the special-event flag set, the event panel runs about 2.9 seconds in all: 0.9
			// seconds, then 1.7 seconds, then a 0.3-second fade-out before it is hidden.
			StopCoroutine("GrabPowerup");
			TweenAlpha.Begin(grabPowerupPanel, 0.2f,  0);
			NGUITools.SetActive(nvidiaSpecialEventPanel, true);
			NGUITools.SetActive(nvidiaCubeOnPanel, true);
			TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f,  1);
			iTween.FadeTo(nvidiaCubeOnPanel, iTween.Hash("alpha", 1.0f, "time", 1));
			yield return new WaitForSeconds(0.9f);
			((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
			NGUITools.SetActive(grabPowerupPanel, false);
			this.multiplayerRez.rozbiegowka = false;
			rozbiegowka = false;
			yield return new WaitForSeconds(1.7f);
			iTween.FadeTo(nvidiaCubeOnPanel, iTween.Hash("alpha", 0f, "time", 0.3f));
			TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f,  0);
			yield return new WaitForSeconds(0.3f);
			NGUITools.SetActive(nvidiaSpecialEventPanel, false);
		}
	}

	public virtual IEnumerator GetSecondTimer(){
		NGUITools.SetActive(timerPanel, true);
		((UIPanel)timerPanel.GetComponent(typeof(UIPanel))).enabled = true;
		TweenAlpha.Begin(timerPanel,1,1);
		timerFloat = 0;
		// The countdown uses scaled deltaTime, so it pauses while timeScale is 0. The label is
		// written after the increment, so the last frame can read slightly below zero; for
		// example, 60.02 shows "-0.02" before TrueRealTimeDead runs.
		while (timerFloat <= 60){
			timerFloat += Time.deltaTime;
			timerLabel.text = "time left: " + (60-timerFloat).ToString("f2");
			yield return 0;
		}
		TrueRealTimeDead();
		yield break;
	}
	public virtual IEnumerator CastlingEvent(){
		// Broadcasts "Castling" five times, one second apart, so EndEvent starts after about five
		// seconds.
		for (int i = 0; i < 5; i++){
			Broadcast("Castling");
			yield return new WaitForSeconds(1);
		}
		StartCoroutine(EndEvent());
	}

	public virtual void Main()
	{
	}

	#region Bonus
	public virtual IEnumerator Bonus()
{
Vector3 temp;
// Resets the run counters and flags before the run starts; several of them are set again further
// down.
score = 0;
top_speed = 0;
distance = 0;
multiTimer = 0;
near_miss_count = 0;
shieldDialogShown = 0;
clickedShield = 0;
isGameover = false;
startedBuying = 0;
clickedShield = 0;
if (GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("realTimeGameStarted");
slowmosGained = 0;
multiTimer = 0;
bonusesGained = 0;
takePicSprite.alpha = 0;
takePicSprite.enabled = false;
kamcordSprite.alpha = 0;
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
temp = joint.transform.eulerAngles;
temp.z = 0;
joint.transform.eulerAngles = temp;
CancelInvoke("zmien_trudnosc");
CancelInvoke("RezFalling");
CancelInvoke("Rez");
CancelInvoke("Rez");
CancelInvoke("RezGrowing");
// From here on, purchase reports take the ch_ branches in the boost methods.
multiplayerGame = 1;
slowmotion = 1;
rez_freq = 0.3f;
PlayerPrefs.SetInt("total_plays", PlayerPrefs.GetInt("total_plays")+1);
RenderShieldCount();
dieObstacles();
near_miss_count = 0;
fwd_speed = default_velocity + 20;
playing = 1;
paused = 0;
isGameover = false;
vehicle.rigidbody.isKinematic = false;
transform.position = new Vector3(0, 0.363188f, 0);
start_panel.enabled = false;
// Re-enables collisions between layer 10 and layers 9 and 12.
Physics.IgnoreLayerCollision(9, 10, false);
Physics.IgnoreLayerCollision(12, 10, false);
cd = false;
Time.timeScale = 1;
fwd_accel = 0.01f;
tp_points = 0;
// Calibration is taken only once, while it is still 0. It is the absolute tilt angle in degrees
// from the y and z acceleration; for example, acceleration (0, -1, 0) gives atan2(-1, 0) = -90°,
// times -1, which is 90.
if(calibration == 0)
	calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * -1 * Mathf.Rad2Deg);
// Waits one scaled second before the shakes, the run counter and the remaining reset steps.
yield return new WaitForSeconds(1f);
event_now_panel.GetComponent<UIPanel>().alpha = 0;
InvokeRepeating("HighSpeedShakes", 0.1f, 0.1f);
// The daily run count is keyed by "runsMultiToday" joined with data, so each value of data keeps
// its own counter.
PlayerPrefs.SetInt(("runsMultiToday" + data), PlayerPrefs.GetInt("runsMultiToday" + data) + 1);
StartCoroutine(DestroyGUILayer(1));
StopCoroutine("Twister");
StopCoroutine("CamInvert");
StopCoroutine("Inversion");
StopCoroutine("EarthQuake");
// Recalibration runs only when isConsole is false.
if(isConsole == false)		
	StartCoroutine("Recalibration");
NGUITools.SetActive(start_panel_go, false);
slowmotion = 1;
slowmo_panel.GetComponent<UIPanel>().enabled = false;
is_slowmo_inprogress = 0;
takePicSprite.alpha = 0;
takePicSprite.enabled = false;
kamcordSprite.alpha = 0;
kamcordSprite.enabled = false;
}
#endregion
}
