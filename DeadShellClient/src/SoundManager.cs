/*
 * Plays sound effects through one AudioSource, reached elsewhere through the static Instance that
 * Awake sets. GoldboxOpen, SlotSelected and Spin use PlayOneShot and leave the source's clip
 * alone. SlotRotate swaps that clip, starts it, and starts a coroutine that stops the source after
 * the given seconds.
 */
using System.Collections;
using UnityEngine;

namespace DeadShell.Client
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private AudioClip goldboxOpen;
        [SerializeField]
        private AudioClip slotRotate;
        [SerializeField]
        private AudioClip slotSelected;
        [SerializeField]
        private AudioClip spin;

        void Awake()
        {
            Instance = this;
        }

        public void GoldboxOpen()
        {
            source.PlayOneShot(goldboxOpen);
        }

        /// <summary>
        /// Loops the rotation sound for the given time.
        /// </summary>
        public void SlotRotate(float seconds)
        {
            source.clip = slotRotate;
            source.Play();
            StartCoroutine(ProcessStop(seconds));
        }

        public void SlotSelected()
        {
            source.PlayOneShot(slotSelected);
        }

        public void Spin()
        {
            source.PlayOneShot(spin);
        }

        private IEnumerator ProcessStop(float seconds)
        {
            // Each SlotRotate call starts its own timer, so a call made while an earlier one is
            // still running is cut off when the earlier timer ends.
            yield return new WaitForSeconds(seconds);
            source.Stop();
        }
    }
}
