/*
 * Runs the game's timed sequences as Boo generator enumerators that Unity drives as coroutines.
 * Each MoveNext runs the code for the current state, records the next state with Yield or
 * YieldDefault, and returns the wait the coroutine runner should honour. The collision enumerator
 * acts on what was hit, by tag or by name: it awards points, currency or power-ups, or moves the
 * tutorial on through the shared allowance counter, then times the pickup effects down. Other
 * enumerators restart a run behind a camera fade, cancel a combo, or fade into the shop, all by
 * working directly on the owning mainSteering's fields.
 */
using System;

public partial class mainSteering : LGC
{
    internal sealed partial class OnCollisionEnterIterator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// The first call, or any state not listed, runs the entry code after the switch. Each
            /// case continues a sequence that an earlier Yield scheduled, and state 1 marks the
            /// sequence as done.
            /// </summary>
            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 1:
                        // Finish sets state 1, so a finished enumerator keeps returning false.
                        return false;
                    case 2:
                        // Points pickup, 0.1 s after the hit: emission stops and the existing
                        // particles get one second to play out.
                        owner.particle_1.particleSystem.Stop();
                        owner.particle_2.particleSystem.Stop();
                        return base.Yield(3, new UnityEngine.WaitForSeconds(1f));
                    case 3:
                        // Leftover particles are cleared before the label fades to transparent
                        // over 0.25 s, and state 4 ends the sequence once that fade has had time
                        // to run.
                        owner.particle_1.particleSystem.Clear();
                        owner.particle_2.particleSystem.Clear();
                        TweenAlpha.Begin(owner.bonus_points_label, 0.25f, 0f);
                        return base.Yield(4, new UnityEngine.WaitForSeconds(0.25f));
                    case 4:
                    // States 4 and 7 are the final steps of the points and harvest sequences.
                    case 7:
                        return this.Finish();
                    case 5:
                        // Harvest pickup uses the same stop-then-clear timing as points. The fade
                        // in state 6 also covers the shadow label and both sponsor elements, which
                        // the harvest branch may have faded in.
                        owner.particle_1.particleSystem.Stop();
                        owner.particle_2.particleSystem.Stop();
                        return base.Yield(6, new UnityEngine.WaitForSeconds(1f));
                    case 6:
                        owner.particle_1.particleSystem.Clear();
                        owner.particle_2.particleSystem.Clear();
                        TweenAlpha.Begin(owner.bonus_points_label, 0.25f, 0f);
                        TweenAlpha.Begin(owner.bonus_points_label_shadow, 0.25f, 0f);
                        TweenAlpha.Begin(owner.nvidia_sponsoredLogo, 0.25f, 0f);
                        TweenAlpha.Begin(owner.nvidia_sponsoredBy, 0.25f, 0f);
                        return base.Yield(7, new UnityEngine.WaitForSeconds(0.25f));
                    case 8:
                        // StopCoroutine by name stops only instances started with the same string,
                        // so SlowMotion has to keep being started by name here. This path raises
                        // bonuses_gained and slowmosGained, but not bonusesGained.
                        owner.StartCoroutine("SlowMotion");
                        owner.bonuses_gained += 1;
                        owner.slowmosGained += 1;
                        return this.Finish();
                    case 9:
                        // Same stop-then-restart pattern for Immune. This path counts only
                        // bonuses_gained.
                        owner.StartCoroutine("Immune");
                        owner.bonuses_gained += 1;
                        return this.Finish();
                    case 11:
                        // Tutorial points pickup: emission stops, the particles are cleared after
                        // one second, and then the label fades.
                        owner.particle_1.particleSystem.Stop();
                        owner.particle_2.particleSystem.Stop();
                        return base.Yield(12, new UnityEngine.WaitForSeconds(1f));
                    case 12:
                        owner.particle_1.particleSystem.Clear();
                        owner.particle_2.particleSystem.Clear();
                        TweenAlpha.Begin(owner.bonus_points_label, 0.25f, 0f);
                        // This wait is a full second rather than 0.25 s, so TutorialSixth in state
                        // 13 starts only after the label fade has finished.
                        return base.Yield(13, new UnityEngine.WaitForSeconds(1f));
                    case 13:
                        owner.StartCoroutine_Auto(owner.firstRun.TutorialSixth());
                        return this.Finish();
                }

                // Entry path. distWithoutBonuses is reduced by the current distance on every
                // collision, whatever was hit. The shadow label is hidden here, and only the
                // harvest branch shows it again.
                owner.distWithoutBonuses -= owner.distance;
                owner.bonus_points_label_shadow.GetComponent<UILabel>().enabled = false;
                // Tags are checked before names, so an object carrying any of these five tags
                // never reaches the tutorial name checks below.
                if (collision.gameObject.tag == "points")
                {
                    owner.bonus_points_label.GetComponent<UILabel>().color = new UnityEngine.Color(1f, 0f, 0f);
                    // The award grows by 100 per points_level. At level 3, for example, 500 + 3 *
                    // 100 = 800: the label shows 800 and score rises by 800.
                    owner.bonus_points_label.GetComponent<UILabel>().text = "+" + (500 + owner.points_level * 100) + "points!";
                    owner.CreateSound(owner.bonusSound, 1f, 1f * owner.soundVolume, 0f);
                    owner.bonuses_gained += 1;
                    owner.bonusesGained += 1;
                    ThinksquirrelSoftware.Utilities.CameraShake.Shake();
                    owner.glitch();
                    owner.score += (int)(500 + owner.points_level * 100);
                    owner.particle_1.particleSystem.Play();
                    owner.particle_2.particleSystem.Play();
                    owner.bonus_points_label.GetComponent<UILabel>().enabled = true;
                    // SizeTween gets the enlarged scale (10 added on each axis), the current scale
                    // and two 0.2 s durations. TweenAlpha fades the label in over 0.25 s at the
                    // same time.
                    owner.StartCoroutine_Auto(PingPongTween.SizeTween(owner.bonus_points_label, 0.2f, 0.2f, owner.bonus_points_label.transform.localScale + new UnityEngine.Vector3(10, 10, 10), owner.bonus_points_label.transform.localScale));
                    TweenAlpha.Begin(owner.bonus_points_label, 0.25f, 1f);
                    // States 2 to 4 finish the effect, roughly 1.35 s after this yield.
                    return base.Yield(2, new UnityEngine.WaitForSeconds(0.1f));
                }
                else if (collision.gameObject.tag == "harvest")
                {
                    // The sponsored caught-cube counter rises on every harvest, whichever reward
                    // follows.
                    owner.nvidia_cubesCaughtCount += 1;
                    owner.bonus_points_label.GetComponent<UILabel>().color = UnityEngine.Color.black;
                    // reward is reset before either branch, so it never carries an amount over from
                    // an earlier pickup.
                    reward = default(int);
                    // Range(0, 100) gives 0 to 99, and 15 of those values (0, 7, ..., 98) are
                    // multiples of 7. So about 15% of harvests give one credit and the rest give
                    // currency.
                    if (UnityEngine.Random.Range(0, 100) % 7 == 0)
                    {
                        reward = 1;
                        owner.bonus_points_label.GetComponent<UILabel>().text = "+1 credit!";
                        owner.bonus_points_label_shadow.GetComponent<UILabel>().text = "+1 credit!";
                        // The credit is reported through AddCoins tagged "HARV", added to the
                        // CryptoPlayerPrefs key "c", and counted in the sponsored credit total.
                        owner.StartCoroutine(global::DataspinManager.AddCoins(1, "HARV", "false"));
                        CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") + 1);
                        owner.nvidia_sponsoredCr += 1;
                    }
                    else
                    {
                        // The integer overload gives 1000..4999 inclusive. The same value is
                        // shown, reported, stored under "cash" and added to the sponsored total,
                        // so it is drawn once and kept in reward.
                        reward = UnityEngine.Random.Range(1000, 5000);
                        owner.bonus_points_label.GetComponent<UILabel>().text = "+V$ " + reward;
                        owner.bonus_points_label_shadow.GetComponent<UILabel>().text = "+V$ " + reward;
                        owner.StartCoroutine(global::DataspinManager.AddCoins(reward, "GAME", "false"));
                        CryptoPlayerPrefs.SetInt("cash", CryptoPlayerPrefs.GetInt("cash") + reward);
                        owner.nvidia_sponsoredVS += reward;
                    }
                    // Both harvest outcomes share the same sound, counters, shake, particles and
                    // label pop. Unlike a points pickup, nothing is added to score.
                    owner.CreateSound(owner.bonusSound, 1f, 1f * owner.soundVolume, 0f);
                    owner.bonuses_gained += 1;
                    owner.bonusesGained += 1;
                    ThinksquirrelSoftware.Utilities.CameraShake.Shake();
                    owner.glitch();
                    owner.particle_1.particleSystem.Play();
                    owner.particle_2.particleSystem.Play();
                    owner.bonus_points_label.GetComponent<UILabel>().enabled = true;
                    owner.bonus_points_label_shadow.GetComponent<UILabel>().enabled = true;
                    owner.StartCoroutine_Auto(PingPongTween.SizeTween(owner.bonus_points_label, 0.2f, 0.2f, owner.bonus_points_label.transform.localScale + new UnityEngine.Vector3(10, 10, 10), owner.bonus_points_label.transform.localScale));
                    // The shadow label gets the same pulse and fade-in as the main label.
                    owner.StartCoroutine_Auto(PingPongTween.SizeTween(owner.bonus_points_label_shadow, 0.2f, 0.2f, owner.bonus_points_label_shadow.transform.localScale + new UnityEngine.Vector3(10, 10, 10), owner.bonus_points_label_shadow.transform.localScale));
                    TweenAlpha.Begin(owner.bonus_points_label, 0.25f, 1f);
                    TweenAlpha.Begin(owner.bonus_points_label_shadow, 0.25f, 1f);
                    // The sponsor logo and text fade in only while the event flag is set, but
                    // state 6 fades them out either way.
                    if (owner.nvidia_event)
                        {
                            TweenAlpha.Begin(owner.nvidia_sponsoredLogo, 0.25f, 1f);
                            TweenAlpha.Begin(owner.nvidia_sponsoredBy, 0.25f, 1f);
                        }
                    // States 5 to 7 finish this effect.
                    return base.Yield(5, new UnityEngine.WaitForSeconds(0.1f));
                }
                else if (collision.gameObject.tag == "slowmo")
                {
                    owner.CreateSound(owner.slowmoSound, 1f, 1f * owner.soundVolume, 0f);
                    // Both camera audio sources drop to 0.7 pitch together when slowmo is picked
                    // up.
                    owner.audio_camera.GetComponent<UnityEngine.AudioSource>().pitch = 0.7f;
                    owner.audio_camera_2.GetComponent<UnityEngine.AudioSource>().pitch = 0.7f;
                    // The stop happens now and the restart in state 8, one frame later. A second
                    // slowmo pickup therefore restarts SlowMotion instead of running two copies
                    // side by side.
                    owner.StopCoroutine("SlowMotion");
                    return base.YieldDefault(8);
                }
                else if (collision.gameObject.tag == "immune")
                {
                    // Same as slowmo: a new immune pickup restarts Immune instead of stacking a
                    // second one.
                    owner.StopCoroutine("Immune");
                    return base.YieldDefault(9);
                }
                else if (collision.gameObject.tag == "checkpoint")
                {
                    // Stopping before starting keeps only one EndEvent running when checkpoints
                    // are hit in a row. This branch then falls through to Finish without any wait.
                    owner.StopCoroutine("EndEvent");
                    owner.StartCoroutine("EndEvent");
                }
                else if (collision.gameObject.name == "lewo")
                {
                    // The tutorial branches match on the object's name and are gated on allowance,
                    // the counter that tutorial steps check. "lewo" starts TutorialThird only when
                    // allowance is 1.
                    if (owner.allowance == 1)
                        owner.StartCoroutine_Auto(owner.firstRun.TutorialThird());
                }
                else if (collision.gameObject.name == "prawo")
                {
                    // "prawo" starts the failure step and resets allowance to 0, whatever its
                    // value was.
                    owner.StartCoroutine_Auto(owner.firstRun.TutorialSecondFailed());
                    owner.allowance = 0;
                }
                else if (collision.gameObject.name == "dobrze")
                {
                    // "dobrze" advances only from 2, moving allowance to 3 so that a later "zle"
                    // hit no longer counts as a failure.
                    if (owner.allowance == 2)
                    {
                        owner.StartCoroutine_Auto(owner.firstRun.TutorialFourth());
                        owner.allowance = 3;
                    }
                }
                else if (collision.gameObject.name == "zle")
                {
                    // "zle" starts the failure step and resets allowance to 0, unless 3 was
                    // already reached through "dobrze".
                    if (owner.allowance != 3)
                    {
                        owner.StartCoroutine_Auto(owner.firstRun.TutorialThirdFailed());
                        owner.allowance = 0;
                    }
                }
                else if (collision.gameObject.name == "pointsFailed")
                {
                    // The points failure step runs only when allowance is 5.
                    if (owner.allowance == 5)
                        owner.StartCoroutine_Auto(owner.firstRun.TutorialPointsFailed());
                }
                else if (collision.gameObject.name == "pointsTutorial(Clone)")
                {
                    // This name is what Instantiate gives a copy of an object named
                    // pointsTutorial. Hitting it sets allowance to 6 unconditionally and pays the
                    // same points formula as a normal points pickup.
                    owner.allowance = 6;
                    UnityEngine.Debug.Log("pointstutorial!");
                    owner.bonus_points_label.GetComponent<UILabel>().text = "+" + (500 + owner.points_level * 100) + "points!";
                    owner.CreateSound(owner.bonusSound, 1f, 1f * owner.soundVolume, 0f);
                    owner.bonuses_gained += 1;
                    owner.bonusesGained += 1;
                    ThinksquirrelSoftware.Utilities.CameraShake.Shake();
                    owner.score += (int)(500 + owner.points_level * 100);
                    // Unlike the normal points pickup, the particles are tinted with light_colour
                    // and the label's colour is left unchanged.
                    owner.particle_1.particleSystem.startColor = owner.light_colour;
                    owner.particle_1.particleSystem.Play();
                    owner.particle_2.particleSystem.startColor = owner.light_colour;
                    owner.particle_2.particleSystem.Play();
                    owner.bonus_points_label.GetComponent<UILabel>().enabled = true;
                    owner.StartCoroutine_Auto(PingPongTween.SizeTween(owner.bonus_points_label, 0.2f, 0.2f, owner.bonus_points_label.transform.localScale + new UnityEngine.Vector3(10, 10, 10), owner.bonus_points_label.transform.localScale));
                    TweenAlpha.Begin(owner.bonus_points_label, 0.25f, 1f);
                    // States 11 to 13 finish the effect and then start TutorialSixth.
                    return base.Yield(11, new UnityEngine.WaitForSeconds(0.1f));
                }

                // Checkpoint hits, tutorial-name hits and unmatched hits end here without waiting.
                return this.Finish();
            }

            /// <summary>
            /// Moves the enumerator to state 1 and returns false, so the coroutine runner stops and
            /// any later MoveNext also returns false.
            /// </summary>
            private bool Finish()
            {
                base.YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Restarts a run in stages. It first resets per-run state, then fades the camera to opaque and
    /// resets the vehicle and audio behind the fade. Finally it fades back in over two seconds
    /// while the spawn and difficulty invokes restart.
    /// </summary>
    [Serializable]
    internal sealed class StartRestartIterator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal mainSteering steering;

        public StartRestartIterator(mainSteering self_)
        {
            this.steering = self_;
        }

        /// <summary>
        /// Each call builds a fresh Enumerator for the same steering, so every restart begins at
        /// the entry path.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(this.steering);
        }

        [Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Kept as enumerator fields so that state 4 can set the joint's z angle; jointRotation
            /// is set to 0 there.
            /// </summary>
            internal int jointRotation;

            internal UnityEngine.Vector3 jointAngles;

            internal mainSteering steering;

            public Enumerator(mainSteering self_)
            {
                this.steering = self_;
            }

            public override bool MoveNext()
            {
                // Same Boo state pattern as the collision enumerator: the entry path runs first,
                // and state 1 means done.
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                    {
                        // One frame after the entry path, the overlay fades to fully opaque over
                        // 0.1 s, ignoring timeScale. The 0.2 s wait lets the fade complete before
                        // the reset happens.
                        Boo.Lang.Hash hash = new Boo.Lang.Hash();
                        hash.Add("amount", 1);
                        hash.Add("time", 0.1f);
                        hash.Add("ignoretimescale", true);
                        iTween.CameraFadeTo(hash);
                        return base.Yield(3, new UnityEngine.WaitForSeconds(0.2f));
                    }
                    case 3:
                    {
                        // Behind the opaque fade, the vehicle returns to (0, 0.363188, 0) with no
                        // rotation and the game-over flag is cleared.
                        this.steering.gameover_panel.enabled = false;
                        this.steering.transform.rotation = UnityEngine.Quaternion.Euler(0f, 0f, 0f);
                        this.steering.vehicle.rigidbody.isKinematic = true;
                        this.steering.vehicle.rigidbody.isKinematic = false;
                        this.steering.isGameover = false;
                        this.steering.transform.position = new UnityEngine.Vector3(0f, 0.363188f, 0f);
                        this.steering.StartCoroutine_Auto(this.steering.music_start());
                        this.steering.isCombo = false;
                        this.steering.dieObstacles();
                        // The first audio source plays at the music volume and the second is
                        // muted, whatever the previous run left them at.
                        this.steering.audio_camera.audio.volume = 1f * this.steering.musicVolume;
                        this.steering.audio_camera_2.audio.volume = 0f * this.steering.musicVolume;
                        iTween.CameraFadeAdd();
                        return base.YieldDefault(4);
                    }
                    case 4:
                    {
                        // The overlay fades back to transparent over 2 s, again ignoring
                        // timeScale.
                        Boo.Lang.Hash hash = new Boo.Lang.Hash();
                        hash.Add("amount", 0);
                        hash.Add("time", 2);
                        hash.Add("ignoretimescale", true);
                        iTween.CameraFadeTo(hash);
                        this.steering.StartCoroutine_Auto(this.steering.DestroyGUILayer(2));
                        // Starting speed grows by 2 per level: a default_velocity of 10 at
                        // currentLevel 3 gives 16. currentLevel was loaded from "player_level" in
                        // the entry path.
                        this.steering.fwd_speed = this.steering.default_velocity + this.steering.currentLevel * 2;
                        this.steering.event_now_panel.GetComponent<UIPanel>().alpha = 0f;
                        this.steering.slowmotion = 1;
                        this.steering.slowmo_panel.GetComponent<UIPanel>().enabled = false;
                        this.steering.is_slowmo_inprogress = 0;
                        this.steering.isGameover = false;
                        // The per-day run count lives under a key built from "runsToday" and the
                        // data field, and is incremented once per restart.
                        UnityEngine.PlayerPrefs.SetInt("runsToday" + this.steering.data, UnityEngine.PlayerPrefs.GetInt("runsToday" + this.steering.data) + 1);
                        this.steering.playing = 1;
                        this.steering.paused = 0;
                        this.steering.fwd_accel = 0.01f;
                        // Collisions between layers 9 and 10 are switched back on for the new run.
                        UnityEngine.Physics.IgnoreLayerCollision(9, 10, false);
                        this.steering.cd = false;
                        this.steering.score = 0;
                        this.jointRotation = 0;
                        // eulerAngles returns a copy, so the angles are read, only z is replaced
                        // with jointRotation, and the whole vector is written back. The x and y
                        // angles keep their values.
                        this.jointAngles = this.steering.joint.transform.eulerAngles;
                        this.jointAngles.z = (float) this.jointRotation;
                        this.steering.joint.transform.eulerAngles = this.jointAngles;
                        this.steering.near_miss_count = 0;
                        this.steering.distance = 0;
                        this.steering.tp_points = 0;
                        this.steering.shield_used = false;
                        // Each repeating invoke is cancelled before it is started again.
                        // InvokeRepeating adds another schedule rather than replacing one, so
                        // without the cancels every restart would add a further copy.
                        this.steering.CancelInvoke("Rez");
                        this.steering.CancelInvoke("Bonus_Rez");
                        this.steering.CancelInvoke("Bonus_Rez");
                        this.steering.CancelInvoke("zmien_trudnosc");
                        this.steering.CancelInvoke("RezFalling");
                        this.steering.CancelInvoke("RezGrowing");
                        this.steering.StartCoroutine("RenderGameUI");
                        // Rez repeats every rez_freq seconds, which the entry path set to 0.3.
                        // zmien_trudnosc runs every 3 s after a 3 s delay, and Bonus_Rez runs
                        // every bonus_rez_time after a 2 s delay.
                        this.steering.InvokeRepeating("Rez", 0f, this.steering.rez_freq);
                        this.steering.StopCoroutine("CamInvert");
                        this.steering.event_survived_panel.GetComponent<UIPanel>().enabled = false;
                        // Fog and the camera background are reset to the same light grey.
                        UnityEngine.RenderSettings.fogColor = new UnityEngine.Color(0.933f, 0.933f, 0.933f);
                        this.steering.game_camera.backgroundColor = new UnityEngine.Color(0.933f, 0.933f, 0.933f);
                        this.steering.StopCoroutine("EarthQuake");
                        this.steering.InvokeRepeating("zmien_trudnosc", 3f, 3f);
                        this.steering.InvokeRepeating("Bonus_Rez", 2f, this.steering.bonus_rez_time);
                        // Recalibration starts only when isConsole is false.
                        if (!this.steering.isConsole)
                            this.steering.StartCoroutine("Recalibration");
                        this.steering.StopCoroutine("Twister");
                        // The shield count is read back from the CryptoPlayerPrefs key
                        // "shield_count" for the new run.
                        this.steering.shieldCount = CryptoPlayerPrefs.GetInt("shield_count");
                        return base.Yield(5, new UnityEngine.WaitForSeconds(0.2f));
                    }
                    case 5:
                        // Last step: the briefing panel fades out over 1 s, both music sources
                        // start, the event panel is hidden, and the enumerator is marked done.
                        TweenAlpha.Begin(this.steering.briefing_panel, 1f, 0f);
                        this.steering.audio_camera.audio.Play();
                        this.steering.audio_camera_2.audio.Play();
                        this.steering.event_now_panel.GetComponent<UIPanel>().alpha = 0f;
                        base.YieldDefault(1);
                        return false;
                }

                // Entry path. Per-run counters and flags are zeroed and stats are prepared before
                // any fade starts, since the fades only begin in state 2.
                this.steering.nvidia_cubesRezzed = 0;
                this.steering.nvidia_sponsoredCr = 0;
                this.steering.nvidia_sponsoredVS = 0;
                System.GC.Collect();
                this.steering.nvidia_cubesCaughtCount = 0;
                this.steering.targetModuleScore = 900000000;
                this.steering.realtimeManager.SendMessage("singleGameStart");
                this.steering.quickShopShown = false;
                this.steering.expUsed = false;
                // Random ids are fetched only when the device reports some network reachability.
                if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
                    this.steering.StartCoroutine_Auto(this.steering.targetWidget.getRandomIds());
                this.steering.harvesterUsed = false;
                this.steering.scoreUsed = false;
                this.steering.headUsed = false;
                this.steering.ManagerOfAds.SendMessage("loadAllAds");
                this.steering.shieldDialogShown = 0;
                this.steering.clickedShield = 0;
                this.steering.startedBuying = 0;
                this.steering.rozbiegowka = true;
                this.steering.currentLevel = UnityEngine.PlayerPrefs.GetInt("player_level");
                this.steering.RandomizeSeed();
                this.steering.start_panel.enabled = false;
                this.steering.i_invul = 0;
                this.steering.i_slowmo = 0;
                this.steering.klatki = 0;
                this.steering.fps = 0f;
                this.steering.clickedShield = 0;
                // The elapsed czas is added to the stored "time_played" total, truncated to an
                // int, and then zeroed so it is never counted twice. For example, a stored 1200
                // plus a czas of 45 gives 1245.
                UnityEngine.PlayerPrefs.SetInt("time_played", (int) (UnityEngine.PlayerPrefs.GetInt("time_played") + this.steering.czas));
                this.steering.czas = 0;
                this.steering.bonuses_gained = 0;
                this.steering.events_survived = 0;
                this.steering.ui_panel.SendMessage("Black");
                this.steering.total_tp_points = 0;
                this.steering.disortion.enabled = false;
                this.steering.crooked = 0;
                this.steering.CreateSound(this.steering.startSound, 1f, 1f * this.steering.soundVolume, 0f);
                this.steering.StopCoroutine("Twister");
                this.steering.StopCoroutine("CamInvert");
                this.steering.StopCoroutine("Inversion");
                this.steering.StopCoroutine("EarthQuake");
                TweenAlpha.Begin(this.steering.gameoverpanel_gameObject, 1f, 0f);
                TweenAlpha.Begin(UnityEngine.GameObject.Find("UI"), 2f, 1f);
                this.steering.slowmosGained = 0;
                this.steering.bonusesGained = 0;
                this.steering.incrementAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 1);
                this.steering.RenderShieldCount();
                // skill is the average score per play, and the +1 keeps the divisor above zero
                // before any play is recorded. With total_score 60000 and total_plays 4, skill is
                // 12000, pointsToEvolve is 3000 and evolveMinus is 3.
                this.steering.skill = UnityEngine.PlayerPrefs.GetInt("total_score") * 1f / (UnityEngine.PlayerPrefs.GetInt("total_plays") + 1);
                this.steering.pointsToEvolve = this.steering.skill / 4;
                // pointsToEvolve never drops below 2500, so a player with no recorded score gets
                // 2500 and an evolveMinus of 2.5.
                if (this.steering.pointsToEvolve < 2500)
                    this.steering.pointsToEvolve = 2500;
                this.steering.evolveMinus = this.steering.pointsToEvolve * 1f / 1000;
                this.steering.ui_panel.SendMessage("Black");
                UnityEngine.Physics.IgnoreLayerCollision(12, 10, false);
                this.steering.HideComponents();
                // InvokeEvents first fires after event_interval seconds and then repeats at that
                // same interval.
                this.steering.InvokeRepeating("InvokeEvents", this.steering.event_interval, this.steering.event_interval);
                this.steering.slowmotion = 1;
                this.steering.rez_freq = 0.3f;
                // total_plays is overwritten with play_count, and the next restart uses it in the
                // skill average.
                UnityEngine.PlayerPrefs.SetInt("total_plays", this.steering.play_count);
                // timeScale goes back to 1 so that the new run, and the WaitForSeconds steps that
                // follow, run at normal speed.
                UnityEngine.Time.timeScale = 1f;
                iTween.CameraFadeAdd();
                this.steering.StartCoroutine("GrabPowerup");
                // Yielding null gives up one frame before state 2 starts the fade.
                return base.YieldDefault(2);
            }
        }
    }

    /// <summary>
    /// Cancels the current combo and shows "Combo lost" for two seconds, then hides the near-miss
    /// panel unless a new combo has begun in the meantime.
    /// </summary>
    [Serializable]
    internal sealed class ComboLostIterator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal mainSteering steering;

        public ComboLostIterator(mainSteering self_)
        {
            this.steering = self_;
        }

        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(this.steering);
        }

        [Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal mainSteering steering;

            public Enumerator(mainSteering self_)
            {
                this.steering = self_;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                    {
                        // isCombo is read again after the wait, so a combo that started during
                        // those two seconds keeps its panel visible.
                        if (!this.steering.isCombo)
                            this.steering.near_miss_panel.GetComponent<UIPanel>().enabled = false;
                        base.YieldDefault(1);
                        return false;
                    }
                }

                // The named near_miss coroutine is stopped and a 2 s cooldown starts. The combo is
                // then zeroed and the label turned red before Wibruj runs and the text changes.
                this.steering.StopCoroutine("near_miss");
                this.steering.StartCoroutine_Auto(this.steering.cooldown(2f));
                this.steering.isCombo = false;
                this.steering.combo_value = 0;
                this.steering.miss_label.GetComponent<UILabel>().color = UnityEngine.Color.red;
                this.steering.Wibruj();
                this.steering.miss_label.GetComponent<UILabel>().text = "Combo lost";
                return base.Yield(2, new UnityEngine.WaitForSeconds(2f));
            }
        }
    }

    /// <summary>
    /// Leaves the run for the shop: it resets the time scale, stores play time and activates the
    /// shop object. It then fades the camera to opaque, and finally shows and fades in the main
    /// shop panel.
    /// </summary>
    [Serializable]
    internal sealed class GoToShopIterator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal mainSteering steering;

        public GoToShopIterator(mainSteering self_)
        {
            this.steering = self_;
        }

        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(this.steering);
        }

        [Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal mainSteering steering;

            public Enumerator(mainSteering self_)
            {
                this.steering = self_;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                    {
                        // labels.Render runs first, then a fresh overlay fades to opaque over 1 s,
                        // ignoring timeScale. The 1.5 s wait gives that fade time to finish.
                        labels.Render();
                        iTween.CameraFadeAdd();
                        Boo.Lang.Hash hash = new Boo.Lang.Hash();
                        hash.Add("amount", 1);
                        hash.Add("time", 1);
                        hash.Add("ignoretimescale", true);
                        iTween.CameraFadeTo(hash);
                        return base.Yield(3, new UnityEngine.WaitForSeconds(1.5f));
                    }
                    case 3:
                        // The panel is enabled before TweenAlpha so that its 1 s fade to full
                        // alpha can be seen. GottaShoppin then runs and the enumerator ends.
                        this.steering.shopMainPanel.GetComponent<UIPanel>().enabled = true;
                        TweenAlpha.Begin(this.steering.shopMainPanel, 1f, 1f);
                        this.steering.store_handler.GottaShoppin();
                        base.YieldDefault(1);
                        return false;
                }

                // timeScale has to be 1 first, because WaitForSeconds counts scaled time and the
                // waits below would never finish while time is stopped.
                UnityEngine.Time.timeScale = 1f;
                // Same time_played flush as a restart, so time played before entering the shop is
                // added once and then zeroed.
                UnityEngine.PlayerPrefs.SetInt("time_played", (int) (UnityEngine.PlayerPrefs.GetInt("time_played") + this.steering.czas));
                this.steering.czas = 0;
                NGUITools.SetActive(this.steering.shop, true);
                return base.Yield(2, new UnityEngine.WaitForSeconds(0.05f));
            }
        }
    }

    [Serializable]
    internal sealed partial class SecondChanceIterator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal mainSteering owner;

        public SecondChanceIterator(mainSteering self_)
        {
            this.owner = self_;
        }

        /// <summary>
        /// Each call returns a fresh Enumerator bound to the same owner, so every run of the
        /// sequence starts from its initial state.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(this.owner);
        }

        [Serializable]
        internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal mainSteering owner;

            public Enumerator(mainSteering self_)
            {
                this.owner = self_;
            }
        }
    }
}
