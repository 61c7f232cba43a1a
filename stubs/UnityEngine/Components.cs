// Stand-in for the game engine (not the engine itself): cameras, colliders and the components
// that would draw, sound or animate. It renders and plays nothing; each keeps its state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic view of 800 by 600 pixels, 100 pixels to a unit, centred on its object.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Only the x and y of the screen point are used: the result keeps the camera's own z and
        /// ignores the camera's rotation, whereas Unity reads the input z as the distance in front
        /// of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 400) / 100, centre.y + (position.y - 300) / 100, centre.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Overlaps(Vector2 point, float radius);

        internal float Scale
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 point, float r)
        {
            return Vector2.Distance(transform.position, point) <= r + radius * Scale;
        }
    }

    /// <summary>
    /// An upright box of size around its object; the one member the host adds beyond the scripts'.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Overlaps(Vector2 point, float r)
        {
            Vector2 centre = transform.position;
            Vector3 scale = transform.lossyScale;
            float halfX = Math.Abs(size.x * scale.x) / 2;
            float halfY = Math.Abs(size.y * scale.y) / 2;
            float dx = Math.Max(Math.Abs(point.x - centre.x) - halfX, 0);
            float dy = Math.Max(Math.Abs(point.y - centre.y) - halfY, 0);
            return dx * dx + dy * dy <= r * r;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly List<string> triggers = new List<string>();

        /// <summary>
        /// Any name is stored, whereas Unity logs a warning for a parameter the controller lacks.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>
        /// Triggers pile up in this list and are never consumed, unlike Unity, where a transition
        /// that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play marks the source as playing even with no clip, and isPlaying stays true until Stop,
        /// whereas Unity's turns false once a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// A system that is played stays alive for one second.
    /// </summary>
    public class ParticleSystem : Component
    {
        private const float Lifetime = 1;
        public bool enableEmission = true;
        internal double aliveUntil;

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                if (system.enableEmission)
                {
                    system.aliveUntil = Engine.time + Lifetime;
                }
            }
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                if (Engine.time < system.aliveUntil)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Editor drawing: nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
        public bool raycastTarget = true;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void RemoveAllListeners()
            {
                listeners.Clear();
            }

            internal void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scripts only name this namespace; this type only makes it exist.
    /// </summary>
    internal static class SceneManager
    {
    }
}
