using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TeltaNix.Host
{
    /// <summary>
    /// Does the engine's part: registers a game's scenes, loads the menu, runs frames, hands the
    /// player's input to the scripts and prints each Text that became visible or changed.
    /// </summary>
    public static class Game
    {
        static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
        static Vector2 pressPoint;
        static bool pressed;

        public static bool Start(string game)
        {
            if (game != "stars" && game != "stars2")
            {
                return false;
            }

            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            shown.Clear();
            pressed = false;
            bool second = game == "stars2";
            Engine.AddScene(0, () => Scenes.Menu(second));
            Engine.AddScene(1, second ? (Action)TheStarsIIScene.Build : TheStarsScene.Build);
            SceneManager.LoadScene(0);
            Engine.Frame();
            Print();
            return true;
        }

        /// <summary>
        /// wait S | click Type.Method | drag X Y | release; the last three run a frame after the touch.
        /// </summary>
        public static void Command(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "wait" when words.Length == 2:
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click" when words.Length == 2 && words[1].Contains('.'):
                    Click(words[1].Split('.')[0], words[1].Split('.')[1]);
                    Engine.Frame();
                    break;
                case "drag" when words.Length == 3:
                    Drag(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                    Engine.Frame();
                    break;
                case "release":
                    Release();
                    Engine.Frame();
                    break;
                default:
                    Console.WriteLine("Commands: wait S | click Type.Method | drag X Y | release | quit");
                    return;
            }
            Print();
        }

        /// <summary>
        /// Calls a public method of the active component of that type, as the scene's button would.
        /// </summary>
        static void Click(string typeName, string methodName)
        {
            foreach (var script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled))
            {
                for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    var method = type.GetMethod(methodName, Type.EmptyTypes);
                    if (type.Name == typeName && method != null)
                    {
                        method.Invoke(script, null);
                        return;
                    }
                }
            }
            Console.WriteLine("Nothing to click: " + typeName + "." + methodName);
        }

        /// <summary>
        /// Puts a finger down in the middle of the screen, lets one frame see it go down, then holds it moved by offset.
        /// </summary>
        static void Drag(Vector2 offset)
        {
            if (!pressed)
            {
                pressed = true;
                pressPoint = new Vector2(Screen.width / 2f, Screen.height / 2f);
                Input.Touch(pressPoint);
                Pointer<IPointerDownHandler>(h => h.OnPointerDown(new PointerEventData { position = pressPoint }));
                Engine.Frame();
            }
            Input.Touch(pressPoint + offset);
            Pointer<IDragHandler>(h => h.OnDrag(new PointerEventData { position = pressPoint + offset }));
        }

        static void Release()
        {
            pressed = false;
            Input.Release();
            Pointer<IPointerUpHandler>(h => h.OnPointerUp(new PointerEventData { position = Input.mousePosition }));
        }

        static void Pointer<T>(Action<T> send)
        {
            foreach (var handler in Object.FindObjectsOfType<MonoBehaviour>().OfType<T>())
            {
                send(handler);
            }
        }

        static void Print()
        {
            // A Text destroyed or turned off is not shown: forgotten, it prints again when it comes back.
            var texts = Object.FindObjectsOfType<Text>();
            foreach (var text in shown.Keys.Except(texts).ToArray())
            {
                shown.Remove(text);
            }
            foreach (var text in texts)
            {
                string now = Visible(text) ? text.text : null;
                shown.TryGetValue(text, out string before);
                if (!string.IsNullOrEmpty(now) && now != before)
                {
                    Console.WriteLine(text.name + ": " + now);
                }
                shown[text] = now;
            }
        }

        static bool Visible(Text text)
        {
            for (var t = text.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0f)
                {
                    return false;
                }
            }
            return text.enabled;
        }
    }
}
