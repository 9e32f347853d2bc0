/*
 * Drives the player's vehicle and run state. Start is a coroutine: it seeds defaults, schedules
 * repeating Invoke timers and then loads upgrade levels through InitCryptoPrefs, whose derived
 * values (ray distance, event interval, combo window) depend on those stored levels. FixedUpdate
 * moves the rigidbody sideways from device tilt or a pad stick and moves forward at fwd_speed
 * scaled by modifier. While playing, it writes speed, steering, distance, angle and score into the
 * RewindManager buffer, and while a rewind runs it reads the same five slots back instead.
 * RenderGameUI loops forever, redrawing labels and bars every 0.04 s, and targeting compares the
 * score with targetModuleScore.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public partial class mainSteering : LGC
{
	/// <summary>
	/// Steering gain used in FixedUpdate; any value under 0.05 is reset there to 0.75 before it is
	/// used.
	/// </summary>
	public float	sensitivity;
	public double	fwd_speed;
	public double	fwd_accel;
	public double	multiper;
	/// <summary>
	/// Steering input: the negated tilt or stick X, clamped to -0.3..0.3 in FixedUpdate and
	/// restored from rewind slot 1 during a rewind.
	/// </summary>
	public double	dir; 
	public Vector3	accel;
	/// <summary>
	/// FixedUpdate adds distance and fills the rewind buffer only while this is 1.
	/// </summary>
	public int		playing;
	public int		zasieg;
	public int		paused;
	public int		score;
	public double	distance;
	public string	characters = "abcdefghijklmnopqrstuvwxz";
	/// <summary>
	/// Read from the axis_invert pref in Start; FixedUpdate turns 0 into -1, so the sideways
	/// velocity is never multiplied by zero through this factor.
	/// </summary>
	public int		a_invert;
	public GameObject	highscore_label;
	public int		a;
	/// <summary>
	/// Added to accel_level in modifier, mapped onto the throttle circle over -15..15, and stored
	/// in rewind slot 3.
	/// </summary>
	public float	angle;
	public GameObject	vehicle;
	/// <summary>
	/// Multiplies the sideways velocity in FixedUpdate; Start sets it to 1.
	/// </summary>
	public int		slowmotion;
	public Transform	obstacle;
	public Vector3	spawnPosition;
	public Camera	game_camera;
	public GameObject	game_camera_gameObject;
	public GameObject audio_camera;
	public GameObject house_1;
	public GameObject house_2;
	public GameObject house_3;
	public GameObject house_4;
	public Ray		ray_l;
	public Ray		ray_r;
	public Ray		longray_l;
	public Ray		longray_r;
	public RaycastHit	hit;
	public int		near_miss_count;
	public int		updateInterval = 1;
	public int		isSlowmoInProgress;
	public int		isInvulInProgress;
	public float	rez_freq;
	public float	soundVolume;
	public float	raydist ;
	public bool		isCombo = false;
	public int		combo_value = 0;
	public double	top_speed;
	public GameObject	doubler;
	public GameObject	doubler_b;
	public bool	shield_used = false;
	public GameObject	miss_label;
	public int	bonus_points;
	public GameObject	sensitivity_bar;
	public GameObject	sensitivity_bar2;
	public GameObject	swiatlo;
	public GameObject	points_gameobject;
	public GameObject	slowmo_gameobject;
	public GameObject	immune_gameobject;
	public GameObject slowmo_timer;
	public GameObject slowmo_progress;
	public GameObject immune_timer;
	public GameObject immune_progress;
	public float	accum   = 0;
	public int		frames  = 0;
	public float	timeleft;
	public bool		cd;
	public Material	effectMat;
	public GameObject	particle_1;
	public GameObject	particle_2;
	public float	immune_level;
	public float	rebirth_level;
	public float	accel_level;
	public float	slowmo_level;
	public float	points_level;
	public float	freq_level;
	public bool		czySzukac;
	/// <summary>
	/// fwd_speed divided by default_velocity, so at the starting speed of 90 it is 1 and turning
	/// strength grows with speed.
	/// </summary>
	public float	bonus_manuver;
	public float	rebirth_chance;
	public int		pos;
	public double	tp_points;
	public int		min_pos;
	public int		max_pos;
	public int		dlugosc;
	public int		pkt_do_zdobycia;
	public double	calibration;
	public bool		isGameover;
	/// <summary>
	/// Forward speed factor 1 + (angle + accel_level)/200; angle 10 with accel_level 10 gives 1.1,
	/// and it scales both movement and distance.
	/// </summary>
	public float	modifier;
	public GameObject	agressive_bar;
	public int		allowNextStep = 1;
	public GameObject	dzwieki;
	public AudioClip	invulSound;
	public AudioClip	hitSound;
	public AudioClip	nearSound;
	public AudioClip	bonusSound;
	public AudioClip	slowmoSound;
	public AudioClip	startSound;
	public AudioClip	rewindSound;
	public AudioClip	impactSound;
	public AudioClip	cashSound;
	public UILabel	tp_label;
	public UILabel	score_label;
	public UILabel	distance_label;
	public UILabel	speed_label;
	public UILabel		UIInput_label;
	public int		passive;
	public int		agressive;
	/// <summary>
	/// Fraction of aggressive results in 0..1, shown on agressive_bar.
	/// </summary>
	public float		character;
	public UIPanel	start_panel;
	public UIPanel	pause_panel;
	public UIPanel	gameover_panel;
	public UIPanel	ui_panel;
	public UILabel amount_cash;
	public UILabel and_flew;
	public GameObject bonus_points_label;
	public GameObject equation_label;
	public GameObject UI_gameObject;
	public GameObject gameoverpanel_gameObject;
	public GameObject pause_panel_gameObject;
	public GameObject	immune_panel;
	public GameObject	slowmo_panel;
	public GameObject	near_miss_panel;
	public double		default_velocity;
	public float		bonus_rez_time;
	public float		derivative;
	public Vector3		obecna_pozycja;
	public GameObject	second_chance_panel;
	public highscores	highscores;
	public UISprite    newupgrade;
	public UILabel    newupgrade2;
	public UILabel		upgrcount;
	public UILabel	upgrcount2;
	public GameObject big_cubes;
	public GameObject falling_obstacle;
	public GameObject growing_obstacle;
	public UILabel	event_points_label;
	public GameObject	event_panel;
	public int		event_indicator;
	public int		active_panel;
	public GameObject	stats_panel;
	public UILabel	shield_count;
	public float		event_interval;
	public float		event_level;
	public UISprite			throttle_circle;
	public UILabel			throttle_value;
	public disortion		disortion;
	public ParticleSystem	sparkles;
	public GameObject 		rewind_stripes;
	public RewindManager		RewindManager;
	public GameObject		left_gradient;
	public GameObject		right_gradient;
	public Color light_colour;
	public UILabel			event_name_label;
	public UILabel			event_timer;
	public UISprite			event_progress;
	public GameObject		inc_event_panel;
	public float	czas;
	public GameObject	joint;
	public int		klatki;
	public double	fps;
	public int		ostatnio_wylosowana;
	public submitPlay	submitPlay;
	public dailyChallenge dailyChallenge;
	int bonuses_gained;
	int events_survived;
	int total_tp_points;
	int i_invul;
	int i_slowmo;
	int is_slowmo_inprogress;
	int is_invul_inprogress;
	float time_slowmo;
	float time_invul;
	public float	currentLevel;
	public GameObject event_now_panel;
	public UILabel event_now_label;
	public UILabel	agressive_label;
	public GameObject	event_survived_panel;
	public UILabel namer;
	public UILabel namer2;
	public int wibracje;
	public levelSystem levelSystem;
	public GameObject[] rewindy;
	public DataspinManager DataspinManager;
	public raveModule raveModule;
	public int	isRave;
	public float event_b_level;
	public GameObject shop;
	public GameObject		start_panel_go;
	public string data;
	public int boughtsCount;
	public int total_events_survived;
	public int time_played;
	public int play_count;
	public int cash;
	public int total_near_misses;
	public double distWithoutBonuses;
	public int runsWithoutBonuses;
	public bool isEventInProgress;
	public bool isTutorial;
	public int allowance;
	public firstRun firstRun;
	public takeScreenshot takeScreenshot;
	public UILabel totalCash;
	public UILabel totalCr;
	public int slowmosGained;
	public int bonusesGained;
	public bool headstartInProgress;
	public int shieldCount;
	public Transform[] panele_do_dezaktywacji;
	public Transform[] bachory;
	public GameObject highSpeed_gradients;
	public float comboWaitTime;
	public bool swooshCd;
	public int headstart1;
	public int nearMiss_level;
	public int comboWait_level;
	public int takePic;
	public calculateUpgrades calculateUpgrades;
	public GameObject	facebookButton;
	public int shield_module;
	public int score_module;
	public int experience_module;
	public int event_module;
	public multiplayerRez multiplayerRez;
	public GameObject multiGameOverPanel;
	public GameObject multiYourScore;
	public GameObject multiGoal;
	public GameObject multiPercentageGoal;
	public GameObject multiPercentageSprite;
	public GameObject multiTimeLeft;
	public GameObject multiPrize;
	public GameObject audio_camera_2;
	public float musicVolume;
	public AudioClip boom_2;
	public int multiplayerGame;
	public int crooked;
	public Quaternion kwaternion;
	public GameObject multiplayerGameOver_panel;
	public GameObject multiPanel_1;
	public GameObject multiPanel_2;
	public int theseed;
	public int challengeType;
	public float multiTimer;
	public int multiGoalValue;
	public int multiChid;
	public getChallenges getChallenges;
	public string multiPrizeValue;
	public GameObject multiTypeHeader;
	public float evolveCooldown;
	public LGC LGC;
	public bonux_LGC bonux_LGC;
	public string multiTimeLeft_s;
	public stereoscopicSwicther stereoscopicSwicther;
	public int biggestCombo;
	public int platformWar;
	public GameObject platformWarGameOver;
	public GameObject platformWarYourScore;
	public GameObject platformWarBar;
	public GameObject platformWarAvgScoreLabel_1;
	public GameObject platformWarAvgScoreLabel_2;
	public float platformWarAvgScore_1;
	public float platformWarAvgScore_2;
	public string platformWarPrize;
	public UILabel platformWarMotivationSentence;
	public UILabel platformWarPrizeLabel;
	public event_LGC		event_LGC;
	/// <summary>
	/// Start sets this to a quarter of the average stored score per play, with 2500 as the floor;
	/// evolveMinus is one thousandth of it.
	/// </summary>
	public float	pointsToEvolve;
	public float	evolvePoints;
	public UISlider evolveBar;
	public UISprite evolveBarForeground;
	public float	evolveMinus;
	public Transform myTransform;
	public Rigidbody myRigidbody;
	public GameObject notSoDeadPanel;
	public GameObject notSoDeadCircle;
	public int experience_doubler;
	public int score_doubler;
	public energyManager energyManager;
	public int customChallenge;
	public int cr;
	public UILabel shieldInfoLabel;
	public int clickedShield;
	public int iamCreator;
	public GameObject customGameOverPanel;
	public UILabel customMyScoreLabel;
	public UILabel customOpScoreLabel;
	public UILabel customPrizeLabel;
	public UILabel customLoseOrWinLabel;
	public int customPrize;
	public int customPrizeType;
	public int customOpScore;
	public GameObject customChallengesPanel1;
	public GameObject customChallengesPanel2;
	public GameObject notEnoughEnergyPanel;
	public int harvest_module;
	public GameObject harvest_gameobject;
	public store_handler store_handler;
	public GameObject shopMainPanel;
	public int startedBuying = 0;
	public GameObject quickShopPanel;
	public int shieldDialogShown;
	public skillLabel skillLabel;
	public float skill;
	public GameObject ManagerOfAds;
	public bool recalibrating;
	public GameObject grabPowerupPanel;
	public UILabel headstartCountLabel;
	public UILabel expCountLabel;
	public UILabel scoreCountLabel;
	public UISprite timerBar;
	public bool expUsed, scoreUsed, headUsed, rozbiegowka;
	public GameObject QuickShopPanel;
	public UILabel quickShopTimer;
	public UISprite quickShopCircle;
	public bool quickShopShown;
	public string wantedToBuy;
	public GameObject facebook;
	public GameObject leaderboards_panel;
	public GameObject briefing_panel;
	public briefingWyjazd briefingWyjazd;
	public leaderBoardWyjazd leaderBoardWyjazd;
	public UILabel nearMissesLabel;
	public UILabel bonusesGainedLabel;
	public UILabel eventsSurvivedLabel;
	public UILabel agresivenessLabel;
	public UILabel topSpeedLabel;
	public GameObject cube_l;
	public GameObject cube_r;
	public GameObject expGrabCell;
	public GameObject scoreGrabCell;
	public GameObject headstartGrabCell;
	public cashAndCreditsLevel cashAndCreditsLevel;
	public GameObject recruitPanel;
	public GameObject otherWorldPanel;
	public UILabel highscoreLabel;
	public GameObject settingsFlow;
	public GameObject pauseFlow;
	public GameObject sharePicPanel;
	public int realTimeGame;
	public GameObject realTimeGameOver_panel;
	public float realtimeDataInterval;
	public GameObject realtimeManager;
	public UILabel realtimeMyName;
	public UITexture realtimeMyPic;
	public UISprite realtimeMyFrame;
	public UILabel realtimeMyScore;
	public UILabel realtimeRivalName;
	public UITexture realtimeRivalPic;
	public UISprite realtimeRivalFrame;
	public UILabel realtimeRivalScore;
	public UILabel realtimePrizeLabel;
	public UILabel realtimePrizeWonLabel;
	public UILabel realtimeWinOrLoseLabel;
	public GameObject realTimeRivalDiedObject;
	public int realtimeRivalIntScore;
	public bool realtimeRivalAlive;
	public GameObject timerPanel;
	public UILabel timerLabel;
	public float timerFloat;
	public UILabel realtimeInGameMyScore;
	public escapeHW escapeHW;
	public GameObject UICameraGameObject;
	public GameObject loginPanel;
	public GameObject gPlusShareScoreButton;
	public GameObject mutliDoublerIndicator;
	public GameObject duelDoublerIndicator;
	public GameObject noThanksButton;
	public GameObject vungleWatchAdButton;
	public targetScoreModule targetWidget;
	/// <summary>
	/// Score to beat; targeting sets it to 90000000 once passed, so the pass branch waits for
	/// setNewTarget.
	/// </summary>
	public int targetModuleScore;
	public UILabel targetPercentageLabel;
	public UISlider targetProgressBar;
	public bool harvesterUsed;
	public UILabel harvesterCountLabel;
	public int harvesterCount;
	public GameObject harvestGrabCell;
	public bool isConsole;
	public GameObject scoreShareIntentButton;
	public UISprite takePicSprite;
	public UISprite kamcordSprite;
	public obstaclesPool pool;
	public PadController padController;
	public GameObject PWloadingObject;
	public GameObject dominationBar;
	public GameObject shockwave;
	public Transform shockwaveParent;
	public GameObject vungleManager;
	public GameObject bonus_points_label_shadow;
	public bool nvidia_event;
	public GameObject nvidia_bonus;
	public GameObject nvidiaSpecialEventPanel;
	public GameObject nvidiaCubeOnPanel;
	public GameObject nvidia_housead_1;
	public GameObject nvidia_housead_2;
	public GameObject nvidia_sponsoredBy;
	public GameObject nvidia_sponsoredLogo;
	public int nvidia_cubesCaughtCount;
	public int nvidia_sponsoredVS;
	public int nvidia_sponsoredCr;
	public GameObject nvidia_cell;
	public GameObject nvidia_houseAd_stiff;
	public GameObject nvidia_houseAd_stiff_2;
	public int realtimeStartTime;
	public bool shouldShowPWAd = true;
	public bool lastShownWasNvidia;
	public int lastNvidiaAdType = 2;
	public int nvidia_cubesRezzed;
	public GameObject cameraRotation;
	public Transform RunCenter;
	public Transform RunCenter_2;
	public UISprite rewind_left;
	public UISprite rewind_right;
	public Vector3 moveToRewind;
	public Vector3 moveToNormal;
	public Vector3 moveBack;
	public Vector3 slightRewind;
	public Vector3 slightForward;
	public Color rewindCol;
	public Color forwardCol;
	/// <summary>
	/// Draws from 1234567 up to 9999998, because the int Range upper bound is exclusive. It redraws
	/// while the value ends in 0, so 5000000 would be rejected and 5000001 kept, and the result
	/// goes to SetSeed.
	/// </summary>
	public void RandomizeSeed()
	{
		int tseed=UnityEngine.Random.Range(1234567,9999999);
		while(tseed%10==0)
			tseed=UnityEngine.Random.Range(1234567,9999999);
		SetSeed(tseed);
	}

	/// <summary>
	/// On Android the GPU family is queried; elsewhere it keeps its enum default. The camera object
	/// is sent go with 0.5 only when the query returns the family compared below.
	/// </summary>
	public void glitch ()
	{
        nvsyscaps.Nv_TegraGpuFamily NvGpuFamily = default(nvsyscaps.Nv_TegraGpuFamily);
		if (Application.platform == RuntimePlatform.Android)
		    NvGpuFamily = nvsyscaps.GpuFamily;

        	if (NvGpuFamily == nvsyscaps.Nv_TegraGpuFamily.NvTegra_Tegra3)
        	{
		game_camera.gameObject.SendMessage("go",0.5f);
        	}
	}

	/// <summary>
	/// Set only by checkOpenGL, which Start calls first.
	/// </summary>
	public string glesVersion;
	/// <summary>
	/// Maps the graphics device string to "2" for OpenGL ES 2.0 and "3" for ES 3.0 or 3.1. Anything
	/// else, including desktop OpenGL or other APIs, gives "1"; for example, "OpenGL ES 3.1 build"
	/// gives "3".
	/// </summary>
	public void checkOpenGL()
	{
		string glesVersion2 = SystemInfo.graphicsDeviceVersion;
		 if (glesVersion2.Contains("OpenGL ES 2.0"))
         		glesVersion = "2";
       	else if (glesVersion2.Contains("OpenGL ES 3.0") || glesVersion2.Contains("OpenGL ES 3.1"))
       	        glesVersion = "3";
		else
       			glesVersion = "1";
	}

	/// <summary>
	/// Runs as a coroutine: everything before the 0.25 s wait happens on the first frame, and the
	/// upgrade loading, aggressiveness bar, vibration flag and skill values come after it.
	/// </summary>
	public IEnumerator Start ()
	{
		Debug.Log(System.DateTime.UtcNow);
		checkOpenGL();
		Localization.instance.currentLanguage = "English";
		// Requires a GameObject named ControllerObject carrying a PadController in the scene.
		padController = (PadController)GameObject.Find("ControllerObject").GetComponent(typeof(PadController));
		// The salt is set here, before InitCryptoPrefs starts, so the encrypted reads there use
		// it.
		CryptoPlayerPrefs.setSalt(2316115);
		myTransform = transform;
		myRigidbody = rigidbody;
		// -1 leaves the frame rate to the platform default.
		Application.targetFrameRate= -1;
		multiplayerGame=0;
	    playing		= 0;
	    raydist		= 6;
		if (GoogleAnalytics.instance)
		GoogleAnalytics.instance.LogScreen("Init Screen");
		derivative = 0.001f;
		shield_used=false;
		default_velocity= 90;
		min_pos=-290;
		max_pos=270;
		// With the values above this is 290 + 270 = 560.
		dlugosc=Mathf.Abs(min_pos)+max_pos;
		ostatnio_wylosowana=6;
		dzwieki.audio.Stop();
		rez_freq	= 0.35f;
		event_interval=40;
		isGameover=false;
		// Day of year and year joined by an underscore, so day 45 gives a string beginning "45_".
		data=System.DateTime.Now.DayOfYear+"_"+System.DateTime.Now.Year;
		Physics.IgnoreLayerCollision(12,10);
		isCombo = false;
		// CameraFadeAdd creates the fade overlay that CameraFadeFrom then animates from full
		// amount over 3 s, ignoring time scale so a slowed game does not lengthen the fade.
		iTween.CameraFadeAdd();
		Hashtable ht = new Hashtable();
		ht.Add("amount",1);
		ht.Add("time",3);
		ht.Add("ignoretimescale",true);
		iTween.CameraFadeFrom(ht);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// GetInt returns 0 when the key is missing; FixedUpdate treats that 0 as -1.
		a_invert= PlayerPrefs.GetInt("axis_invert");
		multiper= 200;
		zasieg	= 500;
		Physics.IgnoreLayerCollision(9,10);
	    slowmotion	= 1;
		bonus_rez_time=4;
		// These timers start here and keep the periods passed now: Rez every rez_freq (0.35 s)
		// from time 0, zmien_trudnosc every 3 s, Refresh every 0.4 s, Bonus_Rez every 4 s after 2
		// s, and incrementTime every 10 s.
		InvokeRepeating("Rez",0,rez_freq);
		InvokeRepeating("zmien_trudnosc",3,3);
		InvokeRepeating("Refresh",0.4f,0.4f);
		InvokeRepeating("Bonus_Rez",2,bonus_rez_time);
		InvokeRepeating("incrementTime",10,10);
	    cd			= false;
	    fwd_speed	= default_velocity;
	    fwd_accel	= 0.1f;
		// Particle systems are stopped and cleared so none are showing before a run begins.
		cube_l.particleSystem.Stop();
		cube_l.particleSystem.Clear();
		cube_r.particleSystem.Stop();
		cube_r.particleSystem.Clear();
		particle_1.particleSystem.Stop();
		particle_2.particleSystem.Stop();
		particle_2.particleSystem.Clear();
		particle_1.particleSystem.Clear();
		swiatlo.GetComponent<Light>().color = Color.white;
		audio_camera.GetComponent<AudioSource>().pitch	= 0f;
		audio_camera_2.GetComponent<AudioSource>().pitch	= 0f;
		yield return new WaitForSeconds(0.25f);

        // The first block of InitCryptoPrefs runs before this call returns, but its derived values
        // arrive only after its 1.2 s wait, because Start does not wait for it.
        StartCoroutine(InitCryptoPrefs());

		// These locals shadow the int fields agressive and passive, which this code leaves
		// unchanged.
		float agressive 	= PlayerPrefs.GetInt("agressiveee");
		float passive 		= PlayerPrefs.GetInt("passiveee");
		// Share of aggressive results among all recorded ones. For example, 30 aggressive and 10
		// passive give 0.75; with none recorded the bar is split evenly.
		character 			= agressive+passive > 0 ? agressive / ((agressive+passive)*1.0f) : 0.5f;
		agressive_bar.GetComponent<UISlider>().sliderValue=character;
		// Shows both shares with two decimals, for example "75.00%" and "25.00%" for a character
		// of 0.75.
		agressive_label.text=	"agressive "+(character*100f).ToString("f2")+"% / passive "+((1-character)*100f).ToString("f2")+"%";

		StartCoroutine(OnCheckbox());
		wibracje = PlayerPrefs.GetInt("vibrations");
		InvokeRepeating("CheckAchievements",3.5f,3.5f);
		// Average stored score per play, taken with float division.
		skill=PlayerPrefs.GetInt("total_score")*1.0f / PlayerPrefs.GetInt("total_plays");
		// A skill of 12000 gives 3000 and evolveMinus 3. A skill of 4000 gives 1000, which is
		// raised to 2500, and evolveMinus 2.5.
		pointsToEvolve=skill/4;
		if(pointsToEvolve>=2500){}
		else pointsToEvolve=2500;
		evolveMinus=pointsToEvolve/1000;

		// Pad input is used only when at least one joystick name is reported and the
		// enableJoystickController pref is 1.
		if(Input.GetJoystickNames().Length>0 && PlayerPrefs.GetInt("enableJoystickController")==1)
			isConsole=true;
		else isConsole=false;
		// When signed in to play services, the realtime manager is told to leave any room at
		// startup.
		if (PlayGameServices.isSignedIn())
			realtimeManager.SendMessage("leaveRoom");
	}

	/// <summary>
	/// Repeats the controller test from Start, so a change to the pref or to the connected pads
	/// takes effect without restarting.
	/// </summary>
	public void OnChangeControllerSupport()
	{
		if(Input.GetJoystickNames().Length>0 && PlayerPrefs.GetInt("enableJoystickController")==1)
			isConsole=true;
		else isConsole=false;
	}

	/// <summary>
	/// Shows the timer panel and counts scaled frame time up to 60 s, showing the seconds left with
	/// two decimals each frame, then calls TrueRealTimeDead. A time scale below 1 stretches the
	/// countdown, and 0 halts it.
	/// </summary>
	public IEnumerator realtimeTimer()
	{
		NGUITools.SetActive(timerPanel,true);
		timerPanel.GetComponent<UIPanel>().enabled=true;
		// Fades the panel to full opacity over 1 s.
		TweenAlpha.Begin(timerPanel,1,1);
		timerFloat=0;
		while(timerFloat<=60)
		{
			yield return null;
			timerFloat+=Time.deltaTime;
			timerLabel.text="time left: "+(60-timerFloat).ToString("f2");
		}
		TrueRealTimeDead();
	}

	/// <summary>
	/// Loads upgrade levels, modules and item counts from the encrypted store, waits 1.2 s, then
	/// derives gameplay tuning from them.
	/// </summary>
	public IEnumerator InitCryptoPrefs()
	{
		immune_level	= CryptoPlayerPrefs.GetInt("immune_level");
		slowmo_level	= CryptoPlayerPrefs.GetInt("slowmo_level");
		points_level	= CryptoPlayerPrefs.GetInt("points_level");
		accel_level		= CryptoPlayerPrefs.GetInt("accel_level");
		event_level		= CryptoPlayerPrefs.GetInt("event_f_level");
		event_b_level		= CryptoPlayerPrefs.GetInt("event_b_level");
		freq_level		= CryptoPlayerPrefs.GetInt("freq_level");
		nearMiss_level	= CryptoPlayerPrefs.GetInt("nearMiss_level");
		comboWait_level	= CryptoPlayerPrefs.GetInt("comboTime_level");
		shield_module 	= CryptoPlayerPrefs.GetInt("shield_module");
		experience_module 	= CryptoPlayerPrefs.GetInt("experience_module");
		score_module 	= CryptoPlayerPrefs.GetInt("score_module");
		harvest_module 	= CryptoPlayerPrefs.GetInt("harvest_module");
		experience_doubler = CryptoPlayerPrefs.GetInt("experience_doubler");
		score_doubler 	= CryptoPlayerPrefs.GetInt("score_doubler");
		harvesterCount  = CryptoPlayerPrefs.GetInt("harvester");
		shieldCount 	= CryptoPlayerPrefs.GetInt("shield_count");
		headstart1 		= CryptoPlayerPrefs.GetInt("headstart_count");
		yield return new WaitForSeconds(1.2f);

		isRave			= CryptoPlayerPrefs.GetInt("rave_module");
		// Each level adds 0.05: nearMiss_level 10 gives 6.0 instead of 5.5.
		raydist 		= 5.5f + nearMiss_level*0.05f;
		// event_level 4 gives 38 instead of 40.
		event_interval	=40-event_level/2;
		// comboWait_level 3 gives 1.85 + 0.15 = 2.0.
		comboWaitTime	= 1.85f + comboWait_level*0.05f;
		CalculateUpgrades();
		// freq_level 5 gives 3.5 instead of 4.
		bonus_rez_time=4f-freq_level*0.1f;
		ManagerOfAds.SendMessage("GetChartboostAds");
		ManagerOfAds.SendMessage("GetAdMobAds");
		// For shieldCount 2 the label reads "x2 shields left".
		shield_count.text 	= "x"+shieldCount+" shields left";
		RenderShieldCount();
	}

	/// <summary>
	/// Any positive shieldCount shows "free!"; zero or a negative count shows the "3 credits"
	/// price.
	/// </summary>
	public void RenderShieldCount()
	{
		if(shieldCount>0)
			shieldInfoLabel.text="free!";
		else
			shieldInfoLabel.text="3 credits";
	}

	/// <summary>
	/// Sets iamCreator to 1; nothing here resets it.
	/// </summary>
	public void IamCreator()=>
		iamCreator=1;

	/// <summary>
	/// Runs at the physics rate and moves the vehicle only when the game is not over, not paused
	/// and no rewind is running. During a rewind, while still unpaused and not over, it copies the
	/// five rewind slots back into the run state instead. When over or paused, only obecna_pozycja
	/// and sensitivity are touched.
	/// </summary>
	public void FixedUpdate()
	{
	    // Recorded before movement, so it holds the position from the start of this step.
	    obecna_pozycja=myTransform.position;

		if(sensitivity<0.05f)
			sensitivity=0.75f;
		// The else below belongs to the innermost if, so it runs only for a rewind while the game
		// is neither over nor paused.
		if(isGameover==false)
		if(paused== 0)		// sprawdzam czy nie jest zapauzowana gra
		if(RewindManager.RewindStarted==false)
		{
			if (a_invert==0)
				a_invert=-1;
			bonus_manuver	= (float)(fwd_speed / default_velocity);		// im bardziej przyspieszymy tym lepsze zakrety
			accel=Input.acceleration;
			if(isConsole)
			accel.x=padController.getAnalog(ControllerAnalogs.LeftAnalogX);
			// Negated and clamped: a tilt of 0.5 gives -0.3, and a tilt of -0.1 gives 0.1.
			dir				= Mathf.Clamp(accel.x*(-1),-0.3f,0.3f);
			modifier 		=  1 + (angle + accel_level)/200;
			// Sideways velocity along X. With sensitivity 0.75, dir -0.3, a_invert -1, multiper
			// 200, slowmotion 1, bonus_manuver 1 and currentLevel 0: -0.225 * -1 * 200 * -1 = -45.
			// A currentLevel of 20 scales that by 1.2 to -54.
			myRigidbody.velocity= (float)(sensitivity*dir)*new Vector3(1,0,0)*(float)a_invert*(float)multiper*(float)slowmotion*bonus_manuver*(-1)*(1+currentLevel/100f);
			// Moves the transform directly by fwd_speed * modifier per second, separate from the
			// rigidbody velocity set above.
			myTransform.Translate(Vector3.forward*Time.deltaTime*(float)fwd_speed*modifier);
			if(playing	== 1)
			{
			// Uses the same factor as the translation, so fwd_speed 90 with modifier 1.1 adds 99
			// per second.
			distance+=fwd_speed*modifier*Time.deltaTime;
			// The slot order (0 speed, 1 dir, 2 distance, 3 angle, 4 score) must match the reads
			// in the else branch below.
			RewindManager.MyRewindFloat[0]=(float)fwd_speed;
			RewindManager.MyRewindFloat[1]=(float)dir;
			RewindManager.MyRewindFloat[2]=(float)distance;
			RewindManager.MyRewindFloat[3]=angle;
			RewindManager.MyRewindFloat[4]=score;
			}

		}
		else
		{
			fwd_speed=RewindManager.MyRewindFloat[0];
			dir=RewindManager.MyRewindFloat[1];
			distance=RewindManager.MyRewindFloat[2];
			angle=RewindManager.MyRewindFloat[3];
			// Score is stored as a float in the buffer and truncated back to int here.
			score=(int)RewindManager.MyRewindFloat[4];
		}
	}

	/// <summary>
	/// Never ends on its own and waits 0.04 s of scaled time between refreshes, so slow motion
	/// makes the updates less frequent.
	/// </summary>
	public IEnumerator RenderGameUI()
	{

	    while(true)
		{
		// The shown speed includes modifier, matching the forward motion in FixedUpdate.
		speed_label.text= ("Speed: ")+(fwd_speed*modifier).ToString("f1");
		distance_label.text=("Distance: ")+distance.ToString("f1");
		score_label.text=("Score: ")+score;
		// Throttle visuals are left alone while recalibrating is set.
		if(!recalibrating)
		{
			throttle_value.text=angle.ToString("f2");
			// Maps angle -15..15 to a fill of 0..1 (angle 0 gives 0.5, 7.5 gives 0.75), eased
			// toward that target by twice the frame time.
			throttle_circle.fillAmount=Mathf.Lerp(throttle_circle.fillAmount, (angle+15f)/30,Time.deltaTime*2);
		}

		// For example, 1250 evolve points of 2500 gives 0.5.
		evolveBar.sliderValue=evolvePoints/pointsToEvolve;

		// Target alpha is angle/30 + 0.25, so angle 15 aims for 0.75 and angle 0 for 0.25.
		highSpeed_gradients.GetComponent<UIPanel>().alpha=Mathf.Lerp(highSpeed_gradients.GetComponent<UIPanel>().alpha,((angle/30f)+0.25f),Time.deltaTime);
		// The high-speed label is rewritten only above angle 5 and outside a rewind; otherwise it
		// keeps its last text.
		if(angle>5 && RewindManager.RewindStarted==false)
		tp_label.text=("High Speed! +")+tp_points.ToString("f2");
		if(realTimeGame==1)
		realtimeInGameMyScore.text=score.ToString();
		StartCoroutine("targeting");
		yield return new WaitForSeconds(0.04f);
		}
	}

	/// <summary>
	/// Once the score passes targetModuleScore outside the tutorial, the target is parked at
	/// 90000000, so this branch cannot fire again until setNewTarget stores a new value. Otherwise
	/// the bar and label show progress. Any exception is logged and swallowed, so a failure here
	/// never propagates to the caller.
	/// </summary>
	public void targeting()
	{
		try
		{
		if(targetModuleScore<score && isTutorial==false)
		{
			Debug.Log("setting new target for targeting module");
			targetModuleScore=90000000;
			// Only with the network reachable and the widget enabled is the pass announced, a new
			// target requested and the bar filled. Otherwise the target stays parked and the else
			// branch shows progress against 90000000.
			if(Application.internetReachability!=NetworkReachability.NotReachable && targetWidget.isEnabled)
			{
				StartCoroutine("playerPassedInfo");
				targetWidget.getNewTarget();
				targetWidget.reportDefeated();
				targetProgressBar.sliderValue=1;
				targetPercentageLabel.text="100%";
			}
		}
		else
		{
			// A score of 1500 against a target of 6000 gives 0.25 and "25.00%".
			targetProgressBar.sliderValue=1f*score/targetModuleScore;
			targetPercentageLabel.text=(score*1f/targetModuleScore*100f).ToString("f2")+"%";
		}
		}
		catch(Exception)
		{Debug.Log("targeting failed!");}
	}

	/// <summary>
	/// Tells the player the target was beaten while the target module fetches the next one.
	/// </summary>
	public IEnumerator playerPassedInfo()
	{
		// The name is read from the widget's label when this coroutine starts.
		yield return StartCoroutine(notif.ShowNotif("you passed " + targetWidget.targetNameLabel.text + "!", 2));
	}

	/// <summary>
	/// Stores the next score to beat, replacing the parked 90000000 value set by targeting.
	/// </summary>
	public void setNewTarget(int s)
	{
		targetModuleScore=s;
		Debug.Log("new target: "+targetModuleScore);
	}

	/// <summary>
	/// Marks the run as a multiplayer platform-war game; neither flag is cleared here.
	/// </summary>
	public void thisIsWar()
	{
		multiplayerGame=1;
		platformWar=1;
	}

	/// <summary>
	/// Same as thisIsWar, but flags a custom challenge instead.
	/// </summary>
	public void thisIsCustom()
	{
		multiplayerGame=1;
		customChallenge=1;
	}

	/// <summary>
	/// Stores the given value in takePic unchanged.
	/// </summary>
	public void pic(int i)=>takePic=i;

}
