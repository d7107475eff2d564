// A plain stand-in for the Unity engine: time, log, application, input, 2D physics, renderers and other parts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        internal static float unscaledTime;

        // A frame lasts 1/50 s.
        public static float deltaTime { get { return 0.02f * timeScale; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        internal static string levelToLoad;
        internal static bool quitting;

        // The level is loaded at the end of the frame.
        public static void LoadLevel(string name)
        {
            levelToLoad = name;
        }

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// In this stub a collider counts when its transform position lies within radius of point;
        /// Unity instead tests the collider's shape against the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>())
                .Where(c => Vector2.Distance(c.transform.position, point) <= radius).ToArray();
        }
    }

    public class Collider2D : Component
    {
    }

    public class Camera : Component
    {
    }

    public class Material : Object
    {
        internal Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string property, float value) { properties[property] = value; }
        public void SetColor(string property, Color value) { properties[property] = value; }
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class MultilineAttribute : Attribute
    {
    }
}
