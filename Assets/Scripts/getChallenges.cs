using System.Collections;
using UnityEngine;

/// <summary>
/// Challenge results to the backend, sent like DataspinManager's requests; one that does not get
/// through goes on the request tape.
/// </summary>
[System.Serializable]
public class getChallenges : MonoBehaviour
{
	public mainSteering mainSteering;

	/// <summary>
	/// Drops whatever is still waiting for the backend.
	/// </summary>
	public virtual void Cancel()
	{
		StopAllCoroutines();
	}

	IEnumerator Send(string js, System.Action<json> then)
	{
		string url = DataspinManager.baseDataspinUrl + DS_Encrypt.scrambleJson(js);
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			DataspinManager.SaveRequest(url);
			yield break;
		}
		json parsed = json.fromString(w.text);
		if (parsed.getNumber("error_code") != 0)
		{
			DataspinManager.SaveRequest(url);
		}
		else if (then != null)
		{
			then(parsed);
		}
	}

	string Result(string action, int chid, int value)
	{
		string js = "{";
		js += DataspinManager.CreateJson("action", action, 1);
		js += DataspinManager.AddUidInfo();
		js += DataspinManager.CreateJson("chid", chid, 1);
		js += DataspinManager.CreateJson("value", value, 0);
		return js + "}";
	}

	/// <summary>
	/// The result of a seeded challenge: the metric its type picks.
	/// </summary>
	public virtual void Post(int chid, int value)
	{
		StartCoroutine(Send(Result("challenge_result", chid, value), null));
	}

	public virtual IEnumerator PostCustom(int chid, int value)
	{
		return Send(Result("custom_challenge_result", chid, value), null);
	}

	/// <summary>
	/// The result of a platform war; the answer holds both platforms' totals and the prize, which
	/// fill the domination bar.
	/// </summary>
	public virtual void PostPlatform(int chid, int value)
	{
		StartCoroutine(Send(Result("platform_challenge_result", chid, value), war => mainSteering.updateDominationBar((int)war.getNumber("score_total_ios"), (int)war.getNumber("players_no_ios"), (int)war.getNumber("score_total_android"), (int)war.getNumber("players_no_android"), (int)war.getNumber("prize"))));
	}

	/// <summary>
	/// Publishes the creator's custom challenge when the creator's run ends: its id, seed, type
	/// and prize.
	/// </summary>
	public virtual IEnumerator SendCreateCustomChallenge()
	{
		string js = "{";
		js += DataspinManager.CreateJson("action", "create_custom_challenge", 1);
		js += DataspinManager.AddUidInfo();
		js += DataspinManager.CreateJson("chid", mainSteering.multiChid, 1);
		js += DataspinManager.CreateJson("seed", mainSteering.theseed, 1);
		js += DataspinManager.CreateJson("type", mainSteering.challengeType, 1);
		js += DataspinManager.CreateJson("prize", mainSteering.customPrize, 1);
		js += DataspinManager.CreateJson("prize_type", mainSteering.customPrizeType, 0);
		js += "}";
		return Send(js, null);
	}
}
