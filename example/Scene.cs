// The host's part of the start: what Unity's player does when it loads the game's scene "gra".
// No scene file and no art are written. The scene is built in its plainest form: one object per
// game component, named as the code finds them; every public field of a game component's type
// points at that component; every other object field gets a blank object named after the field,
// shared by the fields of that name, which carries each component the code asks of it; templates
// for Instantiate stay out of the scene; the inspector values are set plainly below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;

public static class Scene
{
	public const float FrameTime = 1f / 60f;

	/// <summary>Objects the code finds by name, with their components.</summary>
	static readonly Dictionary<string, Type[]> named = new Dictionary<string, Type[]>
	{
		["vehicle"] = new[] { typeof(mainSteering), typeof(Rigidbody) },
		["ControllerObject"] = new[] { typeof(PadController) },
		["DataspinManager"] = new[] { typeof(DataspinManager), typeof(DataspinPrices) },
		["SocialListener"] = new[] { typeof(sharingInfos) },
		["Game_Camera"] = new[] { typeof(Camera), typeof(nvidiaStats), typeof(glitchEffect), typeof(CameraShake) },
		["loadingCircle"] = new[] { typeof(loadingCircle), typeof(startHejka) },
		["picToDsUploader"] = new[] { typeof(picToDsUploader), typeof(facebookShare) },
		["testModeDebug_panel"] = new[] { typeof(UITextList) },
		["notification"] = new[] { typeof(UIPanel) },
		["notif_label"] = new[] { typeof(UILabel) },
		["purchasing"] = new[] { typeof(UIPanel) },
		["main_menu_panel"] = new[] { typeof(UIPanel) },
		["invitesCount"] = new[] { typeof(UILabel) },
		["UI"] = new[] { typeof(UIPanel) },
		["Start_Panel"] = new[] { typeof(UIPanel) },
		["headstart_panel"] = new[] { typeof(UIPanel) },
		["gPlusSocialListener"] = new[] { typeof(gPlusSocialListener) },
		["realtimeManager"] = new[] { typeof(realtimeManager) },
		["ManagerOfAds"] = new[] { typeof(ManagerOfAds) },
		["vungleManager"] = new[] { typeof(vungleManager) },
		["GoogleAnalytics"] = new[] { typeof(GoogleAnalytics) },
	};

	/// <summary>Blank objects that the code sends a message to, and what takes it there.</summary>
	static readonly Dictionary<string, Type> receivers = new Dictionary<string, Type>
	{
		["kamcordSprite"] = typeof(kamcordRecorder),
		["scoreShareIntentButton"] = typeof(shareIntent),
		["claimer"] = typeof(offerwallClaimer),
		["gameoverpanel_gameObject"] = typeof(gameoverPanel),
		["ui_panel"] = typeof(hudColours),
		["dataspinAdSpace"] = typeof(adRedirect),
		["PWloadingObject"] = typeof(loadingCircle),
		["takePicSprite"] = typeof(takeScreenshot),
	};

	/// <summary>Fields that name the same object as another name.</summary>
	static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
	{
		["game_camera"] = "Game_Camera",
		["game_camera_gameObject"] = "Game_Camera",
	};

	/// <summary>Templates for Instantiate, with their tags.</summary>
	static readonly Dictionary<string, string> prefabs = new Dictionary<string, string>
	{
		["points_gameobject"] = "points",
		["slowmo_gameobject"] = "slowmo",
		["immune_gameobject"] = "immune",
		["harvest_gameobject"] = "harvest",
		["big_cubes"] = "event_cube",
		["falling_obstacle"] = "event_cube",
		["growing_obstacle"] = "event_cube",
		["obstaclesPool.prefab"] = "Obstacle",
		["obstacleSpawner.prefab"] = "Untagged",
		["m_obstacle"] = "m_obstacle",
		["pointsTutorial"] = "Untagged",
		["cell"] = "Untagged",
	};

	static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>An object the host built, active or not, by name.</summary>
	public static GameObject Object(string name) => objects.TryGetValue(name, out GameObject o) ? o : null;

	public static T Get<T>() where T : Component => Object(named.FirstOrDefault(n => n.Value.Contains(typeof(T))).Key ?? typeof(T).Name).GetComponent<T>();

	static GameObject Make(string name)
	{
		if (!objects.TryGetValue(name, out GameObject o) || o == null)
			objects[name] = o = new GameObject(name) { placeholder = true };
		return o;
	}

