// A plain stand-in for the Unity engine: cameras, canvases, particles, sound and art assets. They hold
// their values; nothing is drawn or heard. Art assets are blank placeholders.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Font : Object { }
    public class Material : Object { }
    /// <summary>A blank placeholder: one second of silence.</summary>
    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        public Material material;

        /// <summary>Nothing is culled: switching it on or off is what makes it visible or not.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled != value) { m_Enabled = value; Engine.RendererChanged(this); } }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class ParticleSystem : Component
    {
        bool m_Emission = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>A handle: setting enabled on a copy writes through to the system, as in Unity.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.m_Emission; } set { system.m_Emission = value; } }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        bool playing;
        float startedAt;

        /// <summary>Until the clip's end, in real time; a looping source plays until stopped.</summary>
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime - startedAt < clip.length); } }

        /// <summary>Plays the clip from its start, also when it was playing.</summary>
        public void Play() { playing = clip != null; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
    }

    /// <summary>A perspective camera (or orthographic) with the screen's aspect; viewport runs 0..1.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * Math.Max(local.z, 1e-4f);
            return new Vector3(0.5f + local.x / (2 * halfHeight * Aspect), 0.5f + local.y / (2 * halfHeight), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * position.z;
            var local = new Vector3((position.x - 0.5f) * 2 * halfHeight * Aspect, (position.y - 0.5f) * 2 * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
