// Stand-in for the Unity engine (UnityEngine): only the members the plug-in and its start call.
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        /// <summary>Creates the component and calls its Awake, then its OnEnable, as the engine does.</summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T();
            foreach (var message in new[] { "Awake", "OnEnable" })
            {
                typeof(T).GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
            return component;
        }
    }
}