	/// <summary>Empties the engine and builds the scene; LoadLevel builds it again.</summary>
	public static void Build()
	{
		Engine.Reset();
		Engine.levelLoader = level => Load();
		Load();
	}

	static void Load()
	{
		objects.Clear();
		foreach (var pair in named)
			foreach (Type t in pair.Value)
				Make(pair.Key).AddComponent(t);
		Make("falling_obstacle").AddComponent<ct>();
		Make("harvest_gameobject").AddComponent<nvidiaVisibilityChecker>().refreshRate = 0.5f;
		Make("harvest_gameobject").AddComponent<Renderer>();
		Make("obstaclesPool.prefab").AddComponent<obstacleMoves>();
		Make("m_obstacle").AddComponent<obstacleMoves>();
		foreach (string part in new[] { "pos", "name", "pic", "score" })
			Make(part).transform.parent = Make("cell").transform;
		Type[] gameTypes = typeof(mainSteering).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.IsNested).ToArray();
		foreach (Type t in gameTypes.Where(t => Find(t) == null))
			Make(t.Name).AddComponent(t);
		foreach (var pair in prefabs)
		{
			Make(pair.Key).tag = pair.Value;
			Engine.Prefab(Make(pair.Key));
		}
		foreach (var pair in receivers)
			Make(pair.Key).AddComponent(pair.Value);
		for (int i = 0; i < objects.Count; i++)
			foreach (Component c in objects.Values.ElementAt(i).GetComponents<MonoBehaviour>())
				if (gameTypes.Contains(c.GetType()))
					Wire(c, gameTypes);
		Inspector();
	}

	static Component Find(Type t) => objects.Values.SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType() == t);

	/// <summary>
	/// The object a field names: one object for a name, except where unrelated components use the
	/// same name for different things (only mainSteering and escapeHW hold the same panels).
	/// </summary>
	static string ObjectName(FieldInfo f, Type[] gameTypes)
	{
		if (aliases.TryGetValue(f.Name, out string alias))
			return alias;
		Type[] holders = gameTypes.Where(t => t.GetField(f.Name) is FieldInfo same && (same.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(same.FieldType))).ToArray();
		return holders.Length > 1 && holders.Except(new[] { typeof(mainSteering), typeof(escapeHW) }).Any() ? f.DeclaringType.Name + "." + f.Name : f.Name;
	}

	/// <summary>Points each unset public field of a component, as Unity's serialized scene would.</summary>
	static void Wire(Component c, Type[] gameTypes)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && o == null))
				continue;
			string name = ObjectName(f, gameTypes);
			if (t == typeof(string))
				f.SetValue(c, "");
			else if (t == typeof(GameObject))
				f.SetValue(c, Make(name));
			else if (t == typeof(Transform))
				f.SetValue(c, Make(name).transform);
			else if (gameTypes.Contains(t))
				f.SetValue(c, Find(t));
			else if (typeof(Component).IsAssignableFrom(t))
				f.SetValue(c, Make(name).GetComponent(t));
			else if (t == typeof(AudioClip))
				f.SetValue(c, new AudioClip { name = f.Name, length = 1f });
			else if (typeof(Texture).IsAssignableFrom(t))
				f.SetValue(c, new Texture2D(64, 64) { name = f.Name });
			else if (t == typeof(Material))
				f.SetValue(c, new Material());
			else if (t.IsArray)
			{
				Component[] all = objects.Values.SelectMany(g => g.GetComponents<Component>()).Where(x => gameTypes.Contains(t.GetElementType()) && x.GetType() == t.GetElementType()).ToArray();
				Array typed = Array.CreateInstance(t.GetElementType(), all.Length);
				for (int i = 0; i < all.Length; i++)
					typed.SetValue(all[i], i);
				f.SetValue(c, typed);
			}
		}
	}

	/// <summary>The values a designer types into Unity's inspector.</summary>
	static void Inspector()
	{
		Get<DataspinManager>().version = 1;
		Get<escapeHW>().houseAds = new[] { Make("nvidia_housead_1"), Make("houseAd2"), Make("houseAd3"), Make("houseAd4") };
		Get<escapeHW>().purchasingPanel = new[] { Make("purchasing") };
		Get<escapeHW>().pleaseRate_1 = Get<pleaseRate>().panel;
		Get<RewindManager>().target = Make("vehicle").transform;
		Make("Game_Camera").transform.parent = Make("vehicle").transform;
		// The physics layers: the car 10, obstacles 9 (with a box for the near-miss rays), event cubes 12.
		Make("vehicle").layer = 10;
		foreach (string obstacle in new[] { "obstaclesPool.prefab", "m_obstacle" })
		{
			Make(obstacle).layer = 9;
			Make(obstacle).AddComponent<Collider>();
			Make(obstacle).transform.localScale = new Vector3(10, 10, 10);
		}
		foreach (string cube in new[] { "big_cubes", "falling_obstacle", "growing_obstacle" })
			Make(cube).layer = 12;
		Make("fbTitle").transform.parent = Get<facebookLeaderboardLayout>().panel.transform;
		Make("cell").name = "fbcell";

		// The shop's components live in the shop, which starts them when GoToShop opens it.
		foreach (Type t in new[] { typeof(store_handler), typeof(state_button), typeof(power_upper), typeof(modulePurchase), typeof(upgradesFramework), typeof(packPrices), typeof(shieldRenderer), typeof(shieldPurchase) })
			Make(t.Name).transform.parent = Make("shop").transform;
		Make("shop").SetActive(false);

		modulePurchase module = Get<modulePurchase>();
		module.playerpref = module.sku = "shield_module";
		module.skuId = 1;
		module.cost = module.defaultCost = 40;

		power_upper powerUp = Get<power_upper>();
		powerUp.koszt = 2;
		powerUp.playerpref = "score_doubler";
		powerUp.costType = "credits";
		powerUp.count = 1;
		powerUp.sku = "score_doubler_pack";

		upgradesFramework upgrade = Get<upgradesFramework>();
		upgrade.costs = new[] { 4000, 10000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000, 100000, 120000, 140000, 160000, 180000 };
		upgrade.upgradePrefName = "immune_level";
		upgrade.sku = "inv";
		upgrade.unitType = "sec";
		upgrade.textInfo = "invulnerability ";

		Get<shieldRenderer>().sku = "shield";
		packPrices packs = Get<packPrices>();
		packs.smallSku = "credits_small";
		packs.mediumSku = "credits_medium";
		packs.bigSku = "credits_big";
		packs.hugeSku = "credits_huge";
		packs.smallCSku = "cash_small";
		packs.mediumCSku = "cash_medium";
		packs.bigCSku = "cash_big";
		packs.hugeCSku = "cash_huge";

		recruitMail recruit = Get<recruitMail>();
		recruit.link = "http://app.example/invite?d=";
		recruit.subject = "Join me!";
		recruit.message = "Race me in this game:";
		Get<socialShare>().link = "http://app.example/share?d=";

		submitnick closeAd = Get<submitnick>();
		closeAd.methodName = "RegisterAdClose";
		closeAd.objekt = Make("DataspinManager");

		obstacleSpawner spawner = Get<obstacleSpawner>();
		spawner.total = 10;
		spawner.xCap = 300;
		spawner.zStep = 40;
		spawner.zBase = 200;

		wysunPanel slide = Get<wysunPanel>();
		slide.wektor = new Vector3(1, 0, 0);
		slide.wartosc_2 = 300;
		slide.czas = 0.5f;
		wyjazdZPanelem leave = Get<wyjazdZPanelem>();
		leave.czas = 1;
		leave.axis = "x";
		leave.to = -500;
	}

	/// <summary>Runs frames for that much of the host's time.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
			Engine.Frame(FrameTime);
	}

	/// <summary>
	/// The car touches an object of that name and tag, which has the layer of the templates of that
	/// tag: Unity sends both messages on contact, unless its physics ignores the two layers.
	/// </summary>
	public static void Collide(string name, string tag, float normalX)
	{
		var other = new GameObject(name) { tag = tag, layer = prefabs.Where(p => p.Value == tag).Select(p => Make(p.Key).layer).FirstOrDefault() };
		GameObject car = Make("vehicle");
		if (!Physics.GetIgnoreLayerCollision(car.layer, other.layer))
		{
			var collision = new Collision(other, new Vector3(normalX, 0, -1));
			car.SendMessage("OnCollisionEnter", collision);
			car.SendMessage("OnCollisionStay", collision);
		}
		UnityEngine.Object.Destroy(other);
	}
}
