/*
 * Drives timed gameplay effects and the pre-run power-up screen for the steering controller,
 * mostly as Unity coroutines that tween NGUI panels, labels and sprites over time. SlowMotion and
 * Immune show their panels and start the CalcSlowmo and CalcInvul countdowns by name, sharing the
 * i_slowmo/i_invul counters and the *_inprogress flags so that a repeat pickup restarts the timer
 * instead of stacking. GrabPowerup shows the power-up cells arranged by setupCells, and the Use*
 * methods spend owned stock or 2 stored credits on a power-up. Other members save run statistics
 * to PlayerPrefs, unlock Play Games achievements, and spawn sounds, camera shakes and rotations.
 */
using System;
using System.Collections;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;
using UnityScript.Lang;

public partial class mainSteering : LGC
{
	/// <summary>
	/// Turns joint 1 degree every 0.01 s for 180 steps, waits 8 s, and only if play_count still
	/// equals the passed plays value does it finish the event. Because plays is compared against
	/// play_count, a coroutine left over from an earlier play does nothing after the wait.
	/// </summary>
	public virtual IEnumerator CamInvert(int plays)
	{
		int i;
		for (i = 0; i < 180; i++)
		{
			Vector3 eulerAngles = joint.transform.eulerAngles;
			eulerAngles.z = joint.transform.eulerAngles.z + 1;
			joint.transform.eulerAngles = eulerAngles;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(8f);
		if (plays == play_count)
		{
			StartCoroutine_Auto(EarthQuake(25));
			// This loop also adds 1 degree per step, counting i down from 180, so the camera keeps
			// turning the same way and completes a full 360-degree turn back to upright rather
			// than unwinding.
			for (; i > 0; i--)
			{
				Vector3 eulerAngles = joint.transform.eulerAngles;
				eulerAngles.z = joint.transform.eulerAngles.z + 1;
				joint.transform.eulerAngles = eulerAngles;
				yield return new WaitForSeconds(0.01f);
			}
			event_indicator = 6;
			StartCoroutine_Auto(EndEvent());
			unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_1");
		}
	}

	/// <summary>
	/// Adds 2 degrees per step for 720 steps, i.e. 1440 degrees or four full turns, which leaves
	/// the joint at its starting angle before the event ends.
	/// </summary>
	public virtual IEnumerator Twister(int plays)
	{
		int i;
		for (i = 0; i < 720; i++)
		{
			Vector3 eulerAngles = joint.transform.eulerAngles;
			eulerAngles.z = joint.transform.eulerAngles.z + 2;
			joint.transform.eulerAngles = eulerAngles;
			yield return new WaitForSeconds(0.01f);
		}
		event_indicator = 6;
		StartCoroutine_Auto(EndEvent());
	}

	/// <summary>
	/// The first pickup sets slow motion up; a pickup while one is running only restarts the
	/// countdown. In both cases the progress ring pulses to 250 and back to 210 over 0.5 s.
	/// </summary>
	public virtual IEnumerator SlowMotion()
	{
		if (is_slowmo_inprogress == 0)
		{
			i_slowmo = 0;
			slowmo_panel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			slowmo_panel.transform.localPosition = new Vector3(0f, 0f, 0f);
			((AudioSource)audio_camera.GetComponent(typeof(AudioSource))).pitch = 0.8f;
			((AudioSource)audio_camera_2.GetComponent(typeof(AudioSource))).pitch = 0.8f;
			// slowmotion 2 and a time scale of 0.5 stay in force until CalcSlowmo restores
			// slowmotion 1 and a time scale of 1.
			slowmotion = 2;
			((UIPanel)slowmo_panel.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(slowmo_panel, 0.25f, 1f);
			// Started by name so it can be stopped by name: StopCoroutine(string) only finds
			// coroutines started with a string. One still fading out is stopped first.
			StopCoroutine("CalcSlowmo");
			StartCoroutine("CalcSlowmo");
			Time.timeScale = 0.5f;
			// When the invulnerability panel is already showing, both panels are passed to
			// PrzesunPanel; Immune makes the same call in the mirror case.
			if (((UIPanel)immune_panel.GetComponent(typeof(UIPanel))).enabled)
			{
				PrzesunPanel(slowmo_panel, immune_panel);
			}
		}
		else
		{
			// i_slowmo is reset between stop and start because CalcSlowmo loops on this field;
			// without the reset the restarted countdown would resume where the old one stopped.
			StopCoroutine("CalcSlowmo");
			i_slowmo = 0;
			StartCoroutine("CalcSlowmo");
		}
		TweenScale.Begin(slowmo_progress, 0.25f, new Vector3(250f, 250f, 1f));
		yield return new WaitForSeconds(0.25f);
		TweenScale.Begin(slowmo_progress, 0.25f, new Vector3(210f, 210f, 1f));
	}

	/// <summary>
	/// Mirrors SlowMotion for invulnerability, with a sound played only when the effect begins, not
	/// when it is extended.
	/// </summary>
	public virtual IEnumerator Immune()
	{
		if (is_invul_inprogress == 0)
		{
			i_invul = 0;
			immune_panel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			immune_panel.transform.localPosition = new Vector3(0f, 0f, 0f);
			((UIPanel)immune_panel.GetComponent(typeof(UIPanel))).enabled = true;
			CreateSound(impactSound, 1f, 1 * soundVolume, 0f);
			// Collisions between layers 9 and 10 stay off until CalcInvul finishes and turns them
			// back on.
			Physics.IgnoreLayerCollision(9, 10, true);
			TweenAlpha.Begin(immune_panel, 0.25f, 1f);
			StopCoroutine("CalcInvul");
			StartCoroutine("CalcInvul");
			if (((UIPanel)slowmo_panel.GetComponent(typeof(UIPanel))).enabled)
			{
				PrzesunPanel(slowmo_panel, immune_panel);
			}
		}
		else
		{
			// Resetting i_invul before restarting gives the full duration again, because the loop
			// in CalcInvul counts this field up to 100.
			StopCoroutine("CalcInvul");
			i_invul = 0;
			StartCoroutine("CalcInvul");
		}
		TweenScale.Begin(immune_progress, 0.25f, new Vector3(250f, 250f, 1f));
		yield return new WaitForSeconds(0.25f);
		TweenScale.Begin(immune_progress, 0.25f, new Vector3(210f, 210f, 1f));
	}

	/// <summary>
	/// Spawns two growing obstacles ahead of obecna_pozycja at a random x from -400 up to 399 (the
	/// integer Range excludes its maximum), the second 5 units farther and turned 180 degrees
	/// around y.
	/// </summary>
	public virtual void RezGrowing()
	{
		Instantiate(growing_obstacle, obecna_pozycja + new Vector3(UnityEngine.Random.Range(-400, 400), -150f, 280f), Quaternion.identity);
		Instantiate(growing_obstacle, obecna_pozycja + new Vector3(UnityEngine.Random.Range(-400, 400), -150f, 285f), Quaternion.Euler(0f, 180f, 0f));
	}

	/// <summary>
	/// Spawns a pair every 0.5 s, starting after 0.5 s, so 16 pairs fall within the 8 s wait before
	/// EndEvent is started.
	/// </summary>
	public virtual IEnumerator GrowingEvent()
	{
		event_indicator = 5;
		InvokeRepeating("RezGrowing", 0.5f, 0.5f);
		yield return new WaitForSeconds(8f);
		StartCoroutine_Auto(EndEvent());
	}

	/// <summary>
	/// Splits seconds into whole minutes and whole seconds without zero padding: 125.7 gives 2
	/// minutes, 5.7 left, so "2min :5".
	/// </summary>
	public virtual string PrzeliczCzas(float czas)
	{
		int minutes = (int)(czas / 60);
		czas -= minutes * 60;
		int seconds = (int)czas;
		return minutes.ToString() + "min :" + seconds.ToString();
	}

	/// <summary>
	/// Counts invulnerability down in 100 ticks of time/100 seconds, refreshing the fill sprite and
	/// the label on each tick, then restores collisions and fades the panel out.
	/// </summary>
	public virtual IEnumerator CalcInvul()
	{
		float time;
		// If immune_level is an integer the division truncates, so levels 0 to 9 give 4 s and
		// levels 10 to 19 give 8 s. With 4 s each tick waits 0.04 s, and the fill falls from 1.00
		// to 0.01 while the label ends at 0.00.
		time = 4 * (1 + immune_level / 10);
		float ptime = time;
		time_invul = time;
		float minus = time / 100;
		is_invul_inprogress = 1;
		while (i_invul < 100)
		{
			((UISprite)immune_progress.GetComponent(typeof(UISprite))).fillAmount = time_invul / ptime;
			time_invul -= minus;
			i_invul++;
			// WaitForSeconds follows Time.timeScale, so while slow motion holds the scale at 0.5
			// each tick lasts twice as long in real time.
			yield return new WaitForSeconds(minus);
			((UILabel)immune_timer.GetComponent(typeof(UILabel))).text = time_invul.ToString("f2");
		}
		dzwieki.audio.pitch = 1f;
		TweenAlpha.Begin(immune_panel, 0.25f, 0f);
		dzwieki.audio.Stop();
		// Re-enables the layer 9/10 collisions that Immune turned off, and clears the flag so the
		// next pickup does the full setup again.
		Physics.IgnoreLayerCollision(9, 10, false);
		is_invul_inprogress = 0;
		yield return new WaitForSeconds(0.25f);
		((UIPanel)immune_panel.GetComponent(typeof(UIPanel))).enabled = false;
	}

	/// <summary>
	/// Same 100-tick countdown as CalcInvul, restoring normal time scale and audio pitch at the
	/// end.
	/// </summary>
	public virtual IEnumerator CalcSlowmo()
	{
		float time;
		// With slowmo_level 0 this is 2 s, so each tick waits 0.02 s of scaled time; because the
		// time scale is 0.5, that is about 4 s in real time.
		time = 2 * (1 + slowmo_level / 10);
		time_slowmo = time;
		float ptime = time;
		float minus = time / 100;
		is_slowmo_inprogress = 1;
		while (i_slowmo < 100)
		{
			((UISprite)slowmo_progress.GetComponent(typeof(UISprite))).fillAmount = time_slowmo / ptime;
			time_slowmo -= minus;
			i_slowmo++;
			yield return new WaitForSeconds(minus);
			((UILabel)slowmo_timer.GetComponent(typeof(UILabel))).text = time_slowmo.ToString("f2");
		}
		Time.timeScale = 1f;
		((AudioSource)audio_camera.GetComponent(typeof(AudioSource))).pitch = 1f;
		((AudioSource)audio_camera_2.GetComponent(typeof(AudioSource))).pitch = 1f;
		TweenAlpha.Begin(slowmo_panel, 0.25f, 0f);
		// Cleared before the final fade wait, so a pickup during those 0.25 s sets slow motion
		// up again.
		is_slowmo_inprogress = 0;
		yield return new WaitForSeconds(0.25f);
		slowmotion = 1;
		((UIPanel)slowmo_panel.GetComponent(typeof(UIPanel))).enabled = false;
	}

	/// <summary>
	/// Vibrates only when the stored setting wibracje equals 1; OnChangeVibes refreshes it from
	/// PlayerPrefs, where a missing key reads as 0 and so disables vibration.
	/// </summary>
	public virtual void Wibruj()
	{
		if (wibracje == 1)
		{
			Handheld.Vibrate();
		}
	}

	public virtual void OnChangeVibes()
	{
		wibracje = PlayerPrefs.GetInt("vibrations");
	}

	/// <summary>
	/// Plays the direction-switch animation on both RunCenter transforms: co true uses the rewind
	/// start position, offset and colour, false uses the forward ones. Each transform snaps to its
	/// start, is nudged over 0.05 s, then slides by moveBack over 0.3 s while the two indicators
	/// fade out, and gets a final moveBack step.
	/// </summary>
	public virtual IEnumerator RewindSwitch(bool co)
	{
		if (co)
		{
			RunCenter.localPosition = moveToRewind;
			RunCenter_2.localPosition = moveToRewind;
			rewind_left.color = rewindCol;
			rewind_right.color = rewindCol;
			// Each tween target is computed from localPosition at the moment of the call, so every
			// step builds on wherever the previous tween left the transform.
			TweenPosition.Begin(RunCenter.gameObject, 0.05f, RunCenter.localPosition + slightRewind);
			TweenPosition.Begin(RunCenter_2.gameObject, 0.05f, RunCenter_2.localPosition + slightRewind);
			TweenAlpha.Begin(rewind_left.gameObject, 0.01f, 1f);
			TweenAlpha.Begin(rewind_right.gameObject, 0.01f, 1f);
			yield return new WaitForSeconds(0.05f);
			TweenPosition.Begin(RunCenter.gameObject, 0.3f, RunCenter.localPosition + moveBack + slightRewind);
			TweenPosition.Begin(RunCenter_2.gameObject, 0.3f, RunCenter_2.localPosition + moveBack + slightRewind);
			TweenAlpha.Begin(rewind_left.gameObject, 0.3f, 0f);
			TweenAlpha.Begin(rewind_right.gameObject, 0.3f, 0f);
			yield return new WaitForSeconds(0.3f);
			TweenPosition.Begin(RunCenter.gameObject, 0.01f, RunCenter.localPosition + moveBack);
			TweenPosition.Begin(RunCenter_2.gameObject, 0.01f, RunCenter_2.localPosition + moveBack);
		}
		if (!co)
		{
			RunCenter.localPosition = moveToNormal;
			RunCenter_2.localPosition = moveToNormal;
			rewind_left.color = forwardCol;
			rewind_right.color = forwardCol;
			TweenPosition.Begin(RunCenter.gameObject, 0.05f, RunCenter.localPosition + slightForward);
			TweenPosition.Begin(RunCenter_2.gameObject, 0.05f, RunCenter_2.localPosition + slightForward);
			TweenAlpha.Begin(rewind_left.gameObject, 0.01f, 1f);
			TweenAlpha.Begin(rewind_right.gameObject, 0.01f, 1f);
			yield return new WaitForSeconds(0.05f);
			TweenPosition.Begin(RunCenter.gameObject, 0.3f, RunCenter.localPosition + moveBack + slightForward);
			TweenPosition.Begin(RunCenter_2.gameObject, 0.3f, RunCenter_2.localPosition + moveBack + slightForward);
			TweenAlpha.Begin(rewind_left.gameObject, 0.3f, 0f);
			TweenAlpha.Begin(rewind_right.gameObject, 0.3f, 0f);
			yield return new WaitForSeconds(0.3f);
			TweenPosition.Begin(RunCenter.gameObject, 0.01f, RunCenter.localPosition + moveBack);
			TweenPosition.Begin(RunCenter_2.gameObject, 0.01f, RunCenter_2.localPosition + moveBack);
		}
	}

	/// <summary>
	/// Loads the saved counters into fields for use during the run; credits and cash come from
	/// CryptoPlayerPrefs, and the other counters from plain PlayerPrefs, where missing keys read as
	/// 0.
	/// </summary>
	public virtual void CastPrefsToVar()
	{
		cr = CryptoPlayerPrefs.GetInt("c");
		cash = CryptoPlayerPrefs.GetInt("cash");
		boughtsCount = PlayerPrefs.GetInt("boughtsCount");
		total_events_survived = PlayerPrefs.GetInt("total_events_survived");
		time_played = PlayerPrefs.GetInt("time_played");
		play_count = PlayerPrefs.GetInt("total_plays");
		total_near_misses = PlayerPrefs.GetInt("total_misses");
		runsWithoutBonuses = PlayerPrefs.GetInt("runsWithoutBonuses");
	}

	/// <summary>
	/// Unlocks every achievement whose condition holds; Play Games ignores one already unlocked.
	/// </summary>
	public virtual void CheckAchievements()
	{
		// Nothing is checked or unlocked unless the player is signed in to Play Games.
		if (PlayGameServices.isSignedIn())
		{
			// distWithoutBonuses is overwritten with the current distance on every check.
			distWithoutBonuses = distance;
			if (boughtsCount == 1)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_2");
			}
			if (boughtsCount == 5)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_3");
			}
			// Counts are compared with ==, so an achievement unlocks only on a check where the
			// running total is exactly 2, 5 or 10, not when the total has already gone past it.
			if (total_events_survived + events_survived == 2)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_4");
			}
			if (total_events_survived + events_survived == 5)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_5");
			}
			if (total_events_survived + events_survived == 10)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_6");
			}
			// Distances match a window rather than a value: the difference must be strictly under
			// 50, so 4951 to 5049 unlocks here, and the later windows use 100.
			if (Mathf.Abs(UnityBuiltins.parseInt(distance) - 5000) < 50)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_7");
			}
			if (Mathf.Abs(UnityBuiltins.parseInt(distance) - 42125) < 100)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_8");
			}
			if (Mathf.Abs(UnityBuiltins.parseInt(distance) - 15000) < 100)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_9");
			}
			// Score windows allow a difference strictly under 1000 around 25000 and 50000; a score
			// well past either one no longer matches.
			if (Mathf.Abs(score - 25000) < 1000)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_10");
			}
			if (Mathf.Abs(score - 50000) < 1000)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_11");
			}
			if (cash > 250000)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_12");
			}
			// The saved playing time plus the current run's czas must equal 10800 exactly at the
			// moment of the check.
			if (time_played + czas == 10800)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_13");
			}
			if (Mathf.Abs(UnityBuiltins.parseInt(distWithoutBonuses) - 20000) < 100)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_14");
			}
			if (runsWithoutBonuses == 3)
			{
				unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_15");
			}
		}
	}

	/// <summary>
	/// Turns layer 12/10 collisions on and layer 9/10 collisions off; when a CalcInvul run ends, it
	/// turns 9/10 collisions back on.
	/// </summary>
	public virtual void EnablePhysics()
	{
		Physics.IgnoreLayerCollision(12, 10, false);
		Physics.IgnoreLayerCollision(9, 10, true);
	}

	/// <summary>
	/// Adds steps to an incremental Play Games achievement, but only while signed in.
	/// </summary>
	public virtual void incrementAchievement(string id, int steps)
	{
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.incrementAchievement(id, steps);
		}
	}

	public virtual void incrementTime()
	{
		incrementAchievement("ACHIEVEMENT_ID_PLACEHOLDER_16", 1);
	}

	/// <summary>
	/// Waits 2 s, then deactivates every panel in the list, skipping null entries.
	/// </summary>
	public virtual IEnumerator DisableSomePanels()
	{
		yield return new WaitForSeconds(2f);
		Transform[] arr_do_dezaktywacji = panele_do_dezaktywacji;
		foreach (Transform item in arr_do_dezaktywacji)
		{
			if (item != null)
			{
				// A failure on one panel is logged and the loop moves on, so the remaining panels
				// are still deactivated.
				try
				{
					NGUITools.SetActive(item.gameObject, false);
				}
				catch (Exception e)
				{
					Debug.Log("couldn't deactivate panel: " + e.Message);
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the children of each entry in bachory while the entries themselves stay active.
	/// </summary>
	public virtual void DezaktywujDzieci()
	{
		foreach (Transform child in bachory)
		{
			NGUITools.SetActiveChildren(child.gameObject, false);
		}
	}

	/// <summary>
	/// Adds this run to PlayerPrefs counters whose keys carry the data suffix, so each data value
	/// keeps separate totals.
	/// </summary>
	public virtual void Write()
	{
		// The distance thresholds are cumulative: a 40000 run increments all four counters, and a
		// 12000 run increments only the 10km one.
		if (distance >= 10000)
		{
			PlayerPrefs.SetInt("10kmRun" + data, PlayerPrefs.GetInt("10kmRun" + data) + 1);
		}
		if (distance >= 15000)
		{
			PlayerPrefs.SetInt("15kmRun" + data, PlayerPrefs.GetInt("15kmRun" + data) + 1);
		}
		if (distance >= 25000)
		{
			PlayerPrefs.SetInt("25kmRun" + data, PlayerPrefs.GetInt("25kmRun" + data) + 1);
		}
		if (distance >= 40000)
		{
			PlayerPrefs.SetInt("40kmRun" + data, PlayerPrefs.GetInt("40kmRun" + data) + 1);
		}
		PlayerPrefs.SetInt("runsToday" + data, PlayerPrefs.GetInt("runsToday" + data) + 1);
		PlayerPrefs.SetInt("bonusesGained" + data, PlayerPrefs.GetInt("bonusesGained" + data) + bonusesGained);
		PlayerPrefs.SetInt("slowmoGained" + data, PlayerPrefs.GetInt("slowmoGained" + data) + slowmosGained);
	}

	/// <summary>
	/// Shakes the camera only while playing is 1 and angle is at least 12; a steeper angle and a
	/// larger |dir| give a stronger and longer shake.
	/// </summary>
	public virtual void HighSpeedShakes()
	{
		float abs;
		abs = Mathf.Abs((float)dir);
		if (angle >= 12f && playing == 1)
		{
			// Both amount vectors are angle*(1+|dir|)/40 per axis, so angle 20 with dir 0 gives
			// 0.5, and the duration argument is 0.15 plus |dir|.
			CameraShake.Shake(3, Vector3.one / 40f * (angle * (1 + abs)), Vector3.one / 40f * (angle * (1 + abs)), 0.15f + abs, 50f, 0f, 1f, true);
		}
	}

	/// <summary>
	/// Plays a clip from a throwaway child object placed at this object's origin, so the caller
	/// needs no AudioSource of its own.
	/// </summary>
	public virtual void CreateSound(AudioClip sound, float pitch, float volume, float dieTime)
	{
		GameObject soundObject = new GameObject();
		soundObject.transform.parent = transform;
		soundObject.transform.localPosition = Vector3.zero;
		soundObject.AddComponent(typeof(AudioSource));
		soundObject.audio.pitch = pitch;
		soundObject.audio.volume = volume;
		soundObject.audio.clip = sound;
		soundObject.audio.Play();
		// A dieTime of 0 means the object is destroyed after the clip's length; any other value is
		// used as the delay.
		if (dieTime == 0)
		{
			Destroy(soundObject, sound.length);
		}
		else
		{
			Destroy(soundObject, dieTime);
		}
	}

	/// <summary>
	/// Runs the tap-to-recalibrate prompt with recalibrating held true: after 0.8 s the ring fills
	/// and then drains at 0.01 per frame, about 100 frames each way, before its normal look is
	/// restored.
	/// </summary>
	public virtual IEnumerator Recalibration()
	{
		recalibrating = true;
		throttle_circle.fillAmount = 0f;
		yield return new WaitForSeconds(0.8f);
		throttle_circle.invert = true;
		throttle_circle.alpha = 0.6f;
		throttle_value.text = "tap to\nrecalibrate";
		while (throttle_circle.fillAmount < 1f)
		{
			throttle_circle.fillAmount = throttle_circle.fillAmount + 0.01f;
			yield return null;
		}
		throttle_circle.invert = false;
		while (throttle_circle.fillAmount > 0f)
		{
			throttle_circle.fillAmount = throttle_circle.fillAmount - 0.01f;
			yield return null;
		}
		throttle_circle.invert = true;
		recalibrating = false;
		throttle_circle.alpha = 1f;
	}

	/// <summary>
	/// Lays out the three power-up cells for the current mode. Single-player without the special
	/// event shows all three; the event in single-player or platform war, and any other multiplayer
	/// mode that is not a custom challenge or real-time game, hides the harvester and moves score
	/// to x -103 and headstart to x 101.
	/// </summary>
	public virtual void setupCells()
	{
		if (multiplayerGame == 0)
		{
			if (!nvidia_event)
			{
				NGUITools.SetActive(harvestGrabCell, true);
				NGUITools.SetActive(scoreGrabCell, true);
				NGUITools.SetActive(headstartGrabCell, true);
				return;
			}
			NGUITools.SetActive(harvestGrabCell, false);
			Vector3 scorePosition = scoreGrabCell.transform.localPosition;
			scorePosition.x = -103;
			scoreGrabCell.transform.localPosition = scorePosition;
			Vector3 headstartPosition = headstartGrabCell.transform.localPosition;
			headstartPosition.x = 101;
			headstartGrabCell.transform.localPosition = headstartPosition;
			return;
		}
		if (platformWar == 1)
		{
			if (nvidia_event)
			{
				NGUITools.SetActive(harvestGrabCell, false);
				Vector3 scorePosition = scoreGrabCell.transform.localPosition;
				scorePosition.x = -103;
				scoreGrabCell.transform.localPosition = scorePosition;
				Vector3 headstartPosition = headstartGrabCell.transform.localPosition;
				headstartPosition.x = 101;
				headstartGrabCell.transform.localPosition = headstartPosition;
			}
			return;
		}
		// Custom challenges and real-time games return without changing the cells.
		if (customChallenge == 1)
		{
			return;
		}
		if (realTimeGame == 1)
		{
			return;
		}
		NGUITools.SetActive(harvestGrabCell, false);
		Vector3 cellScorePosition = scoreGrabCell.transform.localPosition;
		cellScorePosition.x = -103;
		scoreGrabCell.transform.localPosition = cellScorePosition;
		Vector3 cellHeadstartPosition = headstartGrabCell.transform.localPosition;
		cellHeadstartPosition.x = 101;
		headstartGrabCell.transform.localPosition = cellHeadstartPosition;
	}

	/// <summary>
	/// Runs the pre-run power-up screen. First it decides whether the special event is on, which
	/// marks the harvester as used, then it fills the labels, runs the timer bar and hides the
	/// panel.
	/// </summary>
	public virtual IEnumerator GrabPowerup()
	{
		DateTime startDate = new DateTime(2014, 9, 26, 17, 0, 0, 0, DateTimeKind.Utc);
		DateTime endDate = new DateTime(2014, 9, 28, 16, 59, 59, 0, DateTimeKind.Utc);
		// The event turns on inside a fixed UTC window, or when the stored event flag holds the
		// value checked just below.
		if (DateTime.UtcNow > startDate && endDate > DateTime.UtcNow)
		{
			nvidia_event = true;
			harvesterUsed = true;
			Debug.Log("Nvidia event triggered automatically!");
		}
		if (CryptoPlayerPrefs.GetInt("nvidia_event") == 667)
		{
			nvidia_event = true;
			harvesterUsed = true;
			Debug.Log("Nvidia event triggered manually! This is testmode!");
		}
		// setupCells has to run after the event flag is settled, because it uses that flag to hide
		// the harvester cell.
		NGUITools.SetActive(grabPowerupPanel, true);
		setupCells();
		rozbiegowka = true;
		((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = true;
		yield return new WaitForSeconds(1f);
		// Each label shows "activated!" when the module is already on, the owned count when some
		// are in stock, or otherwise the price of 2 credits that the Use methods charge.
		if (experience_module == 1)
		{
			expCountLabel.text = "activated!";
			expCountLabel.color = new Color(1f, 0.7f, 0f);
			expUsed = true;
		}
		else if (experience_doubler > 0)
		{
			expCountLabel.text = "you have: " + experience_doubler;
			expCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
		}
		else
		{
			expCountLabel.text = "2 credits";
			expCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
		}
		if (score_module == 1)
		{
			scoreCountLabel.text = "activated!";
			scoreCountLabel.color = new Color(1f, 0.7f, 0f);
			scoreUsed = true;
		}
		else if (score_doubler > 0)
		{
			scoreCountLabel.text = "you have: " + score_doubler;
			scoreCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
		}
		else
		{
			scoreCountLabel.text = "2 credits";
			scoreCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
		}
		if (headstart1 > 0)
		{
			headstartCountLabel.text = "you have: " + headstart1;
			headstartCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
		}
		else
		{
			headstartCountLabel.text = "2 credits";
			headstartCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
		}
		if (harvest_module == 1)
		{
			harvesterCountLabel.text = "activated!";
			harvesterCountLabel.color = new Color(1f, 0.7f, 0f);
			harvesterUsed = true;
		}
		else
		{
			if (harvesterCount > 0)
			{
				harvesterCountLabel.text = "you have: " + harvesterCount;
				harvesterCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
			}
			else
			{
				harvesterCountLabel.text = "2 credits";
				harvesterCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
			}
		}
		yield return new WaitForSeconds(0.35f);
		TweenAlpha.Begin(grabPowerupPanel, 0.3f, 1f);
		timerBar.fillAmount = 1f;
		if (!nvidia_event)
		{
			// At 0.004 per frame the bar empties in about 250 frames. rozbiegowka is cleared, here
			// and on multiplayerRez, once it drops below half, about 125 frames in.
			while (timerBar.fillAmount > 0f)
			{
				timerBar.fillAmount = timerBar.fillAmount - 0.004f;
				if (timerBar.fillAmount < 0.5f)
				{
					rozbiegowka = (this.multiplayerRez.rozbiegowka = false);
				}
				yield return null;
			}
			TweenAlpha.Begin(grabPowerupPanel, 0.3f, 0f);
			yield return new WaitForSeconds(0.3f);
			((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
		}
		else
		{
			// During the event the bar runs faster, at 0.006 per frame or about 167 frames, and
			// only single-player and platform war show the event panel.
			Debug.Log("Nvidia scenario!");
			if (multiplayerGame == 0)
			{
				Debug.Log("Nvidia scenario singlegame");
				while (timerBar.fillAmount > 0f)
				{
					timerBar.fillAmount = timerBar.fillAmount - 0.006f;
					yield return null;
				}
				TweenAlpha.Begin(grabPowerupPanel, 0.3f, 0f);
				yield return new WaitForSeconds(0.3f);
				((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
				NGUITools.SetActive(nvidiaSpecialEventPanel, true);
				TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f, 1f);
				Hashtable fadeIn = new Hashtable();
				fadeIn.Add("alpha", 0f);
				fadeIn.Add("time", 1);
				// FadeFrom with alpha 0 fades the cube in from transparent; the platform-war
				// branch gets a similar fade-in with FadeTo towards alpha 1.
				iTween.FadeFrom(nvidiaCubeOnPanel, fadeIn);
				yield return new WaitForSeconds(0.9f);
				rozbiegowka = (this.multiplayerRez.rozbiegowka = false);
				yield return new WaitForSeconds(1.7f);
				Hashtable fadeOut = new Hashtable();
				fadeOut.Add("alpha", 0f);
				fadeOut.Add("time", 0.3f);
				iTween.FadeTo(nvidiaCubeOnPanel, fadeOut);
				TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f, 0f);
				yield return new WaitForSeconds(0.3f);
				NGUITools.SetActive(nvidiaSpecialEventPanel, false);
			}
			else if (platformWar == 1)
			{
				Debug.Log("Nvidia scenario PW");
				while (timerBar.fillAmount > 0f)
				{
					timerBar.fillAmount = timerBar.fillAmount - 0.006f;
					yield return null;
				}
				TweenAlpha.Begin(grabPowerupPanel, 0.3f, 0f);
				yield return new WaitForSeconds(0.3f);
				((UIPanel)grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
				NGUITools.SetActive(nvidiaSpecialEventPanel, true);
				TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f, 1f);
				Hashtable fadeIn = new Hashtable();
				fadeIn.Add("alpha", 1f);
				fadeIn.Add("time", 1);
				iTween.FadeTo(nvidiaCubeOnPanel, fadeIn);
				yield return new WaitForSeconds(0.9f);
				rozbiegowka = (this.multiplayerRez.rozbiegowka = false);
				yield return new WaitForSeconds(1.7f);
				Hashtable fadeOut = new Hashtable();
				fadeOut.Add("alpha", 0f);
				fadeOut.Add("time", 0.3f);
				iTween.FadeTo(nvidiaCubeOnPanel, fadeOut);
				TweenAlpha.Begin(nvidiaSpecialEventPanel, 0.3f, 0f);
				yield return new WaitForSeconds(0.3f);
				NGUITools.SetActive(nvidiaSpecialEventPanel, false);
			}
			else
			{
				Debug.Log("Nvidia unsupported game mode");
			}
		}
	}

	/// <summary>
	/// A score doubler can be used at most once per run, guarded by scoreUsed. An owned doubler is
	/// used first; if none is owned, 2 credits are spent; if neither is possible, the quick shop
	/// opens.
	/// </summary>
	public virtual void UseScoreDoubler()
	{
		if (!scoreUsed)
		{
			// The owned count is decremented and saved straight away, so the spent doubler stays
			// consumed even if the run ends early.
			if (score_doubler > 0)
			{
				StartCoroutine_Auto(DataspinManager.CustomEvent(341));
				Debug.Log("using score doubler");
				scoreUsed = true;
				score_doubler--;
				scoreCountLabel.text = "activated!";
				scoreCountLabel.color = new Color(1f, 0.7f, 0f);
				CryptoPlayerPrefs.SetInt("score_doubler", score_doubler);
				CreateSound(impactSound, 1f, 0.5f * soundVolume, 0f);
			}
			else if (CryptoPlayerPrefs.GetInt("c") >= 2)
			{
				// The purchase is reported under a different item ID in single-player and in
				// multiplayer; the stored credit total drops by 2.
				StartCoroutine_Auto(DataspinManager.CustomEvent(341));
				Debug.Log("score doubler bought");
				CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - 2);
				scoreUsed = true;
				if (multiplayerGame == 0)
				{
					StartCoroutine_Auto(DataspinManager.PurchaseItem("vs_doubler_1", 1));
				}
				else
				{
					StartCoroutine_Auto(DataspinManager.PurchaseItem("ch_vs_doubler_1", 1));
				}
				scoreCountLabel.text = "activated!";
				CreateSound(cashSound, 1f, 1 * soundVolume, 0f);
				scoreCountLabel.color = new Color(1f, 0.7f, 0f);
			}
			else
			{
				// wantedToBuy records which power-up the quick shop was opened for.
				StartCoroutine("ShowQuickShopPanel");
				wantedToBuy = "score";
				Debug.Log("not enough cash to buy score doubler");
			}
		}
	}

	/// <summary>
	/// Same flow as UseScoreDoubler for the harvester, but with a single purchase item ID for every
	/// game mode. The event in GrabPowerup sets harvesterUsed beforehand, which blocks this path.
	/// </summary>
	public virtual void UseHarvester()
	{
		if (!harvesterUsed)
		{
			if (harvesterCount > 0)
			{
				StartCoroutine_Auto(DataspinManager.CustomEvent(356));
				Debug.Log("using harvester");
				harvesterUsed = true;
				harvesterCount--;
				harvesterCountLabel.text = "activated!";
				harvesterCountLabel.color = new Color(1f, 0.7f, 0f);
				CryptoPlayerPrefs.SetInt("harvester", harvesterCount);
				CreateSound(impactSound, 1f, 0.5f * soundVolume, 0f);
			}
			else if (CryptoPlayerPrefs.GetInt("c") >= 2)
			{
				harvesterUsed = true;
				StartCoroutine_Auto(DataspinManager.CustomEvent(356));
				Debug.Log("harvester bought");
				CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - 2);
				StartCoroutine_Auto(DataspinManager.PurchaseItem("harvester_1", 1));
				harvesterCountLabel.text = "activated!";
				CreateSound(cashSound, 1f, 1 * soundVolume, 0f);
				harvesterCountLabel.color = new Color(1f, 0.7f, 0f);
			}
			else
			{
				StartCoroutine("ShowQuickShopPanel");
				wantedToBuy = "harvester";
				Debug.Log("not enough cash to buy score doubler");
			}
		}
	}
}
