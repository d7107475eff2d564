// A plain stand-in for the Unity engine: the player. It builds the scenes registered by name, runs frames
// of 1/50 s and follows typed commands: wait S, click NAME, hover NAME, leave NAME, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The code that builds the scene of that name when it is loaded.
        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }
    }
}

namespace UnityEngine
{
    public static class Player
    {
        public static void Run(TextReader input)
        {
            Application.quitting = false;
            EndFrame();
            string line;
            while ((line = input.ReadLine()) != null && Command(line))
            {
            }
        }

        // Follows one command line; false once the run ends.
        public static bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            float seconds;
            try
            {
                switch (words[0])
                {
                    case "":
                        break;
                    case "quit":
                        return false;
                    case "show":
                        Show();
                        break;
                    case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                        for (int i = 0; i < Math.Round(seconds * 50) && !Application.quitting; i++)
                        {
                            Frame();
                        }
                        break;
                    case "click":
                    case "hover":
                    case "leave":
                        GameObject target = Find(arg);
                        if (target == null)
                        {
                            Console.WriteLine("No object named or showing \"" + arg + "\"");
                        }
                        else if (words[0] == "click")
                        {
                            Click(target);
                        }
                        else
                        {
                            Point(target, words[0] == "hover");
                        }
                        break;
                    default:
                        Console.WriteLine("Can't follow \"" + line + "\": the commands are wait S, click NAME, hover NAME, leave NAME, show, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            EndFrame();
            return !Application.quitting;
        }

        // Every pending Start, then every Update, of the scripts on active objects; then the end of the frame.
        public static void Frame()
        {
            Time.unscaledTime += 0.02f;
            MonoBehaviour[] scripts = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour s in scripts)
            {
                if (!s.started && s.gameObject.activeInHierarchy)
                {
                    s.started = true;
                    s.Send("Start");
                }
            }
            foreach (MonoBehaviour s in scripts)
            {
                if (s.started && s.gameObject.activeInHierarchy)
                {
                    s.Send("Update");
                }
            }
            EndFrame();
        }

        // Takes out destroyed objects with their children, then builds the level to load.
        static void EndFrame()
        {
            string level = Application.levelToLoad;
            Application.levelToLoad = null;
            GameObject[] gone = GameObject.all.Where(g => level != null || Destroying(g)).ToArray();
            foreach (MonoBehaviour s in gone.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.started))
            {
                s.Send("OnDestroy");
            }
            foreach (GameObject g in gone)
            {
                g.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
            }
            GameObject.all.RemoveAll(g => g.destroyed);
            if (level != null)
            {
                SceneManager.scenes[level]();
            }
        }

        static bool Destroying(GameObject g)
        {
            return g.destroying || (g.transform.parent != null && Destroying(g.transform.parent.gameObject));
        }

        // The first active object of that name, or else whose Text, or a child's, contains it.
        static GameObject Find(string name)
        {
            List<GameObject> active = GameObject.all.FindAll(g => g.activeInHierarchy);
            return active.Find(g => g.name == name) ?? active.Find(g => g.transform.children.Select(c => c.gameObject).Append(g)
                .Any(o => o.GetComponent<Text>()?.text.Contains(name) == true));
        }

        static bool InGroup(GameObject g, Func<CanvasGroup, bool> test)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && test(group))
                {
                    return true;
                }
            }
            return false;
        }

        static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (button == null)
            {
                // In this stub any script gets OnMouseDown, collider or not; Unity sends it only
                // to objects that have a collider.
                target.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnMouseDown"));
            }
            else if (!InGroup(target, group => !group.interactable))
            {
                button.onClick.Invoke();
            }
        }

        static void Point(GameObject target, bool enter)
        {
            if (enter)
            {
                // This stub stores the object's world position; Unity's Input.mousePosition is in
                // screen pixels.
                Input.mousePosition = target.transform.position;
            }
            bool ui = target.transform.GetComponentInParent<Canvas>() != null;
            foreach (Component c in target.components.ToArray())
            {
                // In this stub OnMouseEnter and OnMouseExit likewise reach scripts without a
                // collider, which Unity requires.
                if (!ui)
                {
                    (c as MonoBehaviour)?.Send(enter ? "OnMouseEnter" : "OnMouseExit");
                }
                else if (enter)
                {
                    (c as IPointerEnterHandler)?.OnPointerEnter(new PointerEventData());
                }
                else
                {
                    (c as IPointerExitHandler)?.OnPointerExit(new PointerEventData());
                }
            }
        }

        // Each active Text and TextMesh that isn't under a hidden CanvasGroup, with a colour that isn't white.
        static void Show()
        {
            foreach (GameObject g in GameObject.all)
            {
                if (!g.activeInHierarchy || InGroup(g, group => group.alpha == 0))
                {
                    continue;
                }
                Text text = g.GetComponent<Text>();
                Image image = g.GetComponent<Image>();
                string s = text != null ? text.text : g.GetComponent<TextMesh>()?.text;
                Color? color = text != null ? text.color : image?.color;
                bool coloured = color.HasValue && !color.Value.Equals(Color.white);
                if (!string.IsNullOrEmpty(s) || coloured)
                {
                    Console.WriteLine(g.name + ":" + (string.IsNullOrEmpty(s) ? "" : " " + s) + (coloured ? " [" + color + "]" : ""));
                }
            }
        }
    }
}
