/*
 * Turns typed lines into simulated input on the running engine. Start resets the engine, registers
 * the scenes, loads the first one and runs one frame; Run splits each line, dispatches it through
 * Act, then advances a frame. Buttons and dropdowns are found among active, enabled components on
 * screen, in hierarchy order, and drags and pinches feed interpolated touches frame by frame. An
 * exception while acting is logged and the frame still runs, so one bad line does not end the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands of the start: each one acts like a player's hand on the device, then
    /// frames run.
    /// </summary>
    public static class Commands
    {
        /// <summary>Registers the scenes and loads the first one.</summary>
        public static void Start(string sceneName)
        {
            // Scenes must be registered before LoadScene can name one.
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(sceneName);
            Engine.RunFrame();
        }

        public static void Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            try
            {
                // The rest is the trimmed line after the first word, so labels with spaces
                // survive: "click New Game" gives "New Game". Missing or unparsable arguments
                // throw inside Act and end up in the catch below.
                Act(words, line.Trim().Substring(words[0].Length).Trim());
            }
            catch (Exception e)
            {
                // As the engine does, a script's exception is logged and the game goes on.
                Debug.LogException(e);
            }
            // Every line with a word gets this frame, even an unknown command.
            Frames(1);
        }

        static void Act(string[] words, string rest)
        {
            switch (words[0])
            {
                case "click":
                    Click(rest);
                    break;
                case "tile":
                    ClickTile(Int(words[1]), Int(words[2]));
                    break;
                case "wait":
                    // One is subtracted because Run adds a frame afterwards: "wait 5" runs 4 here
                    // plus 1 there, while "wait 0" gives -1, runs none here and still gets Run's
                    // one.
                    Frames(Int(words[1]) - 1);
                    break;
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    break;
                case "drag":
                    Touches(new Vector2(Float(words[1]), Float(words[2])), new Vector2(Float(words[3]), Float(words[4])), null, null);
                    break;
                case "pinch":
                    {
                        Vector2 center = new Vector2(Float(words[1]), Float(words[2]));
                        // The two fingers lie on a horizontal line through the centre, half the
                        // distance to each side: "pinch 100 100 200 50" moves them from x 0 and
                        // 200 to x 75 and 125.
                        Vector2 from = new Vector2(Float(words[3]) / 2f, 0f);
                        Vector2 to = new Vector2(Float(words[4]) / 2f, 0f);
                        Touches(center - from, center - to, center + from, center + to);
                    }
                    break;
                case "dropdown":
                    {
                        List<Dropdown> dropdowns = OnScreen<Dropdown>();
                        int index = Int(words[1]);
                        // The index counts on-screen dropdowns in hierarchy order; a negative
                        // index throws and Run logs it.
                        if (index < dropdowns.Count)
                            dropdowns[index].value = Int(words[2]);
                        else
                            Console.WriteLine("no dropdown " + index);
                    }
                    break;
                case "show":
                    Show.Print();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// The invariant culture means decimals are written with a point.
        /// </summary>
        static int Int(string word) { return int.Parse(word, CultureInfo.InvariantCulture); }
        static float Float(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        static void Frames(int count)
        {
            // Stops early once the application is quitting; a count of zero or less runs nothing.
            for (int i = 0; i < count && !Application.isQuitting; i++)
                Engine.RunFrame();
        }

        /// <summary>The active components of type T that lie on the screen, in hierarchy order.</summary>
        public static List<T> OnScreen<T>() where T : Component
        {
            Rect screen = new Rect(0f, 0f, Screen.width, Screen.height);
            List<T> result = new List<T>();
            foreach (GameObject root in Engine.SceneObjects.Where(g => g.transform.parent == null))
                Collect(root.transform, screen, result);
            return result;
        }

        static void Collect<T>(Transform transform, Rect screen, List<T> result) where T : Component
        {
            // An inactive object ends the walk for its whole subtree, while a disabled component
            // only drops itself and its children are still visited.
            if (!transform.gameObject.activeSelf)
                return;
            T component = transform.GetComponent<T>();
            Behaviour behaviour = component as Behaviour;
            // A component that is not a Behaviour has no enabled flag and counts as enabled.
            if (component != null && (behaviour == null || behaviour.enabled) && Overlaps(((RectTransform)transform).RectScreenCoordinate(), screen))
                result.Add(component);
            foreach (Transform child in transform)
                Collect(child, screen, result);
        }

        static bool Overlaps(Rect a, Rect b)
        {
            // Comparisons are strict, so a rectangle that only touches the screen edge is not on
            // screen.
            return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
        }

        /// <summary>
        /// The button named so, else the one whose label reads so; a button with a picture and no
        /// label answers to the picture's name.
        /// </summary>
        static void Click(string name)
        {
            // The name test runs over all interactable on-screen buttons before any label test,
            // and labels before sprite names; within each test the first in hierarchy order wins.
            List<Button> buttons = OnScreen<Button>().Where(b => b.interactable).ToList();
            Button button = buttons.FirstOrDefault(b => b.name == name)
                ?? buttons.FirstOrDefault(b => b.GetComponentsInChildren<Text>().Any(t => t.text == name))
                ?? buttons.FirstOrDefault(b => b.GetComponentsInChildren<Image>().Any(i => i.sprite != null && i.sprite.name == name));
            if (button == null)
                Console.WriteLine("no button " + name);
            else
                button.onClick.Invoke();
        }

        /// <summary>
        /// Yields the component's own T first, then each child's results depth-first, without
        /// checking whether children are active.
        /// </summary>
        static IEnumerable<T> GetComponentsInChildren<T>(this Component component)
        {
            T own = component.GetComponent<T>();
            if (own != null)
                yield return own;
            foreach (Transform child in component.transform)
                foreach (T item in child.GetComponentsInChildren<T>())
                    yield return item;
        }

        static void ClickTile(int x, int y)
        {
            TileController tile = MapController.Current == null ? null : MapController.Current.GetTile(x, y);
            // A missing map and a coordinate with no tile print the same message; a found tile's
            // button is invoked without Click's on-screen or interactable checks.
            if (tile == null)
                Console.WriteLine("no tile " + x + " " + y);
            else
                tile.GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>One or two fingers from their first points to their second over five frames, then lifted.</summary>
        static void Touches(Vector2 from0, Vector2 to0, Vector2? from1, Vector2? to1)
        {
            const int steps = 5;
            // Six frames run with touches, at t = 0, 0.2, up to 1; only the first reports Began.
            for (int step = 0; step <= steps; step++)
            {
                TouchPhase phase = step == 0 ? TouchPhase.Began : TouchPhase.Moved;
                float t = (float)step / steps;
                List<Touch> touches = new List<Touch> { new Touch { fingerId = 0, phase = phase, position = from0 + (to0 - from0) * t } };
                if (from1.HasValue)
                    touches.Add(new Touch { fingerId = 1, phase = phase, position = from1.Value + (to1.Value - from1.Value) * t });
                Input.SetTouches(touches.ToArray());
                Engine.RunFrame();
            }
            // The lifted touches are set but no frame runs here; the frame Run adds after the
            // command delivers them.
            List<Touch> lifted = new List<Touch> { new Touch { fingerId = 0, phase = TouchPhase.Ended, position = to0 } };
            if (from1.HasValue)
                lifted.Add(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = to1.Value });
            Input.SetTouches(lifted.ToArray());
        }
    }
}
