/*
 * Runs the end-of-run and in-run event flow for the main controller: restarting with an ad
 * decision, clearing obstacles and pickups, messaging obstacles, the shield second chance, and the
 * timed events. InvokeEvents picks an event number and EventAnnounce counts down and starts that
 * event's method. Each event sets event_indicator, and EndEvent reads it to restore spawning,
 * wait, and award points. Normal spawning is an InvokeRepeating of "Rez" at rez_freq, which
 * zmien_trudnosc shortens and which events and SecondChance cancel and reschedule. The remaining
 * coroutines fade audio pitch or volume, fog, colours and labels step by step.
 */
using UnityEngine;
using System.Collections;

public partial class mainSteering : LGC
{
/// <summary>
/// Resets shield and invulnerability state, hides the game-over panels, stops scheduled events,
/// then uses play_count to choose between a house ad, a network ad and a direct restart.
/// </summary>
public virtual void Restart()
{
	shield_used = false;
	is_invul_inprogress = 0;
	gameoverpanel_gameObject.SendMessage("ForceDisable", true);
	CancelInvoke("InvokeEvents");
	// Stops every coroutine on this behaviour, so only the coroutines started after this line
	// (Hide, StartRestart) run on into the new game.
	StopAllCoroutines();
	CancelInvoke("InvokeEvents");
	TweenAlpha.Begin(gameoverpanel_gameObject, 0.5f, 0);
	TweenAlpha.Begin(leaderboards_panel, 1, 1);
	StartCoroutine(briefingWyjazd.Hide());
	play_count++;
	(event_now_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
	(event_now_panel.GetComponent(typeof(UIPanel)) as UIPanel).alpha = 0;
	if(GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("Game Restarted");
	
	// The third play is checked first, so it gets house ad 100 even though 3 is odd. Other even
	// counts consider ads, and odd counts restart at once.
	if(play_count == 3)
	{
		// With four house ads, (100 - 1) % 4 = 3 selects the fourth one. No StartRestart is
		// started here.
		HouseAd(100);
	}
	else
	if(play_count % 2 == 0)
	{
		Debug.Log("Fake Ads Manager: time for some ads!");
		// A stored "qwerty" value of zero allows ads. Any other value goes straight to
		// StartRestart.
		if(PlayerPrefs.GetInt("qwerty") == 0)
		{
			Debug.Log("Ad incoming!");
			// While the event flag is set, turns alternate: house ad 1 on one turn, then a network
			// ad with an immediate restart on the next. The last-shown flag records which came
			// last.
			if(nvidia_event)
			if(!lastShownWasNvidia)
			{				
				Debug.Log("fake Ads Manager: housead!");
				HouseAd(1); //always end with nvidia event first..
				lastShownWasNvidia = true;
			}
			else
			{
				lastShownWasNvidia = false;
				ManagerOfAds.SendMessage("ShowAd");
				StartCoroutine(StartRestart());
			}
			
			else 
			if(Random.Range(0,100) > 80)//%20 szans na narzut
			if(Random.Range(0,100) % 4 == 0)
			HouseAd(1);
			else
			if(Random.Range(0,100) % 4 == 1)
			HouseAd(2); else if(Random.Range(0,100) % 4 == 2) HouseAd(4);
			else
			HouseAd(3);
			else
			if(DataspinManager.isAdAvailable()) DataspinManager.ShowAd();
			else
			{
				// Reached when the event flag is off and the 0 to 99 roll is 80 or less (values 81
				// to 99 pick a house ad instead), and DataspinManager reports no ad. Each house-ad
				// test in that chain draws a fresh random number.
				Debug.Log("fake Ads Manager: ad from network");				
				ManagerOfAds.SendMessage("ShowAd");
				StartCoroutine(StartRestart());
			}
		}
		else
		{
			Debug.Log("Premium player detected...");
			StartCoroutine(StartRestart());
		}
	}
	else
	{
		Debug.Log("fake Ads Manager: thats not time for ad");
		StartCoroutine(StartRestart());
		// On turns without an ad, the ad manager is sent both fetch messages.
		ManagerOfAds.SendMessage("GetChartboostAds");
		ManagerOfAds.SendMessage("GetAdMobAds");
	}
}

/// <summary>
/// Resets the run and starts a new one; the body is StartRestartIterator.
/// </summary>
public virtual IEnumerator StartRestart()
{
	return new StartRestartIterator(this).GetEnumerator();
}

/// <summary>
/// Shows house ad number which of escapeHW.houseAds (counted round) over the game-over screen;
/// Back closes it and restarts the run (escapeHW code 145).
/// </summary>
public virtual void HouseAd(int which)
{
	// The number is counted from one: which 1 gives index 0, and which 5 with four ads wraps to
	// index 0.
	GameObject ad = escapeHW.houseAds[(which - 1) % escapeHW.houseAds.Length];
	escapeHW.SetActive(145);
	NGUITools.SetActive(ad, true);
	(ad.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
	TweenAlpha.Begin(ad, 0.5f, 1);
}

public virtual void OnActivate()
{
// The axis inversion setting is reread from PlayerPrefs on every activation.
a_invert = PlayerPrefs.GetInt("axis_invert");
}

public virtual void dieObstacles()
{
	Debug.Log("POCHILTWEM");
	GameObject[] cube;
		cube = GameObject.FindGameObjectsWithTag ("Obstacle");
		// Pooled obstacles are returned through pool.ResetAll instead of being destroyed. Objects
		// tagged m_obstacle are destroyed below.
		pool.ResetAll();
		cube = GameObject.FindGameObjectsWithTag ("m_obstacle");

		GameObject[] things;



		foreach (GameObject i in cube)
			Destroy (i);


		// Pickups with these four tags are destroyed so none is left on screen after clearing.
		things = GameObject.FindGameObjectsWithTag ("immune");
		foreach(GameObject gut in things)
		Destroy (gut);
		things = GameObject.FindGameObjectsWithTag ("points");
		foreach(GameObject gut in things)
		Destroy (gut);
		things = GameObject.FindGameObjectsWithTag ("slowmo");
		foreach(GameObject gut in things)
		Destroy (gut);
		things = GameObject.FindGameObjectsWithTag ("event_cube");
		foreach(GameObject gut in things)
		Destroy (gut);
}

/// <summary>
/// Sends msg with SendMessage to every object tagged Obstacle, m_obstacle or realtimeObstacle. With
/// Unity's default options, a target lacking that method logs an error.
/// </summary>
public virtual void Broadcast(string msg)
{
GameObject[] cube;
		cube = GameObject.FindGameObjectsWithTag ("Obstacle");

		foreach (GameObject ui in cube)
			ui.SendMessage(msg);

		cube = GameObject.FindGameObjectsWithTag("m_obstacle");
		foreach(GameObject up in cube)
		up.SendMessage(msg);

		cube = GameObject.FindGameObjectsWithTag("realtimeObstacle");
		foreach(GameObject ur in cube)
		ur.SendMessage(msg);
}

public virtual void FallingBroadcast(string msg)
{
// Walks every GameObject in the scene on each call. "falling_obstacle(Clone)" is the name Unity
// gives Instantiate copies of the falling_obstacle prefab, such as those made by RezFalling.
foreach(GameObject objs in FindObjectsOfType(typeof(GameObject)))
	if(objs.name == "falling_obstacle(Clone)")
	objs.SendMessage(msg);
}



/// <summary>
/// Ends a combo: stops the near-miss coroutine, starts a two-second cooldown, zeroes the combo, and
/// shows a red "Combo lost".
/// </summary>
public virtual IEnumerator schowaj_sie()
{
	StopCoroutine("near_miss");	
	StartCoroutine (cooldown(2.0f));
	isCombo = false;
	combo_value = 0;
	(miss_label.GetComponent(typeof(UILabel)) as UILabel).color = Color.red;
	Wibruj();
	(miss_label.GetComponent(typeof(UILabel)) as UILabel).text = "Combo lost";
	yield return new WaitForSeconds(2.0f);
	
	// The panel is hidden only if no new combo started during the two-second wait.
	if(!isCombo)
	(near_miss_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
}

/// <summary>
/// Run every 3 seconds by EndEvent's schedule. While playing, each call reschedules Rez 0.007 s
/// faster until rez_freq falls to 0.09 or below. From 0.25 this takes 23 calls and ends near 0.089.
/// </summary>
public virtual void zmien_trudnosc()
{
	//100 | 0.007
	if(playing == 1)
	if(rez_freq > 0.09f)
	{
		// The old schedule is cancelled first so only one repeating Rez runs. Without it, spawning
		// would double.
		CancelInvoke("Rez");
		rez_freq -= 0.007f;
		InvokeRepeating("Rez",rez_freq,rez_freq);
	}
}

/// <summary>
/// what 0 fades in audio_camera and any other value fades in audio_camera_2. Volume rises in 0.1
/// steps every 0.05 s up to about musicVolume.
/// </summary>
public virtual IEnumerator musicCome(int what)
{
	GameObject thing;
	if(what == 0)
	thing = audio_camera;
	else
	thing = audio_camera_2;
	
	float i = 0;
	while(i < 1.0f)
	{
	i += 0.1f;
	(thing.GetComponent(typeof(AudioSource)) as AudioSource).volume = i*musicVolume;
	yield return new WaitForSeconds(0.05f);
	}
}

public virtual IEnumerator music_fade()
{


	// Only the first source's pitch ends the loop. From pitch 1 it takes about 100 frames, and
	// then both sources are paused.
	while((audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch > 0)
	{
	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch = (audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch - 0.01f;
	(audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).pitch = (audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).pitch - 0.01f;
	yield return null;
	}

	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).Pause();
	(audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).Pause();

}

public virtual IEnumerator music_start()
{
	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).Play();
	(audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).Play();
	CancelInvoke("music_fade");
	 
	// Raises both pitches from 0.1 to about 1 in 0.1 steps, 0.1 s apart.
	float i = 0;
	while(i < 1.0f)
	{
	i += 0.1f;
	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch = i;
	(audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).pitch = i;
	yield return new WaitForSeconds(0.1f);
	}
}


public virtual IEnumerator literkowanie(string ciag, float czas, GameObject co)
{
	
	int strLen = ciag.Length;
	// Spreads czas over the characters: "GO!" in 0.6 s shows one more letter every 0.2 s. An empty
	// string divides by zero here, but the loop never runs.
	float delta = czas / strLen;
	int i = 0;
	string wyraz = "";
	while(i < strLen)
	{
	wyraz = wyraz + ciag[i];
	(co.GetComponent(typeof(UILabel)) as UILabel).text = wyraz;
	yield return new WaitForSeconds(delta);
	i++;
	}
}

public virtual void HideComponents()
{
// Disabling the three UIPanels below hides them at once, without waiting for these 0.1 s fades.
// bonus_points_label is only faded.
TweenAlpha.Begin(bonus_points_label,0.1f,0);
TweenAlpha.Begin(immune_panel,0.1f,0);
TweenAlpha.Begin(slowmo_panel,0.1f,0);
TweenAlpha.Begin(near_miss_panel,0.1f,0);

(immune_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
(slowmo_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
(near_miss_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
}


public virtual void OnSubmit()
{
	// The typed name is stored under "yourname" before highscores.OnSubmit runs.
	PlayerPrefs.SetString("yourname",UIInput_label.text);
	highscores.OnSubmit();
}
public virtual IEnumerator OnCheckbox()
{
 // The sound and music prefs are read one frame after the call.
 yield return null;
 
 if(PlayerPrefs.GetInt("sounds") == 0)
 {
	soundVolume = 0;
	NGUITools.soundVolume = 0;
 }
 else
 {
 	soundVolume = 1;
	// Sound on sets the local soundVolume to 1 but NGUI's volume to 0.4.
	NGUITools.soundVolume = 0.4f;
 }
 
 if(PlayerPrefs.GetInt("music") == 0)
 {
 	musicVolume = 0;
 	audio_camera.audio.volume = 0;
	audio_camera_2.audio.volume =0;
 	// With music off, both sources still play, but at zero volume.
 	audio_camera.audio.Play();
	audio_camera_2.audio.Play();
 }
 else
 {
 	musicVolume = 0.8f;
 	// With music on, full volume goes only to the source chosen by crooked: 0 gives the first
 	// camera, any other value the second.
 	if(crooked == 0)
	audio_camera.audio.volume = 1.0f;
	else
	audio_camera_2.audio.volume = 1.0f;
	
 	audio_camera.audio.Play();
	audio_camera_2.audio.Play();
 }
}

public virtual void BoughtSecondChance()
{
	// Owned shields are spent first, then 3 credits from "c". Only when neither is available does
	// the quick shop open. Counts are stored through CryptoPlayerPrefs.
	if(shieldCount > 0)
	{
		if(GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("used shield");
		shieldCount--;
		CryptoPlayerPrefs.SetInt("shield_count",shieldCount);
		StartCoroutine(global::DataspinManager.CustomEvent(344));
		StartCoroutine(SecondChance());
	}
	else if ((cr = CryptoPlayerPrefs.GetInt("c")) >= 3)//cr is read from the stored credits at each offer
	{
		if(GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("used shield for cr");
		// The 3 credits are deducted from the stored "c" value.
		CryptoPlayerPrefs.SetInt("c",CryptoPlayerPrefs.GetInt("c") - 3);
		StartCoroutine(global::DataspinManager.CustomEvent(344));
		StartCoroutine(SecondChance());
		StartCoroutine(global::DataspinManager.PurchaseItem("shield",1));
	}
	else
	{
		if(GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("shield-not enough");
		(notSoDeadPanel.GetComponent(typeof(UIPanel)) as UIPanel).alpha = 0;
		// Both flags are set to 1 while the quick shop is shown. The not-so-dead panel is hidden
		// by alpha only.
		startedBuying = 1;
		shieldDialogShown = 1;
		(quickShopPanel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
		(quickShopPanel.GetComponent(typeof(UIPanel)) as UIPanel).alpha = 1;
	}
	
}

public virtual IEnumerator GoToShop()
{
	// Time scale is reset before any WaitForSeconds, since that wait uses scaled time and would
	// not finish at scale 0.
	Time.timeScale = 1;
	// Adds the run's czas, truncated, to the stored total. For example, 120 plus 45.7 is saved as
	// 165, and czas then restarts at zero.
	PlayerPrefs.SetInt("time_played",(int)(PlayerPrefs.GetInt("time_played") + czas));
	czas = 0f;
	NGUITools.SetActive(shop,true);
	yield return new WaitForSeconds(0.05f);
	labels.Render();
	iTween.CameraFadeAdd();
	Hashtable hashtable = new Hashtable();
	
	hashtable.Add("amount",1);
	hashtable.Add("time",1);
	hashtable.Add("ignoretimescale",true);
	
	// Fades the camera to full cover over one second, ignoring time scale. The shop panel appears
	// 1.5 s later.
	iTween.CameraFadeTo(hashtable);
	yield return new WaitForSeconds(1.5f);
	(shopMainPanel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
	TweenAlpha.Begin(shopMainPanel,1,1);
	store_handler.GottaShoppin();
}

public virtual IEnumerator SecondChance()
{
	// Turns off collisions between layers 9 and 10 for the revival. It then rewinds for 2 s at
	// half speed with music played backwards, stops spawning, restores pitch, resumes spawning
	// after one more second, and restores collisions a second after that.
	clickedShield = 1;
	shieldDialogShown = 0;
	shield_used = true;
	Physics.IgnoreLayerCollision(9,10,true);
	Time.timeScale = 1.0f;
	TweenAlpha.Begin(notSoDeadPanel,0.2f,0);
	isGameover = false;
	
	CreateSound(rewindSound,1,1*soundVolume,2.5f);
	
	shieldDialogShown = 0;
	clickedShield = 1;
	shield_used = true;
	Physics.IgnoreLayerCollision(9,10,true);
	
	
    audio_camera.audio.pitch = -1;
	FallingBroadcast("RewindCollapse");
	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch = -1;
	audio_camera_2.audio.pitch = -1;
	(audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).pitch = -1;
    
    
    
	(second_chance_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
	TweenAlpha.Begin(second_chance_panel, 1,1);
	TweenPosition.Begin(rewind_stripes,5,new Vector3(500,-6,0));
	global::RewindManager.RewindSpeed = 0.5f;
	global::RewindManager.StartRewind();
	
	// multiplayerGame 0 uses the local Rez schedule, and any other value uses multiplayerRez.
	if(multiplayerGame == 0)
	CancelInvoke("Rez");
	else
	multiplayerRez.StopRezzing();
	
	yield return new WaitForSeconds(2);
	
	global::RewindManager.StopRewind();
	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch = 1;
    (audio_camera_2.GetComponent(typeof(AudioSource)) as AudioSource).pitch = 1;
	Time.timeScale = 1.0f;
	
	TweenAlpha.Begin(second_chance_panel,1,0);
	audio_camera.audio.pitch = 1;
	audio_camera_2.audio.pitch = 1;
	FallingBroadcast("UnRewindCollapse");
		
	yield return new WaitForSeconds(1);
	if(multiplayerGame == 0)
	InvokeRepeating("Rez", rez_freq, rez_freq);
	else
	multiplayerRez.StartRezzing();
	
	yield return new WaitForSeconds(1);
	
	// Collisions stay off while invulnerability is in progress, so an active invulnerability is
	// not cut short.
	if(is_invul_inprogress == 0)
	Physics.IgnoreLayerCollision(9,10,false);
	else
	Physics.IgnoreLayerCollision(9,10,true);
	
	(second_chance_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
}

public virtual void CalculateUpgrades()
{
	// Runs on this behaviour, so Restart's StopAllCoroutines would also stop it.
	StartCoroutine(calculateUpgrades.GetAndSet());
}


/* Functions dealing with events and such */

public virtual void BigCubesEvent()
{

	// Indicator 1 makes EndEvent restart normal spawning, the difficulty steps and bonus spawns,
	// all cancelled here. The big cubes appear 600 units ahead on z.
	event_indicator = 1;
	CancelInvoke("Rez");
	CancelInvoke("zmien_trudnosc");
	CancelInvoke("Bonus_Rez");	

	Instantiate(big_cubes,transform.position + new Vector3(0,0,600),Quaternion.identity);
	
	if(multiplayerGame == 1)
	multiplayerRez.StopRezzing();
}

public virtual IEnumerator Clean()
{
	Hashtable hashtable = new Hashtable();
	
	hashtable.Add("amount",1);
	hashtable.Add("time",1);
	
	iTween.CameraFadeTo(hashtable);
	yield return new WaitForSeconds(1);
	
	dieObstacles();	
	
	hashtable = new Hashtable();
	
	hashtable.Add("amount",0);
	hashtable.Add("time",1);
	
	iTween.CameraFadeTo(hashtable);
}

public virtual void RezFalling()
{
Debug.Log("Rezzing");
// x is a random integer from -400 to 399. The pair appears 300 and 305 units ahead of
// obecna_pozycja, the second turned 180 degrees.
Instantiate(falling_obstacle, obecna_pozycja + new Vector3(Random.Range(-400,400),-1,300),Quaternion.identity);
Instantiate(falling_obstacle, obecna_pozycja + new Vector3(Random.Range(-400,400),-1,305),Quaternion.Euler(0,180,0));
}


public virtual IEnumerator FallingEvent()
{
	Debug.Log("total collpase starts!");
	event_indicator = 2;
	// Spawns a pair every 0.5 s for 10 s, about 20 pairs. EndEvent's indicator-2 branch cancels
	// this schedule. Normal Rez keeps running.
	InvokeRepeating("RezFalling",0.5f,0.5f);
	yield return new WaitForSeconds(10);
	StartCoroutine(EndEvent());
	Debug.Log("total collpase ends!");

}

public virtual void InvokeEvents()
{
	Debug.Log("Event incoming!");
	if(!isGameover)
	if(playing == 1)
	if(!isEventInProgress)//potentialy framedrop... countering bug 9/08/15
	{
		// Set here and cleared only by EndEvent, so at most one event runs at a time.
		isEventInProgress = true;
		int lot;
		lot = Random.Range(0,7);
		
		// Rerolls until the pick differs from the last event. Below level 10, a roll of 2 or 6
		// gets one extra reroll, which makes them rarer but still possible.
		while(lot == ostatnio_wylosowana)
		{
		 lot = Random.Range(0,7);
		
		 if(currentLevel >= 10)
		 continue;
		
		 if(lot == 2 || lot == 6)
		 lot = Random.Range(0,7);
		}
		
		// The player's first two events are fixed: with no events survived it is 3 (earthquake),
		// with one it is 1 (total collapse). These picks can match the previous event.
		if(PlayerPrefs.GetInt("total_e_srv") == 0)
		lot = 3;
		else 
		if(PlayerPrefs.GetInt("total_e_srv") == 1)
		lot = 1;
		
		ostatnio_wylosowana = lot;
		StartCoroutine(EventAnnounce(lot));
	}
}

public virtual IEnumerator EndEvent()
{
events_survived++;
// Counts the survived event per data value and in the lifetime total that InvokeEvents reads.
PlayerPrefs.SetInt("eventsSurvived"+data,PlayerPrefs.GetInt("eventsSurvived"+data) + 1);
PlayerPrefs.SetInt("total_e_srv",PlayerPrefs.GetInt("total_e_srv") + 1);

	if(event_indicator == 1)
	{
		if(multiplayerGame == 1)
		multiplayerRez.StartRezzing();
		else
		{
		// Rez restarts at once, difficulty steps every 3 s, and bonus spawns after 2 s and then
		// every bonus_rez_time.
		InvokeRepeating("Rez",0,rez_freq);
		InvokeRepeating("zmien_trudnosc",3,3);
		InvokeRepeating("Bonus_Rez",2,bonus_rez_time);
		}

	}
	else if(event_indicator == 2)
	{
		CancelInvoke("RezFalling");
		yield return new WaitForSeconds(4);
	}
	else if(event_indicator == 3)
	{
		yield return new WaitForSeconds(2);
	}
	else if(event_indicator == 5)
	{
		CancelInvoke("RezGrowing");
		yield return new WaitForSeconds(3);
	}
	// The reward grows 10% per event_b_level: level 3 gives 5000 × 1.3 = 6500 points, shown as
	// "+6500 points".
	score = (int)(score + 5000 * (1 + event_b_level * 1.0f/10.0f));
	event_points_label.text = "+" + ((5000 * (1+event_b_level * 0.1f)).ToString()) + " points";
	StartCoroutine(PingPongTween.AlphaTween(event_survived_panel,0.5f,1,1f,0));
	isEventInProgress = false;
	
	TweenAlpha.Begin(event_now_panel, 1, 0);
		
	yield return new WaitForSeconds(1);
	(event_now_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
	

}



public virtual IEnumerator FogEvent()
{
	event_indicator = 3;
	

	// Fades background and fog colour from 0.933 to black and pulls the fog end from 300 to 150,
	// then ends after 10 s through EndEvent's indicator-3 branch.
	StartCoroutine(TweenujKolor(0.933f,0));
	StartCoroutine(TweenujFog(300,150));
	yield return new WaitForSeconds(10);
	StartCoroutine(EndEvent());
}


public virtual IEnumerator TweenujKolor(float from, float to)
{
	Color kolor;
	float i;
	i = from;
	if(from < to)
	while( i < to)
	{
	// The colour steps 0.01 per wait, so 0.933 to 0 takes about 93 steps. Each wait lasts at least
	// one frame, so real duration depends on frame rate.
	kolor = new Color(i,i,i,0);
	game_camera.backgroundColor = kolor;
	RenderSettings.fogColor = kolor;
	i+=0.01f;
	yield return new WaitForSeconds(0.01f);
	}
	else
	while(i > to)
	{
	kolor = new Color(i,i,i,0);
	game_camera.backgroundColor = kolor;
	RenderSettings.fogColor = kolor;
	i-=0.01f;
	yield return new WaitForSeconds(0.01f);
	}

}

public virtual IEnumerator TweenujFog(int from, int to)
{
int i;
i = from;

if(from > to)
while(i > to)
{
// Moves one unit per step. From 300 to 150 the last distance set is 151, because the loop stops
// when i equals to.
RenderSettings.fogEndDistance = i;
i--;
yield return new WaitForSeconds(0.01f);
}
else
while(i < to)
{
RenderSettings.fogEndDistance = i;
i++;
yield return new WaitForSeconds(0.01f);
}

}


public virtual IEnumerator ZnikajStatsPanel()
{
TweenAlpha.Begin(stats_panel,0.5f,0);
// active_panel is cleared at once, and the panel is disabled only after its 0.5 s fade.
active_panel = 0;
yield return new WaitForSeconds(0.5f);
(stats_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
}

public virtual IEnumerator liczonko(int liczba, float czas, UILabel target)
{
int i = 0;
while(i <= liczba)
{
target.text = "+" + i.ToString() + " points";
// Counts in steps of 100 with czas/liczba*100 between steps, so the whole count takes about czas.
// For example, liczba 5000 and czas 2 give 0.04 s steps. A value of 650 stops at +600.
yield return new WaitForSeconds(czas/liczba*100);
i+=100;
}
}

public virtual void PokazStart()
{
	// Only a disabled panel is re-enabled and faded in, so repeat calls don't restart the fade.
	if(start_panel.enabled == false)
	{
		start_panel.enabled = true;
		TweenAlpha.Begin(GameObject.Find("Start_Panel"),0.5f,1);
	}
}

public virtual void PokazStats()
{
	if((stats_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled == false)
	{
		(stats_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
		TweenAlpha.Begin(stats_panel,0.5f,1);
	}
}

public virtual IEnumerator fillowanie(UILabel co, UISprite kto, float czas){
	float ptime = czas;
	// Takes 100 steps of czas/100 seconds. Fill falls from 1 to 0.01 and the label shows the
	// remaining time, so 5 s gives 0.05 s steps.
	float minus = czas / 100;
	int i = 0;
	
	while(i < 100)
	{
	kto.fillAmount = czas / ptime;
	co.text = czas.ToString("f2");
	czas -= minus;
	yield return new WaitForSeconds(minus);
	i++;
	}
}

public virtual IEnumerator Headstart(int dist)
{
	headstartInProgress = true;
	
	fwd_speed = 500;
	// dist/2500 is integer division: 5000 gives rez_freq 0.25/2 = 0.125.
	rez_freq = 0.25f/(dist/2500);
	Physics.IgnoreLayerCollision(12,10,true);
	Physics.IgnoreLayerCollision(9,10,true);
	TweenFOV.Begin(game_camera_gameObject,1.5f,160);
	GameObject panel;
	panel = GameObject.Find("headstart_panel");
	(panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
	TweenAlpha.Begin(panel,1,1);
	// Polled every 0.1 s until distance reaches dist, with collisions between layers 12-10 and
	// 9-10 off.
	while(distance < dist)
	yield return new WaitForSeconds(0.1f);
		
	TweenFOV.Begin(game_camera_gameObject,1.5f,110);
	// Exit speed also uses integer division: dist 5000 adds 50 to default_velocity.
	fwd_speed = default_velocity + (dist/100);

	yield return new WaitForSeconds(2);
	
	Physics.IgnoreLayerCollision(12,10,false);
	Physics.IgnoreLayerCollision(9,10,false);
	TweenAlpha.Begin(panel,1,0);
	yield return new WaitForSeconds(1);
	
	(panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
	headstartInProgress = false;
	
}


public virtual IEnumerator PingPong(GameObject obiekt)
{
//powinien być, sprawia, że obiekt zakwita i gaśnie! :D
TweenAlpha.Begin(obiekt,0.5f,1);
// The fade-out starts one second after the fade-in began.
yield return new WaitForSeconds(1);
TweenAlpha.Begin(obiekt,0.5f,0);
}

/* Events */

public virtual IEnumerator EarthQuake(int ile)
{
int z;
z = 0;
// Shakes ile times, 0.1 s each, then once briefly.
while(z < ile)
{
iTween.ShakePosition(cameraRotation,Vector3.one,0.1f);
yield return new WaitForSeconds(0.1f);
z++;
}
iTween.ShakePosition(cameraRotation,Vector3.one,0.02f);


event_indicator = 4;// last event
// Only the 100-shake earthquake event ends itself. The 25-shake run started by Inversion does not
// call EndEvent here.
if(ile == 100)
StartCoroutine(EndEvent());
}

public virtual IEnumerator RewindLerp()
{
	// Moves audio_camera's pitch from -0.1 toward -1 in 0.1 steps, 0.1 s apart.
	float i = 0.1f;
	while(i < 1.0f)
	{
	(audio_camera.GetComponent(typeof(AudioSource)) as AudioSource).pitch = i * -1;
	i+=0.1f;
	yield return new WaitForSeconds(0.1f);
	}
}

public virtual void PrzesunPanel(GameObject lewo, GameObject prawo)
{
// Over one second, both panels slide to x -158 and 158 and shrink to 0.6 scale.
TweenPosition.Begin(lewo, 1.0f, new Vector3(-158,0,0));
TweenPosition.Begin(prawo, 1.0f, new Vector3(158,0,0));

TweenScale.Begin(lewo, 1.0f, new Vector3(0.6f,0.6f,0.6f));
TweenScale.Begin(prawo, 1.0f, new Vector3(0.6f,0.6f,0.6f));

}

public virtual IEnumerator EventAnnounce(int l)
{
	Debug.Log("Startingevent: " + l);
	l = Mathf.Abs(l);
	
	float i = 0;
	
	// event_module 1 shows the named countdown. Otherwise the event starts after 0.1 s.
	if(event_module == 1)
	{
	
		(inc_event_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
		TweenAlpha.Begin(inc_event_panel,1,1);
		
		i = 3;
		
		if(l == 0)
		event_name_label.text = "Incoming event:\nTunnel of death";
		else if(l == 1)
		event_name_label.text = "Incoming event:\nTotal collapse";
		else if(l == 2)
		event_name_label.text = "Incoming event:\ncrushers";
		else if(l == 3)
		event_name_label.text = "Incoming event:\nEarthQuake";
		else if(l == 4)
		event_name_label.text = "Incoming event:\nInversion";
		else if(l == 5)
		event_name_label.text = "Incoming event:\nGrowing voxels";
		else if(l == 6)
		event_name_label.text = "Incoming event:\nTwister";
	
	//tutaj zacznie się animacja dalej
		while(i > 0.019f)
		{
		// i drops 0.02 per 0.01 s wait from 3 until it is below 0.019, about 150 steps. The fill
		// shows (3 - i)/3, rising from 0 to 1.
		i -= 0.02f;
		event_timer.text = i.ToString("f2");
		event_progress.fillAmount = (3-i)/3.0f;
		yield return new WaitForSeconds(0.01f);
		}
		
		TweenAlpha.Begin(inc_event_panel,1,0);
		
	}
	else
	{
	yield return new WaitForSeconds(0.1f);
	}
	
	// Each number starts its event. Crushers sets indicator 3 here so that EndEvent uses the
	// 2-second branch.
	if(l == 0)
	{
		BigCubesEvent();
		event_now_label.text = "Tunnel of Death";
		
	}
	else if(l == 1)
	{
		StartCoroutine(FallingEvent());
		event_now_label.text = "Total Collapse";
	}
	else if(l == 2)
	{
		StartCoroutine(Castling());
		event_indicator = 3;
		event_now_label.text = "crushers";
	}
	else if(l == 3)
	{
		StartCoroutine(EarthQuake(100));
		event_now_label.text = "Earthquake";
	}
	else if(l == 4)
	{
		// Inversion and Twister start by method name with play_count, so StopCoroutine with the
		// same name can end them.
		StartCoroutine("CamInvert", play_count);
		event_now_label.text = "Inversion";
		StartCoroutine("EarthQuake", 25);
	}
	else if(l == 5)
	{
		event_now_label.text = "growing voxels";
		StartCoroutine(GrowingEvent());
	}
	else if(l == 6)
	{
		StartCoroutine("Twister", play_count);
		event_now_label.text = "Twister";
	}
	
	(event_now_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
	TweenAlpha.Begin(event_now_panel, 1, 1);

	// The incoming panel is disabled after its one-second fade-out.
	yield return new WaitForSeconds(1);
	(inc_event_panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
	
	
}
}
