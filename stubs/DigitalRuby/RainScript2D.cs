/*
 * Stand-in for RainScript2D of the RainMaker plug-in (DigitalRuby.RainMaker), the rain renderer: no
 * particles; its rain sound plays through LoopingAudioSource at RainIntensity while it rains.
 */
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        public float RainIntensity;
        public AudioClip RainSound;
        LoopingAudioSource rainSound;

        void Awake()
        {
            rainSound = new LoopingAudioSource(this, RainSound, null);
        }

        void Update()
        {
            if (RainIntensity > 0) rainSound.Play(RainIntensity);
            else rainSound.Stop();
            rainSound.Update();
        }
    }
}
