/*
 * Coroutine bodies for mainSteering, written as generator state machines. Each outer class stores
 * its arguments and hands them to a new Enumerator. Each MoveNext call runs one step, then records
 * the next state with Yield along with a WaitForSeconds for Unity to wait on. The last step ends
 * with YieldDefault(1), so a later call in state 1 returns false. EventAnnounce picks an event by
 * id, counts down, and starts it. The falling, fog, growing, earthquake, inversion and twister
 * routines set event_indicator and then start EndEvent, which reads that indicator to stop the
 * right spawner, wait and pay the survival bonus. Slow motion, immunity, second chance and
 * clearing share owner state such as timeScale, audio pitch and the layer 9/10 collision setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using ThinksquirrelSoftware.Utilities;

public partial class mainSteering : LGC
{
    internal sealed partial class SecondChanceIterator : GenericGenerator<WaitForSeconds>
    {
        internal sealed partial class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Runs the second-chance rewind in four steps. The first step starts a half-speed
            /// rewind with backward audio and pauses spawning. Two seconds later the rewind ends
            /// and pitch is restored. One second after that, spawning resumes. One second later,
            /// collisions are restored and the panel is hidden. Time.timeScale is forced to 1
            /// before the waits, so each wait lasts about the real seconds it names unless
            /// something else changes timeScale meanwhile.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        // State 1 is stored by YieldDefault(1) in the last step, so any call after
                        // completion reports no more items.
                        return false;
                    case 2:
                        // Runs 2 s after the first step. It ends the rewind started there and then
                        // undoes its side effects: pitch goes back to 1, the panel fades out, and
                        // UnRewindCollapse pairs with the earlier RewindCollapse broadcast.
                        RewindManager.StopRewind();
                        ((AudioSource)owner.audio_camera.GetComponent(typeof(AudioSource))).pitch = 1f;
                        ((AudioSource)owner.audio_camera_2.GetComponent(typeof(AudioSource))).pitch = 1f;
                        Time.timeScale = 1f;
                        TweenAlpha.Begin(owner.second_chance_panel, 1f, 0f);
                        owner.audio_camera.audio.pitch = 1;
                        owner.audio_camera_2.audio.pitch = 1;
                        owner.FallingBroadcast("UnRewindCollapse");
                        return Yield(3, new WaitForSeconds(1f));
                    case 3:
                        // Spawning restarts 1 s after the rewind ends. Single-player repeats Rez
                        // every rez_freq seconds after an initial delay of rez_freq, and
                        // multiplayer hands the restart to multiplayerRez. The branch matches the
                        // one that paused spawning in the first step.
                        if (owner.multiplayerGame == 0) owner.InvokeRepeating("Rez", owner.rez_freq, owner.rez_freq); else owner.multiplayerRez.StartRezzing();
                        return Yield(4, new WaitForSeconds(1f));
                    case 4:
                        // If an immunity is running (is_invul_inprogress nonzero), collisions
                        // between layers 9 and 10 stay ignored, so the second chance does not cut
                        // it short. Otherwise they come back here, about 2 s after the rewind
                        // stopped.
                        if (owner.is_invul_inprogress == 0) Physics.IgnoreLayerCollision(9, 10, false); else Physics.IgnoreLayerCollision(9, 10, true);
                        ((UIPanel)owner.second_chance_panel.GetComponent(typeof(UIPanel))).enabled = false;
                        YieldDefault(1);
                        return false;
                    default:
                        // First step. It marks the shield as spent and clears isGameover so the
                        // run continues. Layers 9 and 10 stop colliding for the whole rewind and
                        // the 2 s after it.
                        owner.clickedShield = 1;
                        owner.shieldDialogShown = 0;
                        owner.shield_used = true;
                        Physics.IgnoreLayerCollision(9, 10, true);
                        Time.timeScale = 1f;
                        TweenAlpha.Begin(owner.notSoDeadPanel, 0.2f, 0f);
                        owner.isGameover = false;
                        owner.CreateSound(owner.rewindSound, 1f, 1 * owner.soundVolume, 2.5f);
                        owner.shieldDialogShown = 0;
                        owner.clickedShield = 1;
                        owner.shield_used = true;
                        Physics.IgnoreLayerCollision(9, 10, true);
                        // A pitch of -1 plays the camera audio backwards while the rewind lasts;
                        // step 2 sets it back to 1.
                        owner.audio_camera.audio.pitch = -1;
                        owner.FallingBroadcast("RewindCollapse");
                        ((AudioSource)owner.audio_camera.GetComponent(typeof(AudioSource))).pitch = -1f;
                        owner.audio_camera_2.audio.pitch = -1;
                        ((AudioSource)owner.audio_camera_2.GetComponent(typeof(AudioSource))).pitch = -1f;
                        ((UIPanel)owner.second_chance_panel.GetComponent(typeof(UIPanel))).enabled = true;
                        TweenAlpha.Begin(owner.second_chance_panel, 1f, 1f);
                        // The stripes move over 5 s, longer than the 2 s until the rewind is
                        // stopped.
                        TweenPosition.Begin(owner.rewind_stripes, 5f, new Vector3(500f, -6f, 0f));
                        RewindManager.RewindSpeed = 0.5f;
                        RewindManager.StartRewind();
                        // Spawning is paused for the rewind and restarted in step 3.
                        // CancelInvoke("Rez") only stops a repeat started by InvokeRepeating under
                        // that same name.
                        if (owner.multiplayerGame == 0) owner.CancelInvoke("Rez"); else owner.multiplayerRez.StopRezzing();
                        return Yield(2, new WaitForSeconds(2f));
                }
            }
        }
    }

    [Serializable]
    internal sealed class CleanIterator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The mainSteering whose methods and fields this coroutine drives; the same role as every
        /// other self field here.
        /// </summary>
        internal mainSteering self;

        public CleanIterator(mainSteering self_)
        {
            self = self_;
        }

        /// <summary>
        /// Each call builds a fresh Enumerator, so every enumeration begins at the first step.
        /// </summary>
        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// Fades the camera to amount 1 over 1 s and waits that 1 s. It then calls dieObstacles
            /// while the view is covered and fades back to amount 0 over 1 s. The closing fade is
            /// not waited on; the coroutine ends as soon as the fade starts.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        self.dieObstacles();
                        // iTween takes its named arguments from a hashtable; CameraFadeTo reads
                        // "amount" and "time" from it.
                        Boo.Lang.Hash fadeOut = new Boo.Lang.Hash();
                        fadeOut.Add("amount", 0);
                        fadeOut.Add("time", 1);
                        iTween.CameraFadeTo(fadeOut);
                        YieldDefault(1);
                        return false;
                    default:
                        Boo.Lang.Hash fadeIn = new Boo.Lang.Hash();
                        fadeIn.Add("amount", 1);
                        fadeIn.Add("time", 1);
                        iTween.CameraFadeTo(fadeIn);
                        // The wait matches the 1 s fade time, so dieObstacles runs only after the
                        // fade-in has had its full duration.
                        return Yield(2, new WaitForSeconds(1f));
                }
            }
        }
    }

    [Serializable]
    internal sealed class FallingEventIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public FallingEventIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// After the 10 s wait, state 2 starts EndEvent and ends at once. The RezFalling repeat
            /// keeps firing until EndEvent cancels it.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // EndEvent runs as its own coroutine; this one does not wait for it.
                        self.StartCoroutine_Auto(self.EndEvent());
                        Debug.Log("total collpase ends!");
                        YieldDefault(1);
                        return false;
                    default:
                        Debug.Log("total collpase starts!");
                        // RezFalling repeats every 0.5 s, about 20 spawns over the 10 s, until
                        // cancelled by name. EndEvent does that when event_indicator is 2.
                        self.event_indicator = 2;
                        self.InvokeRepeating("RezFalling", 0.5f, 0.5f);
                        return Yield(2, new WaitForSeconds(10f));
                }
            }
        }
    }

    [Serializable]
    internal sealed class EndEventIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public EndEventIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// Shared ending for the events. The first step counts the survival in the field and in
            /// two PlayerPrefs keys, then branches on event_indicator. Indicator 1 restarts normal
            /// spawning. Indicators 2 and 5 cancel their event's spawner and wait 4 s or 3 s, and
            /// indicator 3 waits 2 s. When resumed, states 2 to 4 break out to the shared tail that
            /// pays the bonus and fades the event panel; state 5 disables the panel 1 s later.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 5:
                        ((UIPanel)self.event_now_panel.GetComponent(typeof(UIPanel))).enabled = false;
                        YieldDefault(1);
                        return false;
                    case 2:
                    case 3:
                    case 4:
                        break;
                    default:
                        self.events_survived++;
                        // The key is "eventsSurvived" followed by self.data, so each value of data
                        // keeps its own count. GetInt returns 0 for a missing key, so the first
                        // survival stores 1.
                        PlayerPrefs.SetInt("eventsSurvived" + self.data, PlayerPrefs.GetInt("eventsSurvived" + self.data) + 1);
                        // A single running total kept alongside the per-data count.
                        PlayerPrefs.SetInt("total_e_srv", PlayerPrefs.GetInt("total_e_srv") + 1);
                        // Indicator 1 restarts spawning at once. Rez fires with no initial delay,
                        // zmien_trudnosc every 3 s after 3 s, and Bonus_Rez every bonus_rez_time
                        // after 2 s. In multiplayer only multiplayerRez restarts.
                        if (self.event_indicator == 1)
                        {
                            if (self.multiplayerGame == 1)
                                self.multiplayerRez.StartRezzing();
                            else
                            {
                                self.InvokeRepeating("Rez", 0f, self.rez_freq);
                                self.InvokeRepeating("zmien_trudnosc", 3f, 3f);
                                self.InvokeRepeating("Bonus_Rez", 2f, self.bonus_rez_time);
                            }
                        }
                        else if (self.event_indicator == 2)
                        {
                            // Stops the RezFalling repeat that FallingEvent started, then waits 4
                            // s before the bonus.
                            self.CancelInvoke("RezFalling");
                            return Yield(2, new WaitForSeconds(4f));
                        }
                        else if (self.event_indicator == 3)
                        {
                            return Yield(3, new WaitForSeconds(2f));
                        }
                        else if (self.event_indicator == 5)
                        {
                            // Stops the RezGrowing repeat that GrowingEvent started, then waits 3
                            // s before the bonus.
                            self.CancelInvoke("RezGrowing");
                            return Yield(4, new WaitForSeconds(3f));
                        }
                        // Indicator 1, and values with no branch here such as 4 and 6 (set by the
                        // earthquake, inversion and twister routines), reach the tail with no
                        // wait.
                        break;
                }
                // The bonus is 5000 raised by 10% per event_b_level and truncated to int. Level 3
                // gives 5000 × 1.3 = 6500; level 0 gives 5000.
                self.score = (int)(self.score + 5000 * (1 + self.event_b_level * 1f / 10f));
                // Same formula computed as a float for display, so level 3 shows "+6500 points".
                self.event_points_label.text = "+" + (5000 * (1 + self.event_b_level * 0.1f)).ToString() + " points";
                self.StartCoroutine_Auto(PingPongTween.AlphaTween(self.event_survived_panel, 0.5f, 1, 1f, 0));
                // The in-progress flag drops when the bonus is paid, 1 s before the event panel is
                // disabled in state 5.
                self.isEventInProgress = false;
                TweenAlpha.Begin(self.event_now_panel, 1f, 0f);
                return Yield(5, new WaitForSeconds(1f));
            }
        }
    }

    [Serializable]
    internal sealed class FogEventIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public FogEventIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// Sets indicator 3 and starts TweenujKolor and TweenujFog as separate coroutines that
            /// run alongside this one. After a 10 s wait it starts EndEvent and ends.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        self.StartCoroutine_Auto(self.EndEvent());
                        YieldDefault(1);
                        return false;
                    default:
                        // EndEvent gives indicator 3 a 2 s tail wait before the bonus.
                        self.event_indicator = 3;
                        self.StartCoroutine_Auto(self.TweenujKolor(0.933f, 0f));
                        self.StartCoroutine_Auto(self.TweenujFog(300, 150));
                        return Yield(2, new WaitForSeconds(10f));
                }
            }
        }
    }

    [Serializable]
    internal sealed class EarthQuakeIterator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// Shake count taken from the ile constructor argument and copied into each Enumerator.
        /// </summary>
        internal int times;

        internal mainSteering self;

        public EarthQuakeIterator(int ile, mainSteering self_)
        {
            times = ile;
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(times, self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal int index;

            internal int times;

            internal mainSteering self;

            public Enumerator(int ile, mainSteering self_) : base()
            {
                times = ile;
                self = self_;
            }

            /// <summary>
            /// A counted loop in state form: a fresh start sets index to 0, and each resume from
            /// state 2 adds one. While index &lt; times, it gives a strong shake and waits 0.1 s,
            /// so 100 gives 100 shakes over about 10 s. A lighter closing shake follows. A times of
            /// 0 or less goes straight to the closing shake.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        index++;
                        break;
                    default:
                        index = 0;
                        break;
                }
                if (index < times)
                {
                    CameraShake.Shake(3, Vector3.one, new Vector3(2f, 2f, 2f), 0.1f, 50f, 0f, 1f, true);
                    return Yield(2, new WaitForSeconds(0.1f));
                }
                CameraShake.Shake(3, Vector3.one, Vector3.one, 0.02f, 50f, 0f, 1f, true);
                // EndEvent has no branch for 4, so an earthquake-ended event goes directly to the
                // bonus.
                self.event_indicator = 4;
                // Only the standalone earthquake (100 shakes, from EventAnnounce) ends the event
                // here. The 25-shake runs used during inversion leave the ending to CamInvert.
                if (times == 100)
                    self.StartCoroutine_Auto(self.EndEvent());
                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class EventAnnounceIterator : GenericGenerator<WaitForSeconds>
    {
        internal int eventId;

        internal mainSteering self;

        public EventAnnounceIterator(int l, mainSteering self_)
        {
            eventId = l;
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(eventId, self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal float countdown;

            internal int eventId;

            internal mainSteering self;

            public Enumerator(int l, mainSteering self_) : base()
            {
                eventId = l;
                self = self_;
            }

            /// <summary>
            /// The first call logs the id and takes its absolute value. If event_module is 1, it
            /// shows the incoming panel and a 3 s countdown that drops by 0.02 per resume,
            /// refreshing the timer text and the progress fill. When the countdown finishes, it
            /// starts the chosen event, shows event_now_panel, and disables the incoming panel 1 s
            /// later. If event_module is not 1, the event starts at once with no countdown.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 3:
                        ((UIPanel)self.inc_event_panel.GetComponent(typeof(UIPanel))).enabled = false;
                        YieldDefault(1);
                        return false;
                }
                // State 2 means resuming inside the countdown; any other state that reaches this
                // point is the first call.
                bool countingDown = _state == 2;
                if (!countingDown)
                {
                    Debug.Log("Startingevent: " + eventId);
                    // Negative ids map to their positive counterpart, so -3 starts the earthquake
                    // just as 3 does.
                    eventId = Mathf.Abs(eventId);
                    countdown = default(float);
                    // When event_module is not 1, countingDown stays false, no panel or countdown
                    // appears, and the event starts in this same call.
                    if (self.event_module == 1)
                    {
                        ((UIPanel)self.inc_event_panel.GetComponent(typeof(UIPanel))).enabled = true;
                        TweenAlpha.Begin(self.inc_event_panel, 1f, 1f);
                        countdown = 3f;
                        if (eventId == 0) self.event_name_label.text = "Incoming event:\nTunnel of death";
                        else if (eventId == 1) self.event_name_label.text = "Incoming event:\nTotal collapse";
                        else if (eventId == 2) self.event_name_label.text = "Incoming event:\ncrushers";
                        else if (eventId == 3) self.event_name_label.text = "Incoming event:\nEarthQuake";
                        else if (eventId == 4) self.event_name_label.text = "Incoming event:\nInversion";
                        else if (eventId == 5) self.event_name_label.text = "Incoming event:\nGrowing voxels";
                        else if (eventId == 6) self.event_name_label.text = "Incoming event:\nTwister";
                        countingDown = true;
                    }
                }
                if (countingDown)
                {
                    // From 3 s in 0.02 steps, this takes about 150 resumes. Each resume waits at
                    // least one frame, so at 60 frames per second the countdown lasts about 2.5 s.
                    // The 0.019 threshold ends the loop even when float rounding leaves a tiny
                    // positive remainder.
                    if (countdown > 0.019f)
                    {
                        countdown -= 0.02f;
                        self.event_timer.text = countdown.ToString("f2");
                        // The fill rises from 0 to 1 as the countdown falls; a countdown of 1.5
                        // gives (3 - 1.5) / 3 = 0.5.
                        self.event_progress.fillAmount = (3f - countdown) / 3f;
                        return Yield(2, new WaitForSeconds(0.01f));
                    }
                    // Reached only when the incoming panel was shown, so the fade-out is skipped
                    // when event_module is not 1.
                    TweenAlpha.Begin(self.inc_event_panel, 1f, 0f);
                }
                // Ids above 6 start nothing, but event_now_panel is still shown with whatever
                // label it had before.
                if (eventId == 0)
                {
                    self.BigCubesEvent();
                    self.event_now_label.text = "Tunnel of Death";
                }
                else if (eventId == 1)
                {
                    self.StartCoroutine_Auto(self.FallingEvent());
                    self.event_now_label.text = "Total Collapse";
                }
                else if (eventId == 2)
                {
                    self.StartCoroutine_Auto(self.Castling());
                    // Crushers use indicator 3, the same value as fog, so an EndEvent run with
                    // that value waits 2 s before the bonus.
                    self.event_indicator = 3;
                    self.event_now_label.text = "crushers";
                }
                else if (eventId == 3)
                {
                    // EarthQuake with 100 shakes starts EndEvent itself when it finishes.
                    self.StartCoroutine(self.EarthQuake(100));
                    self.event_now_label.text = "Earthquake";
                }
                else if (eventId == 4)
                {
                    // Started by name with play_count, so CamInvert can detect a new play during
                    // its hold. A 25-shake earthquake runs alongside the rotation.
                    self.StartCoroutine("CamInvert", self.play_count);
                    self.event_now_label.text = "Inversion";
                    self.StartCoroutine("EarthQuake", 25);
                }
                else if (eventId == 5)
                {
                    self.event_now_label.text = "growing voxels";
                    self.StartCoroutine_Auto(self.GrowingEvent());
                }
                else if (eventId == 6)
                {
                    self.StartCoroutine("Twister", self.play_count);
                    self.event_now_label.text = "Twister";
                }
                ((UIPanel)self.event_now_panel.GetComponent(typeof(UIPanel))).enabled = true;
                TweenAlpha.Begin(self.event_now_panel, 1f, 1f);
                return Yield(3, new WaitForSeconds(1f));
            }
        }
    }

    [Serializable]
    internal sealed class CamInvertIterator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The play_count at launch, compared again after the 8 s hold.
        /// </summary>
        internal int plays;

        internal mainSteering self;

        public CamInvertIterator(int plays, mainSteering self_)
        {
            this.plays = plays;
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(plays, self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Counts 1° steps: up to 180 going forward, then back down to 0 for the second half.
            /// </summary>
            internal int step;

            internal float angle;

            internal Vector3 euler;

            internal float backAngle;

            internal Vector3 backEuler;

            internal int plays;

            internal mainSteering self;

            public Enumerator(int plays, mainSteering self_) : base()
            {
                this.plays = plays;
                self = self_;
            }

            /// <summary>
            /// Turns the joint about z by 1° per step with 0.01 s waits for 180 steps, then holds 8
            /// s. If play_count is unchanged, it starts a 25-shake earthquake and turns 180 more 1°
            /// steps. The total of 360° leaves the joint at its starting angle. It then sets
            /// indicator 6, starts EndEvent and unlocks the achievement.
            /// </summary>
            public override bool MoveNext()
            {
                // Worked out from the state being resumed, before the switch: 3 (after the hold)
                // and 4 (mid return) are the second half, while 2 and a fresh start are the first
                // half.
                bool turningBack = _state == 3 || _state == 4;
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                    case 4:
                        break;
                    case 3:
                        // A changed play_count means a new play began during the hold. The
                        // coroutine stops here with no second half, no EndEvent and no
                        // achievement.
                        if (plays != self.play_count)
                        {
                            YieldDefault(1);
                            return false;
                        }
                        self.StartCoroutine_Auto(self.EarthQuake(25));
                        break;
                    default:
                        step = default(int);
                        break;
                }
                if (!turningBack)
                {
                    if (step < 180)
                    {
                        // eulerAngles is read, edited and written back as a whole because Vector3
                        // is a struct; editing z on the returned copy alone would not move the
                        // joint.
                        angle = self.joint.transform.eulerAngles.z + 1;
                        euler = self.joint.transform.eulerAngles;
                        euler.z = angle;
                        self.joint.transform.eulerAngles = euler;
                        step++;
                        return Yield(2, new WaitForSeconds(0.01f));
                    }
                    return Yield(3, new WaitForSeconds(8f));
                }
                if (step > 0)
                {
                    // Also adds 1°, continuing in the same direction: 180 + 180 = 360°, one full
                    // turn.
                    backAngle = self.joint.transform.eulerAngles.z + 1;
                    backEuler = self.joint.transform.eulerAngles;
                    backEuler.z = backAngle;
                    self.joint.transform.eulerAngles = backEuler;
                    step--;
                    return Yield(4, new WaitForSeconds(0.01f));
                }
                // Indicator 6 has no branch in EndEvent, so the bonus is paid without a wait.
                self.event_indicator = 6;
                self.StartCoroutine_Auto(self.EndEvent());
                unlockAchievement.Unlock("ACHIEVEMENT_ID_PLACEHOLDER");
                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class TwisterIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public TwisterIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal int step;

            internal float angle;

            internal Vector3 euler;

            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// Turns the joint 2° per step for 720 steps with 0.01 s waits: 1440°, four full turns,
            /// ending at the starting angle. It then sets indicator 6 and starts EndEvent.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        step = default(int);
                        break;
                }
                if (step < 720)
                {
                    angle = self.joint.transform.eulerAngles.z + 2;
                    euler = self.joint.transform.eulerAngles;
                    euler.z = angle;
                    self.joint.transform.eulerAngles = euler;
                    step++;
                    return Yield(2, new WaitForSeconds(0.01f));
                }
                self.event_indicator = 6;
                self.StartCoroutine_Auto(self.EndEvent());
                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class SlowMotionIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public SlowMotionIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// If no slow motion is running, it resets i_slowmo and the panel, drops audio pitch to
            /// 0.8, sets slowmotion to 2, halves timeScale and starts CalcSlowmo. If one is
            /// running, it restarts CalcSlowmo with i_slowmo reset to 0. Either way the progress
            /// icon scales to 250 and, 0.25 s later, back to 210. WaitForSeconds uses scaled time,
            /// so at timeScale 0.5 that wait takes about 0.5 s of real time.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        TweenScale.Begin(self.slowmo_progress, 0.25f, new Vector3(210f, 210f, 1f));
                        YieldDefault(1);
                        return false;
                    default:
                        if (self.is_slowmo_inprogress == 0)
                        {
                            self.i_slowmo = 0;
                            self.slowmo_panel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                            self.slowmo_panel.transform.localPosition = new Vector3(0f, 0f, 0f);
                            ((AudioSource)self.audio_camera.GetComponent(typeof(AudioSource))).pitch = 0.8f;
                            ((AudioSource)self.audio_camera_2.GetComponent(typeof(AudioSource))).pitch = 0.8f;
                            self.slowmotion = 2;
                            ((UIPanel)self.slowmo_panel.GetComponent(typeof(UIPanel))).enabled = true;
                            TweenAlpha.Begin(self.slowmo_panel, 0.25f, 1f);
                            self.StartCoroutine("CalcSlowmo");
                            Time.timeScale = 0.5f;
                            // When the immunity panel is up, both panels go to PrzesunPanel in the
                            // same argument order that ImmuneIterator uses.
                            if (((UIPanel)self.immune_panel.GetComponent(typeof(UIPanel))).enabled)
                                self.PrzesunPanel(self.slowmo_panel, self.immune_panel);
                        }
                        else
                        {
                            // CalcSlowmo is stopped by name and started again, with i_slowmo
                            // cleared in between, so the restarted run counts from 0.
                            self.StopCoroutine("CalcSlowmo");
                            self.i_slowmo = 0;
                            self.StartCoroutine("CalcSlowmo");
                        }
                        TweenScale.Begin(self.slowmo_progress, 0.25f, new Vector3(250f, 250f, 1f));
                        return Yield(2, new WaitForSeconds(0.25f));
                }
            }
        }
    }

    [Serializable]
    internal sealed class ImmuneIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public ImmuneIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// Same pattern as slow motion, for immunity. A fresh start resets i_invul and the
            /// panel, plays impactSound, stops layers 9 and 10 from colliding and starts CalcInvul.
            /// If one is running, it restarts CalcInvul with i_invul at 0. The progress icon scales
            /// to 250, then back to 210 after 0.25 s.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        TweenScale.Begin(self.immune_progress, 0.25f, new Vector3(210f, 210f, 1f));
                        YieldDefault(1);
                        return false;
                    default:
                        if (self.is_invul_inprogress == 0)
                        {
                            self.i_invul = 0;
                            self.immune_panel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                            self.immune_panel.transform.localPosition = new Vector3(0f, 0f, 0f);
                            ((UIPanel)self.immune_panel.GetComponent(typeof(UIPanel))).enabled = true;
                            self.CreateSound(self.impactSound, 1f, 1 * self.soundVolume, 0f);
                            // The second-chance routine restores this collision only when
                            // is_invul_inprogress is 0, so it leaves an active immunity in place.
                            Physics.IgnoreLayerCollision(9, 10, true);
                            TweenAlpha.Begin(self.immune_panel, 0.25f, 1f);
                            self.StartCoroutine("CalcInvul");
                            // Same argument order as in SlowMotionIterator: slowmo panel first,
                            // immune panel second.
                            if (((UIPanel)self.slowmo_panel.GetComponent(typeof(UIPanel))).enabled)
                                self.PrzesunPanel(self.slowmo_panel, self.immune_panel);
                        }
                        else
                        {
                            // CalcInvul is stopped by name and started again, with i_invul cleared
                            // in between, so the restarted run counts from 0.
                            self.StopCoroutine("CalcInvul");
                            self.i_invul = 0;
                            self.StartCoroutine("CalcInvul");
                        }
                        TweenScale.Begin(self.immune_progress, 0.25f, new Vector3(250f, 250f, 1f));
                        return Yield(2, new WaitForSeconds(0.25f));
                }
            }
        }
    }

    [Serializable]
    internal sealed class GrowingEventIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering self;

        public GrowingEventIterator(mainSteering self_)
        {
            self = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering self;

            public Enumerator(mainSteering self_) : base()
            {
                self = self_;
            }

            /// <summary>
            /// After the 8 s wait, state 2 starts EndEvent and ends. EndEvent, seeing indicator 5,
            /// cancels RezGrowing and waits 3 s before the bonus.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        self.StartCoroutine_Auto(self.EndEvent());
                        YieldDefault(1);
                        return false;
                    default:
                        // RezGrowing fires every 0.5 s, about 16 times over 8 s, until cancelled
                        // by name. EndEvent does that when event_indicator is 5.
                        self.event_indicator = 5;
                        self.InvokeRepeating("RezGrowing", 0.5f, 0.5f);
                        return Yield(2, new WaitForSeconds(8f));
                }
            }
        }
    }

    [Serializable]
    internal sealed partial class GrabPowerupIterator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The mainSteering that each new Enumerator receives.
        /// </summary>
        internal mainSteering self;

        public GrabPowerupIterator(mainSteering self_) : base()
        {
            self = self_;
        }

        /// <summary>
        /// A fresh Enumerator for each call, so each enumeration starts from the beginning.
        /// </summary>
        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }
    }
}
