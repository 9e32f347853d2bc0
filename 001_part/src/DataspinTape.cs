using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The request tape: a request that did not get through (SaveRequest) is kept in CryptoPlayerPrefs
/// "tape", one a line, and sent again once the balance has been read (openTape).
/// </summary>
public partial class DataspinManager {
	public void addRequest(string url) {
		stringRequests = CryptoPlayerPrefs.GetString("tape", "") + url + "\n";
		CryptoPlayerPrefs.SetString("tape", stringRequests);
		log("tape: request stored");
	}

	/// <summary>
	/// Sends the stored requests one after another; the first that fails ends the pass, and what
	/// is left waits for the next one.
	/// </summary>
	public IEnumerator openTape() {
		requests = CryptoPlayerPrefs.GetString("tape", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		requestsNumber = requests.Length;
		inProgress = true;
		for (int i = 0; i < requests.Length && inProgress; i++)
			yield return StartCoroutine(executeRequestFromTape(new string[] { i.ToString(), requests[i] }));
		inProgress = false;
	}

	public void removeRequest(int index) {
		List<string> tape = CryptoPlayerPrefs.GetString("tape", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		tape.Remove(requests[index]);
		stringRequests = string.Concat(tape.Select(r => r + "\n"));
		CryptoPlayerPrefs.SetString("tape", stringRequests);
		requestsNumber--;
	}

	public void reportUnsuccesfulRequest() {
		inProgress = false;
		log("tape: " + requestsNumber + " requests kept for later");
	}
}
