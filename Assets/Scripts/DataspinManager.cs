/*
 * Talks to a remote game backend for a Unity game, covering device id and session setup, coin
 * balance sync, cloud save and load of upgrade levels, score and event reporting, purchases and a
 * single cached in-game ad. Most network calls build a small JSON text with CreateJson, scramble
 * it with DS_Encrypt.scrambleJson, append it to baseDataspinUrl and send it as a GET through a WWW
 * coroutine that checks error and error_code in the reply. Start launches GetUid, which on success
 * starts RozpoczecieSesji, which in turn starts the eligibility, balance, price and ad requests.
 * Several failed requests keep their finished URL through SaveRequest, and executeRequestFromTape
 * replays such stored URLs. CloudLoad fills the level and cash fields, and LoadProgress must run
 * after it to write them to CryptoPlayerPrefs and reload the scene.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

[Serializable]
public partial class DataspinManager : MonoBehaviour {
	/// <summary>
	/// Application id held for this component; nothing in these methods reads it.
	/// </summary>
	public int aid;

	/// <summary>
	/// Prefix that every backend request URL is built on; it is static so the static coroutines can
	/// use it too, and Start picks the host before any request is made.
	/// </summary>
	public static string baseDataspinUrl = "http://vr2.dataspin.io/entrypoint.php?data=";

	public string scid;

	public int version;

	/// <summary>
	/// Set by isElgibleForCredits to 1 when the backend reports no prior purchases or no device
	/// record, and to 0 otherwise; Start resets it to 0.
	/// </summary>
	public int elgibleForCredits;

	public GetCountry GetCountry;

	/// <summary>
	/// Per-day suffix built in Start from day of year and year, used by GetBalance so the
	/// invitation count is stored under a separate PlayerPrefs key for each day.
	/// </summary>
	public string data;

	public bool inProgress;

	public mainSteering mainSteering;

	public GameObject cloudSaveSuccessPanel;

	public UILabel cloudSaveInfoLabel;

	/// <summary>
	/// Shared counter for CloudSave: each finished SaveItem or SaveCoins adds 0.1, and any network
	/// failure sets it to negative infinity, which the progress loop reads as failure.
	/// </summary>
	public float saveProgress;

	/// <summary>
	/// Purchases array from the last CloudLoad reply.
	/// </summary>
	public json purchasesArray;

	/// <summary>
	/// These upgrade levels and coins_b hold the values read by CloudLoad; they are only written to
	/// storage when LoadProgress runs.
	/// </summary>
	public int immune_level;

	public int slowmo_level;

	public int freq_level;

	public int points_level;

	public int event_level;

	public int event_b_level;

	public int nearMiss_level;

	public int comboWait_level;

	public int accel_level;

	public int coins_b;

	public GameObject progressLoadPanel;

	public GameObject progressInfo;

	public loadingCircle progressLoading;

	public loadingCircle progressLoading_2;

	/// <summary>
	/// Player level computed by levelSystem.SetLevel from the distance returned by CloudLoad.
	/// </summary>
	public int lLevel;

	public string[] requests;

	public string stringRequests;

	public int requestsNumber;

	public int requestsMax;

	public escapeHW escapeHW;

	public GameObject dataSyncPanel;

	public loadingCircle dataSyncCircle;

	public UILabel dataSyncInfo;

	public levelSystem levelSystem;

	/// <summary>
	/// Set only after a session start reply arrives without a network error, so RozpoczecieSesji
	/// runs its request at most once per successful session.
	/// </summary>
	public bool sessionInProgress;

	/// <summary>
	/// Every entry receives credit and cash values from DataSync and GetBalance, so the array must
	/// contain no null entries.
	/// </summary>
	public cashAndCreditsLevel[] cashWidget;

	/// <summary>
	/// Id of the currently cached ad impression; 0 means no ad is ready, and isAdAvailable and
	/// ShowAd test it together with cached_ad.
	/// </summary>
	public int impression_id;

	public Texture2D cached_ad;

	public UITexture dataspinAdSpace;

	public GameObject dataspinAdPanel;

	public string impressionRedirectUrl;

	/// <summary>
	/// Tracking URLs from the ad reply; the Register variants are the raw URLs with the impression
	/// id appended as ref_id.
	/// </summary>
	public string tuneRawClickURL;

	public string tuneRawImpressionURL;

	public string tuneRegisterImpressionURL;

	public string tuneRegisterClickURL;

	/// <summary>
	/// Prefixes backend messages with "DS: " so they can be told apart in the console output.
	/// </summary>
	public static void log(string msg) {
		DebugToConsoleC.log("DS: " + msg);
	}

	/// <summary>
	/// Returns one quoted key and quoted value pair; type 1 adds a trailing comma for a field that
	/// is followed by another, and any other value leaves it off for the last field, e.g. ("uid",
	/// "42", 1) gives "uid" : "42", with the comma. The value is inserted as is, so it must not
	/// contain quotes.
	/// </summary>
	public static string CreateJson(string pref, string value, int type) {
		string result = null;
		result = "\"" + pref + "\"" + " : " + "\"" + value + "\"";
		if (type == 1)
			result += ",";
		return result;
	}

	/// <summary>
	/// Same as the string overload but writes the number without quotes, e.g. ("screen_width",
	/// 1080, 0) gives "screen_width" : 1080.
	/// </summary>
	public static string CreateJson(string pref, int value, int type) {
		string result = null;
		result = "\"" + pref + "\"" + " : " + value.ToString();
		if (type == 1)
			result += ",";
		return result;
	}

	/// <summary>
	/// Registers the advertising id with the backend unless the id is "-1", which is skipped.
	/// </summary>
	public void OnGetAdvertisingId(string id) {
		Debug.Log("Id retrieved: " + id);
		if (id != "-1")
			StartCoroutine(RegisterAdID(id));
	}

	/// <summary>
	/// Chooses the backend host from a stored flag before any request is built, then starts the uid
	/// and session chain; the host must be set first because every request reads baseDataspinUrl
	/// when it is built.
	/// </summary>
	public void Start() {
		if (PlayerPrefs.GetInt("vr3") == 465726)
			baseDataspinUrl = "http://vr3.dataspin.io/entrypoint.php?data=";
		else
			baseDataspinUrl = "http://vr2.dataspin.io/entrypoint.php?data=";
		StartCoroutine(GetUid());
		elgibleForCredits = 0;
		// For example day 45 yields "45_" followed by the year, so the key changes every day.
		data = DateTime.Now.DayOfYear + "_" + DateTime.Now.Year;
	}

	/// <summary>
	/// Returns the longer screen side in density-independent units, taking 160 dpi as the base,
	/// e.g. a 1920 pixel height at 480 dpi gives 1920 / 480 * 160 = 640.
	/// </summary>
	public float GetDeviceDP() {
		return Screen.width <= Screen.height ? Screen.height / Screen.dpi * 160 : Screen.width / Screen.dpi * 160;
	}

	/// <summary>
	/// Sends device and screen details to obtain a numeric uid, stores it in PlayerPrefs under
	/// "uid" and on success starts the session; all later requests read that stored uid.
	/// </summary>
	public IEnumerator GetUid() {
		log("getting uid... systemdev id: " + SystemInfo.deviceUniqueIdentifier);
		string js = null;
		js = "{";
		js += CreateJson("action", "getuid", 1);
		js += CreateJson("screen_width", Screen.width, 1);
		js += CreateJson("screen_height", Screen.height, 1);
		// Screen.dpi is 0 when the device does not report it, so the dpi fields are only sent for
		// a positive value, which also keeps GetDeviceDP from dividing by zero.
		if (Screen.dpi > 1) {
			js += CreateJson("screen_dpi", (int) Screen.dpi, 1);
			// Scaled by 100 before the int cast to keep two decimals, e.g. 640.5 becomes 64050.
			js += CreateJson("screen_dp", (int) (GetDeviceDP() * 100), 1);
		}
		js += CreateJson("device_id", SystemInfo.deviceUniqueIdentifier, 1);
		js += CreateJson("device_type", SystemInfo.deviceModel, 1);
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("gcm"))) {
			js += CreateJson("GCM_device_id", PlayerPrefs.GetString("gcm"), 1);
			Debug.Log("GCM_device_id: " + PlayerPrefs.GetString("gcm"));
		}
		js += CreateJson("ip", "auto", 1);
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("playerId")))
			js += CreateJson("gpuid", PlayerPrefs.GetString("playerId"), 1);
		js += CreateJson("av", version.ToString(), 1);
		// The last field uses type 0 so the object closes without a trailing comma.
		js += CreateJson("platform", "a", 0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			log("uid get failed");
			Debug.Log(w.error);
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 0) {
				log("uid set!");
				PlayerPrefs.SetInt("uid", (int) parsed.getNumber("uid"));
				// Started by name, so the running session start can also be stopped by that name.
				StartCoroutine("RozpoczecieSesji");
			} else {
				log("uid get failed");
				Debug.Log("failed to get uid: " + w.text);
			}
		}
	}

	/// <summary>
	/// Starts a session once per run: without a stored uid it goes back to GetUid, otherwise it
	/// sends an appdata request and on success stores the session id and starts the follow-up
	/// requests.
	/// </summary>
	public IEnumerator RozpoczecieSesji() {
		if (!sessionInProgress) {
			log("session start...");
			if (PlayerPrefs.GetInt("uid") == 0) {
				StartCoroutine(GetUid());
			} else {
				string j = null;
				j = "{";
				j += CreateJson("action", "appdata", 1);
				j += CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 1);
				j += CreateJson("av", version.ToString(), 0);
				j += "}";
				string url = baseDataspinUrl;
				url += DS_Encrypt.scrambleJson(j);
				WWW w = new WWW(url);
				yield return w;
				if (!string.IsNullOrEmpty(w.error)) {
					// A network failure returns before sessionInProgress is set, so a later call
					// can try again.
					yield break;
				} else {
					log("sess started");
					Debug.Log("Session started");
					sessionInProgress = true;
					// Przetworzenie must run before ZakonczenieSesji, which sends the stored
					// sessid.
					Przetworzenie(w.text);
					StartCoroutine(isElgibleForCredits());
					StartCoroutine(GetBalance());
					// GetPrices is reached by SendMessage, so a component on this GameObject must
					// handle it.
					gameObject.SendMessage("GetPrices");
					StartCoroutine(GetAd());
				}
			}
		}
	}

	/// <summary>
	/// Decides elgibleForCredits from the coin amount reply: error_code 1 with device_id 0 or
	/// error_code 0 with purchases_no equal to "0" give 1, other replies in those two codes give 0,
	/// and any other code or a network error leaves the value unchanged.
	/// </summary>
	public IEnumerator isElgibleForCredits() {
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "getcoinsamount", 1);
		js += CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 1) {
				if (parsed.getNumber("device_id") == 0)
					elgibleForCredits = 1;
				else
					elgibleForCredits = 0;
			} else if (parsed.getNumber("error_code") == 0) {
				if (parsed.getString("purchases_no") == "0")
					elgibleForCredits = 1;
				else
					elgibleForCredits = 0;
			}
		}
	}

	/// <summary>
	/// Replays one stored request, where message[0] is its index as text and message[1] the full
	/// URL; the request is removed on success and on the two replies that cannot succeed later, and
	/// otherwise stays stored for another attempt.
	/// </summary>
	public IEnumerator executeRequestFromTape(string[] message) {
		bool a = true;
		WWW w = new WWW(message[1]);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("tape: server unreachable, storing request for later");
			// Network failures leave the request in place so it is retried the next time it is
			// replayed.
			gameObject.SendMessage("reportUnsuccesfulRequest");
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			Debug.Log(w.text);
			if (parsed.getNumber("error_code") == 0) {
				Debug.Log("tape: request successfuly executed!");
				gameObject.SendMessage("removeRequest", System.Convert.ToInt32(message[0]));
			} else {
				Debug.Log("tape: something went wrong with following request: " + message[1]);
				gameObject.SendMessage("reportUnsuccesfulRequest");
				// Comparing Contains with a local true is the same as testing Contains alone; a
				// reply flagged this way is dropped because resending the same URL would fail the
				// same way.
				if (parsed.getString("json_error").Contains("Blad skladni.") == a) {
					Debug.Log("request from tape is badly constructed! Deleting!");
					gameObject.SendMessage("removeRequest", System.Convert.ToInt32(message[0]));
				} else if (parsed.getString("message") == "NO UID") {
					Debug.Log("request from without UID! removing");
					gameObject.SendMessage("removeRequest", System.Convert.ToInt32(message[0]));
				}
			}
		}
	}

	/// <summary>
	/// Reconciles the local cash value with the server's B coin total: the larger side wins,
	/// pulling the server value down to local storage or sending the difference up as added coins,
	/// while isManual controls whether the sync panel shows progress and results.
	/// </summary>
	public IEnumerator DataSync(bool isManual) {
		if (isManual) {
			((UIPanel) dataSyncPanel.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(dataSyncPanel, 0.5f, 1f);
			dataSyncCircle.Hejka();
		}
		int total_coins_b = default(int);
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			string url = baseDataspinUrl;
			string js = "{";
			js += CreateJson("action", "getcoinsamount", 1);
			js += CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 0);
			js += "}";
			url += DS_Encrypt.scrambleJson(js);
			WWW w = new WWW(url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				dataSyncInfo.text = "there was a network related problem, please check your internet connection and try again later";
				if (isManual) {
					dataSyncCircle.Stop();
					yield return new WaitForSeconds(3);
					TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
				}
				yield break;
			} else {
				json parsed = json.fromString(w.text);
				Debug.Log(w.text);
				if (parsed.getNumber("error_code") == 0) {
					// The totals arrive as strings and are parsed with the invariant culture so a
					// decimal point reads the same on every device locale; the fraction is dropped
					// by the int cast.
					total_coins_b = (int) float.Parse(parsed.getString("total_coins_B"),
						CultureInfo.InvariantCulture.NumberFormat);
					// Credit parsing is wrapped so a bad total_coins value only logs an error and
					// the cash reconciliation below still runs.
					try {
						int total_credits = default(int);
						total_credits = (int) float.Parse(parsed.getString("total_coins"),
							CultureInfo.InvariantCulture.NumberFormat);
						foreach (cashAndCreditsLevel cash in cashWidget)
							cash.SetCredits(total_credits);
					} catch (Exception e) {
						Debug.Log("Couldn't set credits! Info below...");
						Debug.LogException(e, this);
					}
					Debug.Log("stan sucessfully get: " + total_coins_b);
				} else {
					if (isManual) {
						dataSyncInfo.text = "there was a uncommon problem, please try again later";
						dataSyncCircle.Stop();
						yield return new WaitForSeconds(3);
						TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
					}
					yield break;
				}

				int kasa = default(int);
				// Abs makes a stored negative value count as positive, e.g. -200 is compared as
				// 200.
				kasa = Mathf.Abs(CryptoPlayerPrefs.GetInt("cash"));
				yield return new WaitForSeconds(0.5f);
				// Local below server: the server total is copied into local storage, e.g. local
				// 300 and server 500 store 500.
				if (kasa < total_coins_b) {
					foreach (cashAndCreditsLevel cash in cashWidget)
						cash.SetVS(kasa);
					Debug.Log("za malo lokalnie");
					CryptoPlayerPrefs.SetInt("cash", total_coins_b);
				} else if (kasa == total_coins_b) {
					Debug.Log("rowno");
					foreach (cashAndCreditsLevel cash in cashWidget)
						cash.SetVS(kasa);
				} else {
					foreach (cashAndCreditsLevel cash in cashWidget)
						cash.SetVS(kasa);
					Debug.Log("za malo serverowo");
					Debug.Log("lokalnie: " + kasa + ", server: " + total_coins_b);
					url = baseDataspinUrl;
					js = "{";
					js += CreateJson("action", "addcoins", 1);
					js += CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 1);
					js += CreateJson("coins", Mathf.Abs(kasa - total_coins_b).ToString(), 1);
					js += CreateJson("source", "GAME", 0);
					js += "}";
					url += DS_Encrypt.scrambleJson(js);
					WWW ww = new WWW(url);
					yield return ww;
					if (!string.IsNullOrEmpty(ww.error)) {
						if (isManual) {
							dataSyncInfo.text = "there was a network related problem, please check your internet connection and try again later";
							dataSyncCircle.Stop();
							yield return new WaitForSeconds(3);
							TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
						}
						yield break;
					} else {
						parsed = json.fromString(ww.text);
						if (parsed.getNumber("error_code") == 0) {
							if (isManual) {
								print("DS addbalance success!: " + ww.text);
								dataSyncInfo.text = "success!";
								dataSyncCircle.Stop();
								TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
							}
							// lastSync is only stamped when the upload succeeds; the other
							// branches leave it unchanged.
							PlayerPrefs.SetInt("lastSync", (int) GetUnixTime());
						} else {
							if (isManual) {
								dataSyncInfo.text = "there was a uncommon problem, please try again later";
								dataSyncCircle.Stop();
								yield return new WaitForSeconds(3);
								TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
							}
						}
					}
				}
				// The local-above-server branch already closed the panel itself, so this closes it
				// only when no upload was needed.
				if (isManual && kasa <= total_coins_b) {
					dataSyncInfo.text = "success!";
					dataSyncCircle.Stop();
					TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
				}
			}
		} else {
			if (isManual) {
				dataSyncInfo.text = "please check your internet connection";
				dataSyncCircle.Stop();
				yield return new WaitForSeconds(3);
				TweenAlpha.Begin(dataSyncPanel, 0.5f, 0);
			}
		}
	}

	/// <summary>
	/// Uploads the local cash and every upgrade level as item purchases, running the requests side
	/// by side, and for a manual save shows their combined progress until all of them finish or one
	/// fails.
	/// </summary>
	public IEnumerator CloudSave(bool isManual) {
		bool a = true;
		saveProgress = 0;
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (isManual == a) {
				((UIPanel) cloudSaveSuccessPanel.GetComponent(typeof(UIPanel))).enabled = true;
				TweenAlpha.Begin(cloudSaveSuccessPanel, 0.5f, 1f);
				cloudSaveInfoLabel.text = "your progress in being saved";
			}
			// Each SKU is a prefix plus the current level from mainSteering, e.g. slowmo_level 3
			// is sent as "slomo_3".
			StartCoroutine(SaveCoins(CryptoPlayerPrefs.GetInt("cash"), "GAME", "true"));
			StartCoroutine(SaveItem("inv_" + mainSteering.immune_level, 1));
			StartCoroutine(SaveItem("slomo_" + mainSteering.slowmo_level, 1));
			StartCoroutine(SaveItem("bonus_" + mainSteering.points_level, 1));
			StartCoroutine(SaveItem("spawn_" + mainSteering.freq_level, 1));
			StartCoroutine(SaveItem("acc_" + mainSteering.accel_level, 1));
			StartCoroutine(SaveItem("erate_" + mainSteering.event_level, 1));
			StartCoroutine(SaveItem("epoints_" + mainSteering.event_b_level, 1));
			StartCoroutine(SaveItem("combot_" + mainSteering.comboWait_level, 1));
			StartCoroutine(SaveItem("near_" + mainSteering.nearMiss_level, 1));
			// After a short pause the cash is sent again, making eleven requests that each add 0.1
			// to saveProgress.
			yield return new WaitForSeconds(0.8f);
			StartCoroutine(SaveCoins(CryptoPlayerPrefs.GetInt("cash"), "GAME", "true"));
			if (isManual == a) {
				// The loop ends once saveProgress passes 1 after all requests succeed, or at once
				// when a failure sets it to negative infinity; a request that never returns keeps
				// the loop running.
				while (saveProgress >= 0 && saveProgress <= 1) {
					cloudSaveInfoLabel.text = "progress: " + saveProgress * 100 + "%";
					yield return new WaitForSeconds(0.1f);
				}
				cloudSaveInfoLabel.text = saveProgress < 0 ? "check internet connection" : "save complete";
				((UIPanel) cloudSaveSuccessPanel.GetComponent(typeof(UIPanel))).enabled = true;
				TweenAlpha.Begin(cloudSaveSuccessPanel, 0.5f, 0);
				// lastSaveDate is stamped after a manual save whether it ended in success or in
				// failure.
				PlayerPrefs.SetInt("lastSaveDate", (int) GetUnixTime());
			}
		} else {
			if (isManual == a) {
				cloudSaveInfoLabel.text = "check internet connection";
				StartCoroutine(PingPongTween.AlphaTween(cloudSaveSuccessPanel, 0.5f, 2, 1, 0));
			}
		}
	}

	/// <summary>
	/// Downloads purchased items, the B coin total and the travelled distance in three requests in
	/// turn and fills the level fields, coins_b and lLevel, then shows them on the progress panel;
	/// any network error stops the chain and hides the loading circle.
	/// </summary>
	public IEnumerator CloudLoad() {
		string url = null;
		string js = null;
		WWW get = null;
		json json = null;
		int player_level = default(int);
		string itemNoFull = null;
		int pos = default(int);
		string itemName = null;
		string itemLevelString = null;
		int itemLevel = default(int);
		int distance_travelled = default(int);
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			progressLoading.Hejka();
			url = baseDataspinUrl;
			js = "{";
			js += CreateJson("action", "getappitems", 1);
			js += CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 1);
			js += CreateJson("with_purchases", "1", 0);
			js += "}";
			url += DS_Encrypt.scrambleJson(js);
			get = new WWW(url);
			yield return get;
			if (!string.IsNullOrEmpty(get.error)) {
				progressLoading.Stop();
				yield break;
			} else {
				print("prices: " + get.text);
				json = json.fromString(get.text);
				purchasesArray = json.getArray("purchases");
				player_level = 0;
				// player_level is used here only as the index into the purchases array.
				while (player_level < purchasesArray.length()) {
					json next = purchasesArray.getObject(player_level);
					itemNoFull = next.getString("internal_id");
					// internal_id is split at its first underscore into a name and a suffix, e.g.
					// "slomo_3" gives name "slomo" and level 3, while "rave_module" sets the
					// rave_module flag; ids without an underscore are skipped without a log.
					pos = itemNoFull.IndexOf("_");
					if (pos > -1) {
						itemName = itemNoFull.Substring(0, pos);
						Debug.Log("sku: " + itemName);
						itemLevelString = itemNoFull.Substring(pos + 1,
							(itemNoFull).Length - pos - 1);
						Debug.Log("level: " + itemLevelString);
						// Module flags are written to storage right away, while numeric levels
						// only go to fields until LoadProgress writes them.
						if (itemLevelString == "module") {
							if (itemName == "3d")
								CryptoPlayerPrefs.SetInt("3d_module", 1);
							else if (itemName == "rave")
								CryptoPlayerPrefs.SetInt("rave_module", 1);
							else if (itemName == "score")
								CryptoPlayerPrefs.SetInt("score_module", 1);
							else if (itemName == "shield")
								CryptoPlayerPrefs.SetInt("shield_module", 1);
							else if (itemName == "experience")
								CryptoPlayerPrefs.SetInt("experience_module", 1);
							else if (itemName == "harvest")
								CryptoPlayerPrefs.SetInt("harvest_module", 1);
						} else if (int.TryParse(itemLevelString, out itemLevel)) {
							// Names not in the list below are ignored; a level field whose item is
							// absent from the reply keeps its earlier value.
							itemLevel = int.Parse(itemNoFull.Substring(pos + 1,
								(itemNoFull).Length - pos - 1));
							if (itemName == "inv")
								immune_level = itemLevel;
							else if (itemName == "slomo")
								slowmo_level = itemLevel;
							else if (itemName == "spawn")
								freq_level = itemLevel;
							else if (itemName == "erate")
								event_level = itemLevel;
							else if (itemName == "epoints")
								event_b_level = itemLevel;
							else if (itemName == "bonus")
								points_level = itemLevel;
							else if (itemName == "near")
								nearMiss_level = itemLevel;
							else if (itemName == "combot")
								comboWait_level = itemLevel;
							else if (itemName == "acc")
								accel_level = itemLevel;
						} else
							Debug.Log("unsupported item: " + itemName + " : " + itemLevelString);
					}
					player_level = player_level + 1;
				}

				js = "{";
				url = baseDataspinUrl;
				js += CreateJson("action", "getcoinsamount", 1);
				js += AddUidInfo(0);
				js += "}";
				url += DS_Encrypt.scrambleJson(js);
				get = new WWW(url);
				yield return get;
				if (!string.IsNullOrEmpty(get.error)) {
					print("DS Error: " + get.error);
					progressLoading.Stop();
					yield break;
				} else {
					json = json.fromString(get.text);
					// The B coin total becomes the cash value that LoadProgress will store.
					coins_b = (int) float.Parse(json.getString("total_coins_B"), CultureInfo.InvariantCulture.NumberFormat);
					url = baseDataspinUrl;
					js = "{";
					js += CreateJson("action", "scores", 1);
					js += AddUidInfo();
					js += CreateJson("et", GetUnixTime().ToString(), 0);
					js += "}";
					url += DS_Encrypt.scrambleJson(js);
					get = new WWW(url);
					yield return get;
					if (!string.IsNullOrEmpty(get.error)) {
						print("DS Error: " + get.error);
						progressLoading.Stop();
						yield break;
					} else {
						json = json.fromString(get.text);
						distance_travelled = (int) json.getNumber("distance");
						// levelSystem.SetLevel turns the returned distance into the level shown
						// and later stored.
						lLevel = levelSystem.SetLevel(distance_travelled);
						Debug.Log("distance travelled: " + distance_travelled + ", level: " + lLevel);
						progressLoading.Stop();
						TweenAlpha.Begin(progressLoadPanel, 0.5f, 1f);
						// Marks the progress panel as active for escapeHW.
						escapeHW.activePanel = 82;
						((UIPanel) progressLoadPanel.GetComponent(typeof(UIPanel))).enabled = true;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text =
							"invulnerability level: " + immune_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\nslow motion level: " + slowmo_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\nbonus spawn level: " + freq_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\nevent frequency level: " + event_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text += "\nevent points level: " +
						                                                               event_b_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text += "\nbonus points level: " +
						                                                               points_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\nnear miss level: " + nearMiss_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\ncombo time level: " + comboWait_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text += "\nacceleration level: " +
						                                                               accel_level;
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\ncash: " + przecinek.Dodaj(coins_b) + " V$";
						((UILabel) progressInfo.GetComponent(typeof(UILabel))).text +=
							"\nlevel: " + lLevel.ToString();
					}
				}
			}
		} else {
			cloudSaveInfoLabel.text = "check internet connection";
			StartCoroutine(PingPongTween.AlphaTween(cloudSaveSuccessPanel, 0.5f, 2, 1, 0));
		}
	}

	/// <summary>
	/// Writes the values read by CloudLoad into storage, then waits, fades the camera out and loads
	/// the "gra" scene; run before CloudLoad completes, it stores whatever the fields already hold.
	/// </summary>
	public IEnumerator LoadProgress() {
		progressLoading_2.Hejka();
		CryptoPlayerPrefs.SetInt("immune_level", immune_level);
		CryptoPlayerPrefs.SetInt("slowmo_level", slowmo_level);
		CryptoPlayerPrefs.SetInt("freq_level", freq_level);
		// The storage keys differ from some field names: event_level is stored as "event_f_level"
		// and comboWait_level as "comboTime_level".
		CryptoPlayerPrefs.SetInt("event_f_level", event_level);
		CryptoPlayerPrefs.SetInt("event_b_level", event_b_level);
		CryptoPlayerPrefs.SetInt("points_level", points_level);
		CryptoPlayerPrefs.SetInt("comboTime_level", comboWait_level);
		CryptoPlayerPrefs.SetInt("nearMiss_level", nearMiss_level);
		CryptoPlayerPrefs.SetInt("accel_level", accel_level);
		CryptoPlayerPrefs.SetInt("cash", coins_b);
		PlayerPrefs.SetInt("player_level", lLevel);
		yield return new WaitForSeconds(3);
		progressLoading_2.Stop();
		iTween.CameraFadeAdd();
		Hashtable cameraFlush = new Hashtable();
		cameraFlush.Add("amount", 0);
		cameraFlush.Add("time", 1);
		cameraFlush.Add("ignoretimescale", true);
		iTween.CameraFadeTo(cameraFlush);
		Application.LoadLevel("gra");
	}

	/// <summary>
	/// Sends the closing appdata request with the stored session id; it does not clear
	/// sessionInProgress.
	/// </summary>
	public IEnumerator ZakonczenieSesji() {
		log("ending sess...");
		string url = baseDataspinUrl;
		string js = null;
		js = "{";
		js += CreateJson("action", "appdata", 1);
		js += AddUidInfo();
		js += CreateJson("sid", PlayerPrefs.GetInt("sessid").ToString(), 1);
		js += CreateJson("GCM_device_id", PlayerPrefs.GetString("gcm"), 1);
		js += CreateJson("av", version.ToString(), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			yield break;
		} else {
			log("sess ended!");
		}
	}

	/// <summary>
	/// Posts a finished race with the current Unix time; a network error or a nonzero error_code
	/// stores the finished URL, so a replay later sends the same payload with the original time.
	/// </summary>
	public static IEnumerator PostRace(int score, int distance) {
		log("posting score...");
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "scores", 1);
		js += AddUidInfo();
		js += CreateJson("et", GetUnixTime().ToString(), 1);
		js += CreateJson("s", score.ToString(), 1);
		js += CreateJson("d", distance.ToString(), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		print(url);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			SaveRequest(url);
			log("postscore error");
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 0) {
				print("DS postrace sucess!: " + w.text);
				log("score posted!");
			} else {
				log("postscore error!");
				SaveRequest(url);
			}
		}
	}

	/// <summary>
	/// Lets static coroutines queue a request by sending addRequest to the GameObject named
	/// DataspinManager; GameObject.Find returns null when no object has that name, so the call then
	/// throws.
	/// </summary>
	public static void SaveRequest(string url) {
		GameObject.Find("DataspinManager").SendMessage("addRequest", url);
	}

	/// <summary>
	/// Registers an event with a parameter; id 1 sends nothing, and failures are neither stored nor
	/// retried.
	/// </summary>
	public static IEnumerator CustomEvent(int id, int param) {
		if (id != 1) {
			string url = baseDataspinUrl;
			string js = "{";
			js += CreateJson("action", "register_event", 1);
			js += AddUidInfo();
			js += CreateJson("id", id.ToString(), 1);
			js += CreateJson("param", param.ToString(), 0);
			js += "}";
			url += DS_Encrypt.scrambleJson(js);
			WWW w = new WWW(url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				yield break;
			}
		}
	}

	/// <summary>
	/// Registers an event without a parameter; id 1 sends nothing, a reply with a nonzero
	/// error_code is stored for replay, and a network error is dropped.
	/// </summary>
	public static IEnumerator CustomEvent(int id) {
		if (id != 1) {
			log("sending customevent: " + id);
			string url = baseDataspinUrl;
			string js = "{";
			js += CreateJson("action", "register_event", 1);
			js += AddUidInfo();
			js += CreateJson("id", id.ToString(), 0);
			js += "}";
			url += DS_Encrypt.scrambleJson(js);
			WWW w = new WWW(url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				yield break;
			} else {
				json parsed = json.fromString(w.text);
				if (parsed.getNumber("error_code") != 0) {
					SaveRequest(url);
				}
			}
		}
	}

	/// <summary>
	/// Instance form of CustomEvent(int) that has no id 1 check.
	/// </summary>
	public IEnumerator _CustomEvent(int id) {
		log("sending customevent: " + id);
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "register_event", 1);
		js += AddUidInfo();
		js += CreateJson("id", id.ToString(), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") != 0) {
				SaveRequest(url);
			}
		}
	}

	/// <summary>
	/// Sends event id 666 built from a list that needs at least seven entries: index 0 goes to
	/// param, 1 to duration and 2 to 6 to param2 to param6, so a shorter list throws.
	/// </summary>
	public IEnumerator _NvidiaCustomEvent(System.Collections.Generic.List<string> container) {
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "register_event", 1);
		js += AddUidInfo();
		js += CreateJson("id", "666", 1);
		js += CreateJson("param", container[0], 1);
		js += CreateJson("param2", container[2], 1);
		js += CreateJson("param3", container[3], 1);
		js += CreateJson("param4", container[4], 1);
		js += CreateJson("param5", container[5], 1);
		js += CreateJson("param6", container[6], 1);
		js += CreateJson("duration", container[1], 0);
		js += "}";
		Debug.Log("Nvidia analytics - Caught: " + container[2] + ", Shown: " + container[0] + ", V$: " + container[3] +
		          ", CR: " + container[4] + ", Duration: " + container[1] + "/" + container[5] + ", Spawned: " +
		          container[6]);
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("Err!");
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") != 0) {
				Debug.Log("Err!");
				SaveRequest(url);
			} else
				Debug.Log("Submitted!");
		}
	}

	/// <summary>
	/// Uid field with a trailing comma, for use before further fields.
	/// </summary>
	public static string AddUidInfo() {
		string result = null;
		result = CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 1);
		return result;
	}

	/// <summary>
	/// Uid field whose trailing comma is chosen by i as in CreateJson, e.g. 0 when uid is the last
	/// field.
	/// </summary>
	public static string AddUidInfo(int i) {
		string result = null;
		result = CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), i);
		return result;
	}

	/// <summary>
	/// Reads credits and invitation count, stores them, updates the widgets and the invitesCount
	/// label if present, and only then asks openTape to replay stored requests; a network error or
	/// a parse exception ends it before openTape is sent.
	/// </summary>
	public IEnumerator GetBalance() {
		log("getting balance...");
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "getcoinsamount", 1);
		js += AddUidInfo(0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			log("getbalance_err");
			print("DS getbalance error: " + w.error);
			yield break;
		} else {
			log("balance get success");
			json parsed = json.fromString(w.text);
			int total_coins = default(int);
			total_coins = (int) float.Parse(parsed.getString("total_coins"), CultureInfo.InvariantCulture.NumberFormat);
			int invs = default(int);
			invs = (int) float.Parse(parsed.getString("invitations"), CultureInfo.InvariantCulture.NumberFormat);
			// The key carries the data suffix, e.g. "friendsInvited" followed by the day and year
			// string, so each day keeps its own count.
			PlayerPrefs.SetInt("friendsInvited" + data, invs);
			CryptoPlayerPrefs.SetInt("c", total_coins);
			foreach (cashAndCreditsLevel cash in cashWidget)
				cash.SetCredits(total_coins);
			GameObject invitesGameObject = null;
			invitesGameObject = GameObject.Find("invitesCount");
			if (invitesGameObject != null)
				((UILabel) invitesGameObject.GetComponent(typeof(UILabel))).text = invs.ToString();
			gameObject.SendMessage("openTape");
		}
	}

	/// <summary>
	/// Reports a coin pack purchase; the "f0" format sends the timestamp as whole seconds, and
	/// failures of either kind are stored for replay.
	/// </summary>
	public static IEnumerator AddBalance(string coinpack_id, string source) {
		log("addbalance: " + coinpack_id + "_" + source);
		Debug.Log("purchasing " + coinpack_id + " pack");
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "coinpackpurchased", 1);
		js += CreateJson("coinpack_id", coinpack_id, 1);
		js += CreateJson("source", source, 1);
		js += CreateJson("timestamp", GetUnixTime().ToString("f0"), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			log("addbalance failed");
			SaveRequest(url);
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 0) {
				log("addbalance OK!");
				print("DS addbalance success!: " + w.text);
			} else {
				log("addbalance failed");
				SaveRequest(url);
			}
		}
	}

	/// <summary>
	/// Reports a verified coin pack purchase with its order id; purchase_token is left out when
	/// null and verificationFlag is sent as text.
	/// </summary>
	public static IEnumerator AddBalance(string coinpack_id, string source, string orderId, string purchaseToken,
		int verificationFlag) {
		log("purchased: " + coinpack_id + "_" + source);
		Debug.Log("purchasing " + coinpack_id + " pack");
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "coinpackpurchased", 1);
		js += AddUidInfo();
		js += CreateJson("coinpack_id", coinpack_id, 1);
		js += CreateJson("source", source, 1);
		js += CreateJson("order_id", orderId, 1);
		if (purchaseToken != null)
			js += CreateJson("purchase_token", purchaseToken, 1);
		js += CreateJson("verified", verificationFlag.ToString(), 1);
		js += CreateJson("timestamp", GetUnixTime().ToString("f0"), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			log("purchase failed");
			SaveRequest(url);
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 0) {
				log("purchase OK!");
				print("DS addbalance success!: " + w.text);
			} else {
				log("purchase failed!");
				SaveRequest(url);
			}
		}
	}

	/// <summary>
	/// Reports a bought item and stores the request for replay when it fails.
	/// </summary>
	public static IEnumerator PurchaseItem(string sku, int quantity) {
		log("purchaseitem: " + sku);
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "purchaseitem", 1);
		js += CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 1);
		js += CreateJson("iid", sku, 1);
		js += CreateJson("quantity", quantity.ToString(), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			log("purchaseitem_err");
			SaveRequest(url);
			yield break;
		} else {
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 0) {
				print("DS purchase success!: " + w.text);
				log("purchaseitem OK!");
			} else {
				log("purchaseitem_err!");
				SaveRequest(url);
			}
		}
	}

	/// <summary>
	/// Cloud save form of PurchaseItem: instead of storing failures it feeds the shared
	/// saveProgress counter, adding 0.1 on a reply or setting negative infinity on a network error.
	/// </summary>
	public IEnumerator SaveItem(string sku, int quantity) {
		log("saving purchase: " + sku);
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "purchaseitem", 1);
		js += AddUidInfo();
		js += CreateJson("iid", sku, 1);
		js += CreateJson("quantity", quantity.ToString(), 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			// Negative infinity stays negative however many 0.1 steps other requests add
			// afterwards, so one failure marks the whole save as failed.
			saveProgress = float.NegativeInfinity;
			yield break;
		} else {
			Debug.Log("item " + sku + " saved. info: " + w.text);
			saveProgress += 0.1f;
		}
	}

	/// <summary>
	/// Adds coins to the server balance; zero or negative amounts send nothing, and failures are
	/// stored for replay.
	/// </summary>
	public static IEnumerator AddCoins(int coins, string source, string asTotal) {
		if (coins > 0) {
			log("addcoins: " + coins + "_" + source);
			string url = baseDataspinUrl;
			string js = "{";
			js += CreateJson("action", "addcoins", 1);
			js += AddUidInfo();
			js += CreateJson("coins", coins.ToString(), 1);
			js += CreateJson("source", source, 0);
			js += "}";
			url += DS_Encrypt.scrambleJson(js);
			WWW w = new WWW(url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				log("addcoins err");
				SaveRequest(url);
				yield break;
			} else {
				json parsed = json.fromString(w.text);
				if (parsed.getNumber("error_code") == 0) {
					print("DS addcoins success!: " + w.text);
					log("addcoins OK!");
				} else {
					log("addcoins err!");
					SaveRequest(url);
				}
			}
		}
	}

	/// <summary>
	/// Sends the cash value with the astotal flag, and reports to saveProgress the same way as
	/// SaveItem.
	/// </summary>
	public IEnumerator SaveCoins(int coins, string source, string asTotal) {
		string url = baseDataspinUrl;
		string js = "{";
		js += CreateJson("action", "addcoins", 1);
		js += AddUidInfo();
		js += CreateJson("coins", coins.ToString(), 1);
		js += CreateJson("source", source, 1);
		js += CreateJson("astotal", asTotal, 0);
		js += "}";
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			print("Error: " + w.error);
			saveProgress = float.NegativeInfinity;
			yield break;
		} else {
			Debug.Log("cash saved. info: " + w.text);
			saveProgress += 0.1f;
		}
	}

	/// <summary>
	/// Links the stored player id to the uid when one is stored; errors are only logged.
	/// </summary>
	public static IEnumerator RegisterID() {
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("playerId"))) {
			log("gpgs register...");
			string js = "{";
			js += CreateJson("action", "register_gplus_user_id", 1);
			js += AddUidInfo();
			js += CreateJson("gpuid", PlayerPrefs.GetString("playerId"), 0);
			js += "}";
			string url = baseDataspinUrl;
			url += DS_Encrypt.scrambleJson(js);
			WWW w = new WWW(url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				log("gpgs register err");
				yield break;
			} else {
				log("gpgs register OK");
			}
		}
	}

	/// <summary>
	/// Stores the advertising id for the current uid; the reply is only logged.
	/// </summary>
	public IEnumerator RegisterAdID(string adid) {
		string js = "{";
		js += CreateJson("action", "update_ad_id", 1);
		js += AddUidInfo();
		js += CreateJson("adid", adid, 0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		Debug.Log("Adid registation JSON: " + js);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("adid register err" + w.error);
			yield break;
		}
		Debug.Log("adid register OK, " + w.text);
	}

	/// <summary>
	/// Asks for an ad and, when the reply holds an impression, keeps its id, target link and
	/// tracking URLs, then downloads the image into cached_ad and fits the ad texture to it.
	/// </summary>
	public IEnumerator GetAd() {
		bool l = true;
		Debug.Log("Get Ads");
		string js = "{";
		js += CreateJson("action", "get_ad", 1);
		js += AddUidInfo(0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		Debug.Log(js + " | " + w.url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("Get Ads errpr: " + w.error);
			log("add retrieved err");
			yield break;
		} else {
			Debug.Log("Get Ads OK: " + w.text);
			json parsed = json.fromString(w.text);
			if (parsed.getNumber("error_code") == 0) {
				Debug.Log("Get Ads code OK!");
				if (parsed.has("impression") == l) {
					parsed = parsed.getObject("impression");
					string ad_url = parsed.getString("ad_link");
					impression_id = (int) parsed.getNumber("impression_id");
					impressionRedirectUrl = parsed.getString("target_link");
					// A missing tracking URL only logs an error, and the image is still
					// downloaded.
					try {
						tuneRawClickURL = WWW.UnEscapeURL(parsed.getString("TUNE_click_url"));
						Debug.Log("1");
						tuneRawImpressionURL = WWW.UnEscapeURL(parsed.getString("TUNE_impression_url"));
						tuneRegisterClickURL = tuneRawClickURL + "&ref_id=" + impression_id;
						tuneRegisterImpressionURL = tuneRawImpressionURL + "&ref_id=" + impression_id;
					} catch (Exception e) {
						Debug.Log("Couldn parse tune urls! " + e.Message + ":" + e.StackTrace);
					}
					Debug.Log("TuneClickURL: " + tuneRegisterClickURL + ", TuneImpressionURL: " +
					          tuneRegisterImpressionURL);
					WWW get = new WWW(ad_url);
					yield return get;
					if (!string.IsNullOrEmpty(get.error)) {
						Debug.Log("Get pic error! " + get.error);
						// Clearing the texture keeps isAdAvailable false after a failed download,
						// even though impression_id is set.
						cached_ad = null;
						yield break;
					} else {
						Debug.Log("Get pic OK!");
						cached_ad = get.texture;
						dataspinAdSpace.mainTexture = cached_ad;
						// Height over width keeps the image proportions, e.g. a 600 by 300 image
						// gives 0.5, so an x scale of 400 sets the y scale to 200.
						float adAspectRatio = cached_ad.height * 1f / cached_ad.width;
						dataspinAdSpace.SendMessage("setRedirect", tuneRegisterClickURL);
						dataspinAdSpace.transform.localScale = new Vector3(dataspinAdSpace.transform.localScale.x,
							dataspinAdSpace.transform.localScale.x * adAspectRatio, 1);
					}
				}
			} else
				Debug.Log("Get Ads error: " + w.text);
		}
	}

	/// <summary>
	/// Fires a plain GET to the given URL and only logs the outcome.
	/// </summary>
	public IEnumerator SimpleGetExecute(string url) {
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
			Debug.Log("Failed to execute url: " + url);
		else
			Debug.Log("Request executed! Result: " + w.text);
	}

	/// <summary>
	/// Registers the shown impression, then pings the impression tracking URL after the backend
	/// call completes, whether or not that call failed.
	/// </summary>
	public IEnumerator RegisterImpression() {
		Debug.Log("RegisterImpression");
		string js = "{";
		js += CreateJson("action", "register_ad_impression", 1);
		js += CreateJson("impression_id", impression_id.ToString(), 0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		StartCoroutine("SimpleGetExecute", tuneRegisterImpressionURL);
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("Register Impression error: " + w.error);
			yield break;
		} else {
			Debug.Log("RegisterImpression " + w.text);
		}
	}

	/// <summary>
	/// Reports the ad as closed; only a reply clears impression_id and cached_ad, so after a
	/// network error the same ad stays available.
	/// </summary>
	public IEnumerator RegisterAdClose() {
		Debug.Log("RegisterAdClose");
		string js = "{";
		js += CreateJson("action", "register_ad_tap", 1);
		js += CreateJson("impression_id", impression_id.ToString(), 1);
		js += CreateJson("closed", "1", 0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("Register Close error: " + w.error);
			yield break;
		} else {
			Debug.Log("RegisterClose" + w.text);
			impression_id = 0;
			cached_ad = null;
		}
	}

	/// <summary>
	/// Reports a tap with closed set to 0 and clears the ad the same way as RegisterAdClose.
	/// </summary>
	public IEnumerator RegisterAdTap() {
		Debug.Log("RegisterAdClose");
		string js = "{";
		js += CreateJson("action", "register_ad_tap", 1);
		js += CreateJson("impression_id", impression_id.ToString(), 1);
		js += CreateJson("closed", "0", 0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("Register tap error: " + w.error);
			yield break;
		} else {
			Debug.Log("registertap" + w.text);
			impression_id = 0;
			cached_ad = null;
		}
	}

	/// <summary>
	/// Reads the numeric cid from the notification text and reports it as tapped, sending cid
	/// without quotes.
	/// </summary>
	public IEnumerator reportNotificationTap(string jse) {
		int cid = default(int);
		json parsed = json.fromString(jse);
		cid = (int) parsed.getNumber("cid");
		string js = "{";
		js += CreateJson("action", "notification", 1);
		js += AddUidInfo();
		js += CreateJson("type", "tapped", 1);
		js += CreateJson("cid", cid, 0);
		js += "}";
		string url = baseDataspinUrl;
		url += DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log("Register tap error: " + w.error);
			yield break;
		} else {
			Debug.Log("registertapnotification" + w.text);
		}
	}

	/// <summary>
	/// Shows the cached ad only when both an impression id and a texture exist, and registers the
	/// impression as it opens the panel.
	/// </summary>
	public void ShowAd() {
		if (impression_id != 0 && cached_ad != null) {
			StartCoroutine(RegisterImpression());
			NGUITools.SetActive(dataspinAdPanel, true);
			((UIPanel) dataspinAdPanel.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(dataspinAdPanel, 0.5f, 1f);
			dataspinAdSpace.mainTexture = cached_ad;
			this.escapeHW.SetActive(145);
		}
	}

	public bool isAdAvailable() {
		return impression_id != 0 && cached_ad != null;
	}

	/// <summary>
	/// Instance form of RegisterID with the same request.
	/// </summary>
	public IEnumerator nonStaticRegisterID() {
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("playerId"))) {
			log("gpgs register...");
			string js = "{";
			js += CreateJson("action", "register_gplus_user_id", 1);
			js += AddUidInfo();
			js += CreateJson("gpuid", PlayerPrefs.GetString("playerId"), 0);
			js += "}";
			string url = baseDataspinUrl;
			url += DS_Encrypt.scrambleJson(js);
			WWW w = new WWW(url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				log("gpgs register err");
				yield break;
			} else {
				log("gpgs register OK");
			}
		}
	}

	/// <summary>
	/// Stores the session id from a session start reply; a nonzero error_code leaves the previous
	/// sessid in place.
	/// </summary>
	public void Przetworzenie(string w) {
		json parsed = json.fromString(w);
		if (parsed.getNumber("error_code") == 0)
			PlayerPrefs.SetInt("sessid", (int) parsed.getNumber("sessid"));
	}

	public void OnApplicationQuit() {
		StartCoroutine(ZakonczenieSesji());
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC as a double including the fraction; callers cast it to int or
	/// format it with "f0".
	/// </summary>
	public static double GetUnixTime() {
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return (DateTime.UtcNow - dt).TotalSeconds;
	}

	/// <summary>
	/// Deletes the whole stored request list kept under "tape".
	/// </summary>
	public void ClearTape() {
		CryptoPlayerPrefs.DeleteKey("tape");
	}

	public void PrintTape() {
		Debug.Log(CryptoPlayerPrefs.GetString("tape", null));
	}
}
