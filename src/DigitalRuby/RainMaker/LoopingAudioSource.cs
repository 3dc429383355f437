/*
 * Plays a looping clip on an AudioSource added to the script's GameObject and eases its volume
 * toward a target. Play and Stop only set the target; the owner must call Update each frame, which
 * moves the volume and stops the source once it reaches silence.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace DigitalRuby.RainMaker
{
    public class LoopingAudioSource
    {
        public AudioSource AudioSource { get; private set; }
        public float TargetVolume { get; private set; }

        public LoopingAudioSource(MonoBehaviour script, AudioClip clip, AudioMixerGroup mixer)
        {
            AudioSource = script.gameObject.AddComponent<AudioSource>();
            if (mixer != null)
            {
                AudioSource.outputAudioMixerGroup = mixer;
            }
            AudioSource.loop = true;
            AudioSource.clip = clip;
            AudioSource.playOnAwake = false;
            AudioSource.volume = 0.0f;
            AudioSource.Stop();
            TargetVolume = 1.0f;
        }

        public void Play(float targetVolume)
        {
            // Only a stopped source restarts from 0; during a fade-out the volume just turns back
            // up toward the new target.
            if (!AudioSource.isPlaying)
            {
                AudioSource.volume = 0.0f;
                AudioSource.Play();
            }
            TargetVolume = targetVolume;
        }

        public void Stop()
        {
            TargetVolume = 0.0f;
        }

        public void Update()
        {
            if (AudioSource.isPlaying)
            {
                // Lerp by deltaTime closes about deltaTime of the remaining gap per frame, so
                // fades slow as they near the target and never quite reach 0: a fade-out stops the
                // source once it is inaudible.
                float v = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
                AudioSource.volume = v;
                if (TargetVolume == 0.0f && v < 0.001f)
                {
                    AudioSource.Stop();
                }
            }
        }
    }
}
