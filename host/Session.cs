/*
 * Runs the game from text commands. The constructor registers the scenes, and the first Session in
 * a process also starts the push server and points WWW at it. Start must run before any command:
 * it resets the player loop, restores the game's statics, clears any dialog and loads a scene. Run
 * turns each command into held keys, queued touches, GUI clicks or dialog answers. These inputs
 * sit in shared static state (Input, GUI, AVMsgBox) and act only when Frames advances PlayerLoop.
 * Screen renders what is visible as text, and Quit ends the session once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
    // One run of the game: the scene list, the player loop at 60 frames a second of game time, and the player's commands.
    public class Session
    {
        /// <summary>
        /// Computed once, from the screen size when the class is first used; every tap and swipe
        /// starts here, so a 1280 by 720 screen gives (640, 360).
        /// </summary>
        static readonly Vector2 ScreenCentre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        // The push server stand-in, at the address of the setting PROGRAM_PUSH_SERVER (else a free loopback port); WWW sends the game's push.example there.
        internal static PushServer Push;
        /// <summary>
        /// Set only by Quit; once true, Frames runs nothing and Program stops reading commands.
        /// </summary>
        public bool Ended { get; private set; }

        public Session()
        {
            Scenes.Register();
            // Hands Blanks the test for which component types it may blank: those from the
            // UnityEngine assembly and those Scenes reports as kit components.
            Blanks.BlankableComponent = t => t.Assembly == typeof(UnityEngine.Object).Assembly || Scenes.IsKitComponent(t);
            // Push is static, so only the first Session in a process starts the server and adds
            // the WWW redirect; later sessions reuse both.
            if (Push == null)
            {
                string address = Environment.GetEnvironmentVariable("PROGRAM_PUSH_SERVER");
                Push = PushServer.Start(string.IsNullOrEmpty(address) ? PushServer.FreeLoopbackAddress() : address);
                WWW.Redirects["push.example"] = Push.Address;
            }
        }

        /// <summary>
        /// The loop, statics and dialog are reset before the name is checked, so an unknown scene
        /// still leaves a cleared game; the ArgumentException lists every registered scene, and
        /// Program prints it and exits with 2.
        /// </summary>
        public void Start(string scene)
        {
            PlayerLoop.Reset();
            Statics.Restore();
            AVMsgBox.Clear();
            if (!PlayerLoop.Scenes.ContainsKey(scene))
                throw new ArgumentException("Scene '" + scene + "' is not in this build; the scenes are: " + string.Join(", ", PlayerLoop.Scenes.Keys));
            PlayerLoop.LoadLevelNow(scene);
        }

        public void Frames(int count)
        {
            // A count of zero or less runs nothing; a quit the game requests during a frame ends
            // the session before the next frame.
            for (int i = 0; i < count && !Ended; i++)
            {
                PlayerLoop.Frame();
                if (PlayerLoop.QuitRequested) Quit();
            }
        }

        /// <summary>
        /// Rounds seconds to frames at 60 a second: 0.5 gives 30 frames, 1.25 gives 75.
        /// </summary>
        public void Wait(float seconds) { Frames((int)Math.Round(seconds * 60f)); }

        // Runs one command line; gives back what it prints.
        public string Run(string line)
        {
            // Splits off the command word and keeps the rest whole; the rest may keep leading
            // spaces, hence the Trim below, and a blank line gives no words.
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait": Wait(Number(arg)); break;
                // The cast drops any fraction: "frames 2.7" runs 2 frames.
                case "frames": Frames((int)Number(arg)); break;
                case "key": Press(arg, 1, false); break;
                case "hold":
                    {
                        string[] parts = arg.Split(' ');
                        // hold NAME [SECONDS]: seconds default to 1, so "hold space" keeps Space
                        // down for 60 frames and "hold space 0.5" for 30.
                        Press(parts[0], (int)Math.Round(Number(parts.Length > 1 ? parts[1] : "1") * 60f), false);
                        break;
                    }
                case "swipe": Swipe(arg); break;
                // Tap only queues a Began touch and an Ended touch at the centre; the frames run
                // here are what let the game read them.
                case "tap": Tap(ScreenCentre); Frames(3); break;
                case "doubletap": Tap(ScreenCentre); Frames(2); Tap(ScreenCentre); Frames(3); break;
                // The tilt keeps its x value after this frame until the next tilt command.
                case "tilt": Input.Tilt = new Vector3(Number(arg), 0f, 0f); Frames(1); break;
                case "click": return Click(arg);
                case "gui":
                    GUI.PendingClicks.Add(arg);
                    Frames(1);
                    // A substring match against the texts drawn in the frame just run, so "Play"
                    // also matches a control labelled "Play Again".
                    return GUI.LastFrame.Exists(t => t.Contains(arg)) ? "" : "no control '" + arg + "' on the screen\n";
                case "type": GUI.PendingTyping = arg; Frames(1); break;
                case "yes": return Answer(AVMsgBoxResponse.YES);
                case "no": return Answer(AVMsgBoxResponse.NO);
                case "ok": return Answer(AVMsgBoxResponse.OK);
                case "screen": return Screen();
                case "quit": Quit(); break;
                default:
                    // "shift+a" presses A with LeftShift held for one frame; 6 is the length of
                    // "shift+".
                    if (words[0].StartsWith("shift+")) { Press(words[0].Substring(6), 1, true); break; }
                    return "unknown command '" + line.Trim() + "'\n";
            }
            return "";
        }

        /// <summary>
        /// Invariant culture reads "0.5" the same on any locale; text that is not a number throws
        /// FormatException.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        void Press(string name, int frames, bool shift)
        {
            // Case-insensitive, so "space" and "Space" both give KeyCode.Space; a name that is no
            // KeyCode throws ArgumentException.
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            Input.Held.Add(key);
            if (shift) Input.Held.Add(KeyCode.LeftShift);
            // The key is down for at least one frame, then one more frame runs with it up so the
            // game sees the release; LeftShift is removed in either case.
            Frames(Math.Max(frames, 1));
            Input.Held.Remove(key);
            Input.Held.Remove(KeyCode.LeftShift);
            Frames(1);
        }

        // A finger down at the centre, moved 200 pixels over six frames, then lifted.
        void Swipe(string direction)
        {
            Vector2 step;
            // An unknown direction throws before any touch is queued.
            switch (direction)
            {
                case "left": step = new Vector2(-40f, 0f); break;
                case "right": step = new Vector2(40f, 0f); break;
                case "up": step = new Vector2(0f, 40f); break;
                case "down": step = new Vector2(0f, -40f); break;
                default: throw new ArgumentException("swipe left, right, up or down");
            }
            // For "right": Began at the centre, Moved at +40, +80, +120 and +160, Ended at +200,
            // each later touch with the 40-pixel step as its delta; then eight frames run.
            Vector2 at = ScreenCentre;
            Input.TouchFrames.Enqueue(new[] { new Touch(0, at, Vector2.zero, TouchPhase.Began) });
            for (int i = 0; i < 5; i++)
            {
                at = new Vector2(at.x + step.x, at.y + step.y);
                Input.TouchFrames.Enqueue(new[] { new Touch(0, at, step, i < 4 ? TouchPhase.Moved : TouchPhase.Ended) });
            }
            Frames(8);
        }

        /// <summary>
        /// Queues touches only; the caller must run frames for them to take effect.
        /// </summary>
        static void Tap(Vector2 at)
        {
            Input.TouchFrames.Enqueue(new[] { new Touch(0, at, Vector2.zero, TouchPhase.Began) });
            Input.TouchFrames.Enqueue(new[] { new Touch(0, at, Vector2.zero, TouchPhase.Ended) });
        }

        string Answer(AVMsgBoxResponse response)
        {
            // With no dialog up, nothing is answered and no frame runs.
            if (AVMsgBox.Current == null) return "no dialog is shown\n";
            AVMsgBox.Answer(response);
            Frames(1);
            return "";
        }

        // Taps the active object of that name: its button, toggle or mouse-down handlers run, then one frame.
        string Click(string name)
        {
            GameObject target = null;
            // When several active objects share the name, the first in PlayerLoop.Objects order is
            // used.
            foreach (GameObject go in PlayerLoop.Objects())
                if (go.name == name && go.activeInHierarchy) { target = go; break; }
            if (target == null) return "no active object '" + name + "'\n";
            // Iterates a copy, so handlers that add or remove components don't disturb the loop;
            // each component gets only the first action it matches, and other behaviours get
            // OnMouseDown only when the object has a Collider.
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is tk2dUIItem) ((tk2dUIItem)c).Click();
                else if (c is tk2dUIToggleButton) ((tk2dUIToggleButton)c).Click();
                else if (c is ButtonEventHandler) ((ButtonEventHandler)c).OnTouchUpInside();
                else if (c is MonoBehaviour && target.GetComponent<Collider>() != null) PlayerLoop.Send((MonoBehaviour)c, "OnMouseDown");
            }
            Frames(1);
            return "";
        }

        public void Quit()
        {
            // Repeat calls have no effect, so Program's closing Quit does nothing after a quit
            // command or a quit the game asked for.
            if (Ended) return;
            Ended = true;
            // Leaving the game as a phone does: it loses focus, is paused, then quits.
            PlayerLoop.SendToAll("OnApplicationFocus", false);
            PlayerLoop.SendToAll("OnApplicationPause", true);
            PlayerLoop.SendToAll("OnApplicationQuit");
            // Saved after the quit messages, so values the game writes in its quit handlers are
            // kept.
            PlayerPrefs.Save();
        }

        // What a player would see now.
        public string Screen()
        {
            // Lines come in a fixed order: scene, requested scene, top menu, run stats, one line
            // per text, bar or sprite on active objects, the button list, GUI texts, then any
            // dialog.
            StringBuilder s = new StringBuilder();
            s.Append("scene: ").Append(PlayerLoop.LoadedLevel).Append('\n');
            if (PlayerLoop.RequestedLevel != null) s.Append("requested scene: ").Append(PlayerLoop.RequestedLevel).Append('\n');
            if (NMenuManager.Manager != null && NMenuManager.Manager.MenuStack.Count > 0)
                s.Append("menu: ").Append(NMenuManager.Manager.MenuStack.Peek().GetType().Name).Append('\n');
            // Run stats appear only in the main and Demo scenes while the state is not MainMenu;
            // the score is truncated to an int.
            if ((PlayerLoop.LoadedLevel == "main" || PlayerLoop.LoadedLevel == "Demo") && GameData.GameState != GameState.MainMenu)
                s.Append("run: ").Append(GameData.GameState).Append(", score ").Append((int)GameData.ScoreThisRun).Append(", coins ").Append(GameData.CoinsCollectedOnRun)
                    .Append(", distance ").Append(GameData.DistanceThisRun).Append(" m, speed ").Append(GameData.PlayerRunSpeed.ToString("0.00", CultureInfo.InvariantCulture)).Append(", rider ").Append(csGranRun.Instance != null ? csGranRun.Instance.m_GamePlayer.currentPlayerState.ToString() : "-")
                    .Append(" at x ").Append(GameData.PlayerPosition.x.ToString("0.0", CultureInfo.InvariantCulture)).Append(" y ").Append(GameData.PlayerPosition.y.ToString("0.0", CultureInfo.InvariantCulture))
                    .Append(Timer(" magnet", GameData.MagnetTimeRemaining)).Append(Timer(" x2", GameData.ScoreMultiplierTimeRemaining)).Append(Timer(" double jump", GameData.DoubleJumpTimeRemaining))
                    .Append('\n');
            List<string> buttons = new List<string>();
            foreach (GameObject go in PlayerLoop.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (go.GetComponent<tk2dUIItem>() != null || go.GetComponent<tk2dUIToggleButton>() != null) buttons.Add(go.name);
                // A component is reported under the first type it matches, and an object with
                // several such components gives several lines.
                foreach (Component c in go.m_Components)
                {
                    if (c is tk2dTextMesh && ((tk2dTextMesh)c).text.Length > 0) s.Append(go.name).Append(": ").Append(((tk2dTextMesh)c).text).Append('\n');
                    else if (c is UILabel && ((UILabel)c).text.Length > 0) s.Append(go.name).Append(": ").Append(((UILabel)c).text).Append('\n');
                    else if (c is tk2dClippedSprite) Bar(s, go.name, ((tk2dClippedSprite)c).ClipRect.width);
                    else if (c is UIFilledSprite) Bar(s, go.name, ((UIFilledSprite)c).fillAmount);
                    else if (c is UISprite) s.Append(go.name).Append(" shown\n");
                }
            }
            if (buttons.Count > 0) s.Append("buttons: ").Append(string.Join(", ", buttons)).Append('\n');
            foreach (string text in GUI.LastFrame) s.Append("gui: ").Append(text).Append('\n');
            AVMsgBox.Dialog dialog = AVMsgBox.Current;
            // Message newlines become spaces so the dialog stays on one line.
            if (dialog != null)
                s.Append("dialog: ").Append(dialog.Title.Trim()).Append(" - ").Append(dialog.Message.Replace('\n', ' ')).Append(dialog.Type == AVMsgBoxType.YES_NO ? " [yes/no]\n" : " [ok]\n");
            return s.ToString();
        }

        static string Timer(string name, float seconds)
        {
            // (" x2", 2.5) gives ", x2 2.5 s"; zero or less gives nothing.
            return seconds > 0 ? "," + name + " " + seconds.ToString("0.0", CultureInfo.InvariantCulture) + " s" : "";
        }

        static void Bar(StringBuilder s, string name, float fill)
        {
            // A fill of 0.5 draws 10 '#' and 10 '-' with 50%; the percentage uses the unclamped
            // value, so 1.3 draws a full bar but prints 130%.
            int filled = (int)Math.Round(Math.Clamp(fill, 0f, 1f) * 20);
            s.Append(name).Append(": [").Append(new string('#', filled)).Append(new string('-', 20 - filled)).Append("] ")
                .Append(Math.Round(fill * 100)).Append("%\n");
        }
    }
}
