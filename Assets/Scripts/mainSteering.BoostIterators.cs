/*
 * Runs two coroutine state machines for the powerup screen shown before a run on mainSteering. The
 * first shows the powerup panel with each boost's status and drains a timer bar frame by frame.
 * Partway down it clears the rozbiegowka flags on both this object and multiplayerRez. When
 * nvidia_event is set, it follows a separate special-event route instead. The second closes the
 * quick shop after a purchase, subtracts the cost from the stored "c" value, reports the item and
 * applies the matching boost. Both keep their position in _state, so each MoveNext call resumes at
 * the step chosen by the previous Yield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

public partial class mainSteering : LGC
{
    internal sealed partial class GrabPowerupIterator : GenericGenerator<WaitForSeconds>
    {
        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Bounds of the UTC window checked in Begin; Begin assigns both on every fresh start,
            /// so any value set beforehand is overwritten.
            /// </summary>
            internal DateTime eventStart;

            internal DateTime eventEnd;

            /// <summary>
            /// The mainSteering instance whose panels, labels, counters and flags every step reads
            /// and writes.
            /// </summary>
            internal mainSteering owner;

            public Enumerator(mainSteering self_)
            {
                owner = self_;
            }

            /// <summary>
            /// Dispatches on _state: 0 or any unlisted value starts at Begin, and 1 means finished.
            /// States 2 to 5 are the normal timer route, 6 to 10 the single-game event route and 11
            /// to 15 the platform-war event route. Each handler stores the next state through Yield
            /// or YieldDefault before returning true.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        return ShowPowerupCounts();
                    case 3:
                        return StartTimer();
                    case 4:
                        return RunTimer();
                    case 5:
                        return DisablePowerupPanel();
                    case 6:
                        // Re-entered once per frame while the event timer drains; 7 is the state
                        // taken once the bar is empty.
                        return RunEventTimer(6, 7);
                    case 7:
                        return ShowSingleGameEvent();
                    case 8:
                        return EndRunUp(9);
                    case 9:
                        return FadeOutEvent(10);
                    case 10:
                        return CloseEventPanel();
                    case 11:
                        return RunEventTimer(11, 12);
                    case 12:
                        return ShowPlatformWarEvent();
                    case 13:
                        return EndRunUp(14);
                    case 14:
                        return FadeOutEvent(15);
                    case 15:
                        return CloseEventPanel();
                    default:
                        return Begin();
                }
            }

            /// <summary>
            /// Entry step: decides whether the special event is on, then shows and enables the
            /// powerup panel and prepares its cells before waiting one second. The rozbiegowka flag
            /// set here is cleared later by RunTimer or EndRunUp.
            /// </summary>
            private bool Begin()
            {
                eventStart = new DateTime(2014, 9, 26, 17, 0, 0, 0, DateTimeKind.Utc);
                eventEnd = new DateTime(2014, 9, 28, 16, 59, 59, 0, DateTimeKind.Utc);
                // Both comparisons are strict, so the event is on only strictly between eventStart
                // and eventEnd. Setting harvesterUsed along with the flag marks the harvester as
                // taken without any shop purchase.
                if (DateTime.UtcNow > eventStart && eventEnd > DateTime.UtcNow)
                {
                    owner.nvidia_event = true;
                    owner.harvesterUsed = true;
                    Debug.Log("Nvidia event triggered automatically!");
                }
                // A stored value can switch the same event on outside the window; either check
                // alone is enough, and neither ever turns the flag back off.
                if (CryptoPlayerPrefs.GetInt("nvidia_event") == 667)
                {
                    owner.nvidia_event = true;
                    owner.harvesterUsed = true;
                    Debug.Log("Nvidia event triggered manually! This is testmode!");
                }
                NGUITools.SetActive(owner.grabPowerupPanel, true);
                owner.setupCells();
                owner.rozbiegowka = true;
                ((UIPanel)owner.grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = true;
                return Yield(2, new WaitForSeconds(1f));
            }

            /// <summary>
            /// Fills each boost label with one of three states. An active module shows "activated!"
            /// in orange and marks the boost used. A positive stock shows the count dimmed, and
            /// otherwise the dimmed price text appears. For example, score_module 0 with
            /// score_doubler 3 gives "you have: 3".
            /// </summary>
            private bool ShowPowerupCounts()
            {
                if (owner.experience_module == 1)
                {
                    owner.expCountLabel.text = "activated!";
                    owner.expCountLabel.color = new Color(1f, 0.7f, 0f);
                    owner.expUsed = true;
                }
                else if (owner.experience_doubler > 0)
                {
                    owner.expCountLabel.text = "you have: " + owner.experience_doubler;
                    owner.expCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                else
                {
                    owner.expCountLabel.text = "2 credits";
                    owner.expCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                if (owner.score_module == 1)
                {
                    owner.scoreCountLabel.text = "activated!";
                    owner.scoreCountLabel.color = new Color(1f, 0.7f, 0f);
                    owner.scoreUsed = true;
                }
                else if (owner.score_doubler > 0)
                {
                    owner.scoreCountLabel.text = "you have: " + owner.score_doubler;
                    owner.scoreCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                else
                {
                    owner.scoreCountLabel.text = "2 credits";
                    owner.scoreCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                // Headstart has no module check, so this step never shows "activated!" for it or
                // marks it used.
                if (owner.headstart1 > 0)
                {
                    owner.headstartCountLabel.text = "you have: " + owner.headstart1;
                    owner.headstartCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                else
                {
                    owner.headstartCountLabel.text = "2 credits";
                    owner.headstartCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                if (owner.harvest_module == 1)
                {
                    owner.harvesterCountLabel.text = "activated!";
                    owner.harvesterCountLabel.color = new Color(1f, 0.7f, 0f);
                    owner.harvesterUsed = true;
                }
                else if (owner.harvesterCount > 0)
                {
                    owner.harvesterCountLabel.text = "you have: " + owner.harvesterCount;
                    owner.harvesterCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                else
                {
                    owner.harvesterCountLabel.text = "2 credits";
                    owner.harvesterCountLabel.color = new Color(1f, 1f, 1f, 0.4f);
                }
                // After 0.35 s the next call runs StartTimer in state 3.
                return Yield(3, new WaitForSeconds(0.35f));
            }

            /// <summary>
            /// Fades the panel in and fills the bar. The first countdown tick then runs inside this
            /// same MoveNext call, so state 3 is not revisited.
            /// </summary>
            private bool StartTimer()
            {
                TweenAlpha.Begin(owner.grabPowerupPanel, 0.3f, 1f);
                owner.timerBar.fillAmount = 1f;
                if (owner.nvidia_event)
                {
                    return StartEventScenario();
                }
                return RunTimer();
            }

            /// <summary>
            /// Normal countdown: each frame takes 0.004 off the bar, so a full bar lasts about 250
            /// frames. Once the bar drops below half, after about 125 ticks, the rozbiegowka flags
            /// are cleared on every remaining tick. When it reaches zero or less, the panel fades
            /// out over 0.3 s before state 5 disables it.
            /// </summary>
            private bool RunTimer()
            {
                if (owner.timerBar.fillAmount > 0f)
                {
                    owner.timerBar.fillAmount = owner.timerBar.fillAmount - 0.004f;
                    if (!(owner.timerBar.fillAmount >= 0.5f))
                    {
                        owner.multiplayerRez.rozbiegowka = false;
                        owner.rozbiegowka = false;
                    }
                    // Yields null, so Unity resumes the coroutine on the next frame in state 4.
                    return YieldDefault(4);
                }
                TweenAlpha.Begin(owner.grabPowerupPanel, 0.3f, 0f);
                return Yield(5, new WaitForSeconds(0.3f));
            }

            private bool DisablePowerupPanel()
            {
                ((UIPanel)owner.grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
                return Finish();
            }

            /// <summary>
            /// Picks the event route by game mode: a single game (multiplayerGame 0) uses states 6
            /// to 10, and platform war (platformWar 1) uses 11 to 15. Any other mode ends the
            /// enumerator at once, without a countdown.
            /// </summary>
            private bool StartEventScenario()
            {
                Debug.Log("Nvidia scenario!");
                if (owner.multiplayerGame == 0)
                {
                    Debug.Log("Nvidia scenario singlegame");
                    return RunEventTimer(6, 7);
                }
                if (owner.platformWar == 1)
                {
                    Debug.Log("Nvidia scenario PW");
                    return RunEventTimer(11, 12);
                }
                Debug.Log("Nvidia unsupported game mode");
                return Finish();
            }

            /// <summary>
            /// Shared event countdown: drains 0.006 per frame, about 167 frames from full. Unlike
            /// RunTimer it never touches the rozbiegowka flags; EndRunUp clears them later.
            /// tickState keeps the loop in its own route, and doneState is where it continues after
            /// the 0.3 s fade.
            /// </summary>
            private bool RunEventTimer(int tickState, int doneState)
            {
                if (owner.timerBar.fillAmount > 0f)
                {
                    owner.timerBar.fillAmount = owner.timerBar.fillAmount - 0.006f;
                    return YieldDefault(tickState);
                }
                TweenAlpha.Begin(owner.grabPowerupPanel, 0.3f, 0f);
                return Yield(doneState, new WaitForSeconds(0.3f));
            }

            /// <summary>
            /// Hides the powerup panel and shows the event panel. The cube fades in from
            /// transparent over one second through iTween.FadeFrom, and 0.9 s later state 8 runs
            /// EndRunUp.
            /// </summary>
            private bool ShowSingleGameEvent()
            {
                ((UIPanel)owner.grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
                NGUITools.SetActive(owner.nvidiaSpecialEventPanel, true);
                TweenAlpha.Begin(owner.nvidiaSpecialEventPanel, 0.3f, 1f);
                Hashtable item = new Hashtable();
                item.Add("alpha", 0f);
                item.Add("time", 1);
                iTween.FadeFrom(owner.nvidiaCubeOnPanel, item);
                return Yield(8, new WaitForSeconds(0.9f));
            }

            /// <summary>
            /// Same as ShowSingleGameEvent, except the cube fades to full alpha with iTween.FadeTo
            /// and the route continues at state 13.
            /// </summary>
            private bool ShowPlatformWarEvent()
            {
                ((UIPanel)owner.grabPowerupPanel.GetComponent(typeof(UIPanel))).enabled = false;
                NGUITools.SetActive(owner.nvidiaSpecialEventPanel, true);
                TweenAlpha.Begin(owner.nvidiaSpecialEventPanel, 0.3f, 1f);
                Hashtable item = new Hashtable();
                item.Add("alpha", 1f);
                item.Add("time", 1);
                iTween.FadeTo(owner.nvidiaCubeOnPanel, item);
                return Yield(13, new WaitForSeconds(0.9f));
            }

            /// <summary>
            /// Clears the rozbiegowka flags on both objects, then holds the event panel on screen
            /// for 1.7 s before the fade-out step.
            /// </summary>
            private bool EndRunUp(int nextState)
            {
                owner.multiplayerRez.rozbiegowka = false;
                owner.rozbiegowka = false;
                return Yield(nextState, new WaitForSeconds(1.7f));
            }

            /// <summary>
            /// Fades the cube and the event panel to transparent together over 0.3 s. It then waits
            /// the same time, so CloseEventPanel deactivates the panel only after the fade.
            /// </summary>
            private bool FadeOutEvent(int nextState)
            {
                Hashtable item = new Hashtable();
                item.Add("alpha", 0f);
                item.Add("time", 0.3f);
                iTween.FadeTo(owner.nvidiaCubeOnPanel, item);
                TweenAlpha.Begin(owner.nvidiaSpecialEventPanel, 0.3f, 0f);
                return Yield(nextState, new WaitForSeconds(0.3f));
            }

            private bool CloseEventPanel()
            {
                NGUITools.SetActive(owner.nvidiaSpecialEventPanel, false);
                return Finish();
            }

            /// <summary>
            /// Stores state 1, where MoveNext returns false, and reports the end now; any later
            /// call also stays finished.
            /// </summary>
            private bool Finish()
            {
                YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Enumerable wrapper: each GetEnumerator call builds a fresh QuickShopPurchase for the same
    /// owner, starting at state 0.
    /// </summary>
    [Serializable]
    internal sealed class BoughtFromQuickShopIterator : GenericGenerator<WaitForSeconds>
    {
        internal mainSteering owner;

        public BoughtFromQuickShopIterator(mainSteering self_)
        {
            owner = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new QuickShopPurchase(owner);
        }

        [Serializable]
        internal sealed class QuickShopPurchase : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal mainSteering owner;

            public QuickShopPurchase(mainSteering self_)
            {
                owner = self_;
            }

            /// <summary>
            /// State 0 closes the shop: it stops the ShowQuickShopPanel coroutine, restores
            /// Time.timeScale to 1 and fades the panel out. State 2 then completes the purchase and
            /// ends.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        return CompletePurchase();
                    default:
                        owner.StopCoroutine("ShowQuickShopPanel");
                        // WaitForSeconds counts scaled time, so restoring the time scale before
                        // the 0.25 s wait lets the wait finish even if the game was running at
                        // scale 0.
                        Time.timeScale = 1f;
                        TweenAlpha.Begin(owner.QuickShopPanel, 0.25f, 0f);
                        return Yield(2, new WaitForSeconds(0.25f));
                }
            }

            /// <summary>
            /// Deactivates the shop panel, then acts on owner.wantedToBuy by exact string match;
            /// any other value, null included, falls through to the headstart branch. Every branch
            /// subtracts 2 from the stored "c" value, the same amount the labels show as "2
            /// credits".
            /// </summary>
            private bool CompletePurchase()
            {
                ((UIPanel)owner.QuickShopPanel.GetComponent(typeof(UIPanel))).enabled = false;
                NGUITools.SetActive(owner.QuickShopPanel, false);
                if (owner.wantedToBuy == "score")
                {
                    Debug.Log("score doubler bought through quickshop");
                    CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - 2);
                    owner.scoreUsed = true;
                    // The score doubler and headstart report a different item id in a multiplayer
                    // game (multiplayerGame not 0) than in a single game.
                    if (owner.multiplayerGame == 0)
                    {
                        owner.StartCoroutine(DataspinManager.PurchaseItem("vs_doubler_1", 1));
                    }
                    else
                    {
                        owner.StartCoroutine(DataspinManager.PurchaseItem("ch_vs_doubler_1", 1));
                    }
                    owner.scoreCountLabel.text = "activated!";
                    owner.CreateSound(owner.cashSound, 1f, 1f * owner.soundVolume, 0f);
                    owner.scoreCountLabel.color = new Color(1f, 0.7f, 0f);
                }
                else if (owner.wantedToBuy == "exp")
                {
                    Debug.Log("exp doubler bought through quickshop");
                    CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - 2);
                    owner.StartCoroutine(DataspinManager.PurchaseItem("exp_doubler_1", 1));
                    owner.expUsed = true;
                    owner.expCountLabel.text = "activated!";
                    owner.CreateSound(owner.cashSound, 1f, 1f * owner.soundVolume, 0f);
                    owner.expCountLabel.color = new Color(1f, 0.7f, 0f);
                }
                else if (owner.wantedToBuy == "harvester")
                {
                    Debug.Log("harvester bought through quickshop");
                    CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - 2);
                    owner.StartCoroutine(DataspinManager.PurchaseItem("harvester_1", 1));
                    owner.harvesterUsed = true;
                    owner.harvesterCountLabel.text = "activated!";
                    owner.CreateSound(owner.cashSound, 1f, 1f * owner.soundVolume, 0f);
                    owner.harvesterCountLabel.color = new Color(1f, 0.7f, 0f);
                }
                else
                {
                    Debug.Log("headstart bought through quickshop");
                    if (owner.multiplayerGame == 0)
                    {
                        owner.StartCoroutine(DataspinManager.PurchaseItem("headstart_1", 1));
                    }
                    else
                    {
                        owner.StartCoroutine(DataspinManager.PurchaseItem("ch_headstart_1", 1));
                    }
                    CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - 2);
                    // The headstart is applied at once by starting owner.Headstart with 5000,
                    // rather than being marked used, and no label is updated.
                    owner.StartCoroutine(owner.Headstart(5000));
                    owner.CreateSound(owner.cashSound, 1f, 1f * owner.soundVolume, 0f);
                }
                // State 1 makes any later MoveNext return false.
                YieldDefault(1);
                return false;
            }
        }
    }
}
