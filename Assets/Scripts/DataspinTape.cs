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
	/// Sends the stored requests again, one after another, in the order they were stored.
	/// </summary>
	public IEnumerator openTape() {
		requests = CryptoPlayerPrefs.GetString("tape", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		requestsNumber = requests.Length;
		for (int i = 0; i < requests.Length; i++)
			yield return StartCoroutine(executeRequestFromTape(new string[] { i.ToString(), requests[i] }));
	}

	public void removeRequest(int index) {
		List<string> tape = CryptoPlayerPrefs.GetString("tape", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		tape.Remove(requests[index]);
		stringRequests = string.Concat(tape.Select(r => r + "\n"));
		CryptoPlayerPrefs.SetString("tape", stringRequests);
		requestsNumber--;
	}

	public void reportUnsuccesfulRequest() {
		log("tape: a request failed again; " + requestsNumber + " on the tape");
	}
}
