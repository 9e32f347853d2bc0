using System;
using System.Collections;
using UnityEngine;

public partial class mainSteering : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		print(DateTime.UtcNow);
		checkOpenGL();
		Localization.instance.currentLanguage = "Japanese";
		padController = (PadController)GameObject.Find("ControllerObject").GetComponent(typeof(PadController));
		// Salt must be set before any CryptoPlayerPrefs read, including InitCryptoPrefs started
		// below.
		CryptoPlayerPrefs.setSalt(2316115);
		myTransform = transform;
		myRigidbody = rigidbody;
		Application.targetFrameRate = -1;
		multiplayerGame = 0;
		playing = 0;
		raydist = 6;
		if (GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("Init Screen");
		derivative = 0.001f;
		shield_used = false;
		default_velocity = 90;
		min_pos = -290;
		max_pos = +270;
		dlugosc = System.Math.Abs(min_pos) + max_pos;
		ostatnio_wylosowana = 6;
		dzwieki.audio.Stop();
		rez_freq = 0.35f;
		event_interval = 40;
		isGameover = false;
		data = System.DateTime.Now.DayOfYear + "_" + System.DateTime.Now.Year;
		// Layer pairs ignored at start are re-enabled when a run begins in Bonus.
		Physics.IgnoreLayerCollision(12, 10, true);
		isCombo = false;
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(iTween.Hash("amount",1, "time", 3, "ignoretimescale", true));
		Screen.sleepTimeout = (-1);
		a_invert = PlayerPrefs.GetInt("axis_invert");
		multiper = 200;
		zasieg = 500;
		Physics.IgnoreLayerCollision(9, 10, true);
		slowmotion = 1;
		bonus_rez_time = 4;
		// Rez reads rez_freq only here; later changes to rez_freq need a new InvokeRepeating.
		InvokeRepeating("Rez", ((float)0), rez_freq);
		InvokeRepeating("zmien_trudnosc", ((float)3), ((float)3));
		InvokeRepeating("Refresh", ((float)0.4), ((float)0.4));
		InvokeRepeating("Bonus_Rez", ((float)2), bonus_rez_time);
		InvokeRepeating("incrementTime", ((float)10), ((float)10));
		cd = false;
		fwd_speed = default_velocity;
		fwd_accel = ((float)0.1);
		cube_l.particleSystem.Stop();
		cube_l.particleSystem.Clear();
		cube_r.particleSystem.Stop();
		cube_r.particleSystem.Clear();
		particle_1.particleSystem.Stop();
		particle_2.particleSystem.Stop();
		particle_2.particleSystem.Clear();
		particle_1.particleSystem.Clear();
		((Light)swiatlo.GetComponent(typeof(Light))).color = Color.white;
		((AudioSource)audio_camera.GetComponent(typeof(AudioSource))).pitch = ((float)0);
		((AudioSource)audio_camera_2.GetComponent(typeof(AudioSource))).pitch = ((float)0);
		// Short wait so other objects finish their own Start before saved values are read.
		yield return new WaitForSeconds(((float)0.25));
		StartCoroutine(InitCryptoPrefs());
		var agressive_normal = PlayerPrefs.GetInt("agressiveee");
		var agressive_doubler = PlayerPrefs.GetInt("passiveee");
		// With no recorded plays both counts are 0 and this divides 0.0 by 0.0, giving NaN rather
		// than an exception; e.g. 3 aggressive and 1 passive gives 0.75, shown as 75.00% / 25.00%.
		character = ((float)(agressive_normal * 1.0 / ((agressive_normal + agressive_doubler) * 1.0)));
		((UISlider)agressive_bar.GetComponent(typeof(UISlider))).sliderValue = character;
		agressive_label.text = ("agressive " + (character * 100).ToString("f2") + "% / passive " + ((1 - character) * 100).ToString("f2") + "%");
		StartCoroutine(OnCheckbox());
		wibracje = PlayerPrefs.GetInt("vibrations");
		InvokeRepeating("CheckAchievements", ((float)3.5), ((float)3.5));
		// Integer zero plays turns this into a float division, so a first run yields NaN or
		// infinity instead of throwing; the 2500 floor below only catches NaN because the test is
		// written as !(x >= 2500).
		skill = PlayerPrefs.GetInt("total_score") * 1.0f / PlayerPrefs.GetInt("total_plays");
		pointsToEvolve = skill / 4;
		// Negated comparison so that NaN, which fails every comparison, also falls back to 2500.
		if (!(pointsToEvolve >= 2500)) { pointsToEvolve = 2500; }
		// E.g. a floor of 2500 points gives evolveMinus 2.5.
		evolveMinus = pointsToEvolve * 1.0f/1000;
		if (((System.Array)Input.GetJoystickNames()).Length>0 && PlayerPrefs.GetInt("enableJoystickController")==1)
		{
			isConsole = true;
		}
		else
		{
			isConsole = false;
		}
		// Leaves any realtime room still held from an earlier session.
		if(PlayGameServices.isSignedIn()==true)
			realtimeManager.SendMessage("leaveRoom");
	}

	public virtual void UseExpDoubler(){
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
				// Paying costs 2 units of "c"; a stocked doubler is consumed first and costs
				// nothing.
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
					StartCoroutine("ShowQuickShopPanel");
					wantedToBuy = "exp";
					Debug.Log("not enough cash to buy exp doubler");
				}
			}
		}
	}

	public virtual void UseHeadstart(){
		if (!headUsed){
			// Using a stocked headstart does not set headUsed, so repeated taps can spend several
			// in one run.
			if(headstart1 > 0){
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
					if(multiplayerGame == 0)
						StartCoroutine(DataspinManager.PurchaseItem("headstart_1",1));
					else
						StartCoroutine(DataspinManager.PurchaseItem("ch_headstart_1",1));
					CreateSound(cashSound,1,1*soundVolume,0);
					headstartCountLabel.color = new Color(1, 0.7f, 0);
					headstartCountLabel.text = "activated!";
				}else{
					headUsed = true;
					// headUsed is set even when nothing is bought, so a second tap this run does
					// nothing.
					StartCoroutine("ShowQuickShopPanel");
					wantedToBuy = "headstart";
					Debug.Log("not enough cash to buy headstart");
				}
			}
		}
	}

	public virtual IEnumerator ShowQuickShopPanel(){
		if (!quickShopShown){
			quickShopShown = true;
			Time.timeScale = ((float)0);
			NGUITools.SetActive(QuickShopPanel, true);
			((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = true;
			((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).alpha = 1;
			float startTime = 0;
			float fill;
			startTime = Time.realtimeSinceStartup;
			// Uses real time because timeScale is 0 here, so Time.time and WaitForSeconds would
			// not advance; the panel stays up for 4 real seconds.
			while(startTime+4 > Time.realtimeSinceStartup){
				// Fill runs from 1 down to 0 over 4 seconds, e.g. 1 second in gives 0.75 and a
				// label of "3.00".
				fill = 1 -(Time.realtimeSinceStartup - startTime) /4;
				quickShopCircle.fillAmount = fill;
				quickShopTimer.text = (fill*4).ToString("f2");
				yield return null;
			}
			// Time is restored before the fade so the 0.25 s WaitForSeconds below can elapse.
			Time.timeScale = 1;
			TweenAlpha.Begin(QuickShopPanel, 0.25f,  0);
			yield return new WaitForSeconds(0.25f);
			((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = false;
			NGUITools.SetActive(QuickShopPanel, false);
		}
	}

	public virtual IEnumerator BoughtFromQuickShop(){
		// Stopped by name, which only works because ShowQuickShopPanel is always started with the
		// string overload.
		StopCoroutine("ShowQuickShopPanel");
		// The stopped panel coroutine never reaches its own reset, so time must be restarted here.
		Time.timeScale = 1;
		TweenAlpha.Begin(QuickShopPanel, 0.25f,  0);
		yield return new WaitForSeconds(0.25f);
		((UIPanel)QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = false;
		NGUITools.SetActive(QuickShopPanel, false);
		// wantedToBuy picks what was paid for; any value other than score, exp or harvester falls
		// through to headstart.
		if(wantedToBuy == "score"){
			Debug.Log("score doubler bought through quickshop");
			// Currency is taken without checking the balance here; the caller only opened the shop
			// when the balance was below 2.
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
		// Both branches clear rozbiegowka on this object and on multiplayerRez so the two stay in
		// step.
		if(!nvidia_event){
			StopCoroutine("GrabPowerup");
			TweenAlpha.Begin(grabPowerupPanel, 0.5f,  0);
			rozbiegowka = false;
			this.multiplayerRez.rozbiegowka = false;
			yield return new WaitForSeconds(0.5f);
			((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
			NGUITools.SetActive(grabPowerupPanel, false);
		}else{
			StopCoroutine("GrabPowerup");
			TweenAlpha.Begin(grabPowerupPanel, 0.2f,  0);
			NGUITools.SetActive(nvidiaSpecialEventPanel, true);
			NGUITools.SetActive(nvidiaCubeOnPanel, true);
			TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f,  1);
			iTween.FadeTo(nvidiaCubeOnPanel, iTween.Hash("alpha", 1.0f, "time", 1));
			// The run-up is ended 0.9 s into the event panel so it shows before play resumes.
			yield return new WaitForSeconds(0.9f);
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
		// Counts scaled game time, so slow motion or a paused timeScale lengthens the 60 s round.
		while (timerFloat <= 60){
			timerFloat += Time.deltaTime;
			timerLabel.text = "time left: " + (60-timerFloat).ToString("f2");
			yield return 0;
		}
		// Ends the multiplayer round once the 60 seconds are used up.
		TrueRealTimeDead();
		yield break;
	}
	public virtual IEnumerator InitCryptoPrefs(){
		immune_level = CryptoPlayerPrefs.GetInt("immune_level");
		
		slowmo_level = CryptoPlayerPrefs.GetInt("slowmo_level");
		
		points_level = CryptoPlayerPrefs.GetInt("points_level");
		
		accel_level = CryptoPlayerPrefs.GetInt("accel_level");
		
		event_level = CryptoPlayerPrefs.GetInt("event_f_level");
		
		event_b_level = CryptoPlayerPrefs.GetInt("event_b_level");
		
		freq_level = CryptoPlayerPrefs.GetInt("freq_level");
		
		nearMiss_level = CryptoPlayerPrefs.GetInt("nearMiss_level");
		
		comboWait_level = CryptoPlayerPrefs.GetInt("comboTime_level");
		
		
		shield_module = CryptoPlayerPrefs.GetInt("shield_module");
		experience_module = CryptoPlayerPrefs.GetInt("experience_module");
		score_module = CryptoPlayerPrefs.GetInt("score_module");
		harvest_module = CryptoPlayerPrefs.GetInt("harvest_module");
		experience_doubler = CryptoPlayerPrefs.GetInt("experience_doubler");
		score_doubler = CryptoPlayerPrefs.GetInt("score_doubler");
		harvesterCount = CryptoPlayerPrefs.GetInt("harvester");
		shieldCount = CryptoPlayerPrefs.GetInt("shield_count");
		headstart1 = CryptoPlayerPrefs.GetInt("headstart_count");
		
		// Values derived from upgrade levels are applied only after this delay, so Start-time
		// defaults stand for the first 1.2 s.
		yield return new WaitForSeconds(1.2f);
		
		isRave = CryptoPlayerPrefs.GetInt("rave_module");
		
		
		
		
		// E.g. nearMiss_level 10 widens the ray to 6.0; the 6 set in Start holds until then.
		raydist = 5.5f + nearMiss_level * 0.05f;
		// Integer division: level 5 gives 40 - 2 = 38.
		event_interval = 40 - event_level/2;
		// E.g. comboWait_level 3 gives 2.0 s.
		comboWaitTime = 1.85f + comboWait_level * 0.05f;
		CalculateUpgrades();
		
		// E.g. freq_level 10 gives 3.0 s; the Bonus_Rez repeat already scheduled in Start keeps
		// its 4 s period, as InvokeRepeating reads the rate only once.
		bonus_rez_time = 4.0f - freq_level*0.1f;
		ManagerOfAds.SendMessage("GetChartboostAds");
		ManagerOfAds.SendMessage("GetAdMobAds");
		this.shield_count.text = "x" + this.shieldCount + " " + "shields left";
		RenderShieldCount();
		yield break;
	}

	public virtual IEnumerator CastlingEvent(){
		// Broadcasts Castling once a second for 5 seconds before ending the event.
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
// eulerAngles returns a copy, so the z reset must be written back as a whole vector.
temp = joint.transform.eulerAngles;
temp.z = 0;
joint.transform.eulerAngles = temp;
CancelInvoke("zmien_trudnosc");
CancelInvoke("RezFalling");
CancelInvoke("Rez");
CancelInvoke("Rez");
CancelInvoke("RezGrowing");
// Marks the run as multiplayer, which selects the ch_ purchase item ids.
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
Physics.IgnoreLayerCollision(9, 10, false);
Physics.IgnoreLayerCollision(12, 10, false);
cd = false;
Time.timeScale = 1;
fwd_accel = 0.01f;
tp_points = 0;
// Calibration from device tilt is taken only once, on the first run with a zero value.
if(calibration == 0)
	calibration = Mathf.Abs(Mathf.Atan2(Input.acceleration.y, Input.acceleration.z) * -1 * Mathf.Rad2Deg);
yield return new WaitForSeconds(((float)1));
event_now_panel.GetComponent<UIPanel>().alpha = 0;
InvokeRepeating("HighSpeedShakes", ((float)0.1), ((float)0.1));
// Counter key carries the day and year from Start, so it starts from zero each new day.
PlayerPrefs.SetInt(("runsMultiToday" + data), PlayerPrefs.GetInt("runsMultiToday" + data) + 1);
StartCoroutine(DestroyGUILayer(1));
StopCoroutine("Twister");
StopCoroutine("CamInvert");
StopCoroutine("Inversion");
StopCoroutine("EarthQuake");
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
