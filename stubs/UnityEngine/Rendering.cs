// Stand-in for the Unity engine: camera, renderers and their visibility, sprites, animation
// clips with events, particle systems and audio. Nothing is drawn or heard: a renderer is
// visible while its box meets the main camera's view, and a sound prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, unlike Unity, where AddComponent on a class with this attribute
        /// also adds the required component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        public static Camera main =>
            EngineHost.components.OfType<Camera>().FirstOrDefault(c => !c.Dead && c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);

        internal Vector2 HalfView => new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width - 0.5f) * 2 * HalfView.x, (p.y / Screen.height - 0.5f) * 2 * HalfView.y, p.z);
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        /// <summary>The box's size before the object's scale, set by the host.</summary>
        public Vector2 size = new Vector2(1, 1);
        public bool isVisible { get; private set; }

        internal static void UpdateVisibility()
        {
            var camera = Camera.main;
            foreach (var r in EngineHost.Live<Renderer>())
            {
                bool visible = r.enabled && camera != null && r.Meets(camera);
                if (visible == r.isVisible || r.Dead) continue;
                r.isVisible = visible;
                r.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        bool Meets(Camera camera)
        {
            Vector3 s = transform.lossyScale, d = transform.position - camera.transform.position;
            Vector2 view = camera.HalfView;
            return Mathf.Abs(d.x) < view.x + Mathf.Abs(size.x * s.x) / 2 && Mathf.Abs(d.y) < view.y + Mathf.Abs(size.y * s.y) / 2;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>An animation clip as the host gives it: a length and the methods its events call.</summary>
    public class AnimationClip
    {
        public string name;
        public float length;
        public (float time, string method)[] events;
        public AnimationClip(string name, float length, params (float, string)[] events)
        {
            this.name = name;
            this.length = length;
            this.events = events;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public AnimationClip[] clips = new AnimationClip[0];
        AnimationClip playing;
        float clock;

        // An enabled animator plays its first clip from the start.
        internal override void OnEnabled()
        {
            playing = clips.FirstOrDefault();
            clock = 0;
        }

        /// <summary>
        /// layer is ignored in this stub; Unity uses it to choose the animator layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            playing = clips.FirstOrDefault(c => c.name == stateName);
            clock = playing == null ? 0 : normalizedTime * playing.length;
        }

        internal void Tick()
        {
            var clip = playing;
            if (clip == null) return;
            float from = clock;
            clock += Time.deltaTime * speed;
            bool end = clock >= clip.length;
            if (end) playing = null;
            foreach (var (time, method) in clip.events)
                if (time >= from && (time < clock || end && time <= clip.length) && !Dead)
                    gameObject.SendMessage(method);
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float emissionRate = 10;
        /// <summary>How long it stays alive after it plays, set by the host.</summary>
        public float duration = 1;
        float playedAt = float.NegativeInfinity;

        internal override void OnEnabled() => Play(false);

        public void Play(bool withChildren = true)
        {
            playedAt = Time.time;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playedAt = Time.time;
        }

        /// <summary>
        /// Life here is only the time since Play measured against duration, with no particles
        /// counted, unlike Unity, which checks for live particles and emission.
        /// </summary>
        public bool IsAlive(bool withChildren = true) =>
            Time.time < playedAt + duration || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Stays true until Pause or Stop, even for a clip that does not loop, unlike Unity, where
        /// it turns false when such a clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Say(clip);
        }

        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => Say(c);

        void Say(AudioClip c)
        {
            if (volume > 0 && c != null) Console.WriteLine("sound: " + c.name);
        }
    }
}
