/*
 * Stand-in for the Unity engine's assets, audio and 2D colliders (UnityEngine, UnityEngine.Audio):
 * no sound device, so a source that plays writes one line naming its clip.
 */
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        // A disabled source stops and plays nothing.
        public override bool enabled
        {
            get => base.enabled;
            set { base.enabled = value; if (!value) isPlaying = false; }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            isPlaying = true;
            Engine.Log("sound: " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 HalfSize() => new Vector2(0, 0);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        internal override Vector2 HalfSize()
        {
            var s = transform.lossyScale;
            return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
