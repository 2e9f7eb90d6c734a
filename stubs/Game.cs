/*
 * Stand-in for the game's own classes that the mod calls, which no registry serves here: the local
 * player's tagger with its hands' trigger points, sound and controller vibration, and the
 * locomotion player with its hand transforms. The host creates one of each (each becomes Instance)
 * and moves the hands. Nothing is played or vibrated: the last request is kept so a run can show it.
 */
using UnityEngine;

public class GorillaTagger : MonoBehaviour
{
    public static GorillaTagger Instance;
    /// <summary>Where each hand presses.</summary>
    public GameObject rightHandTriggerCollider = new GameObject("RightHandTriggerCollider");
    public GameObject leftHandTriggerCollider = new GameObject("LeftHandTriggerCollider");
    public int lastSoundIndex = -1;
    public float lastSoundVolume;
    public bool lastVibrationLeft;
    public float lastVibrationStrength;
    public float lastVibrationDuration;

    public GorillaTagger() { Instance = this; }

    /// <summary>Plays the game's sound of that index on the local player.</summary>
    public void PlaySound(int soundIndex, float volume)
    {
        lastSoundIndex = soundIndex;
        lastSoundVolume = volume;
    }

    public void StartVibration(bool forLeftController, float strength, float duration)
    {
        lastVibrationLeft = forLeftController;
        lastVibrationStrength = strength;
        lastVibrationDuration = duration;
    }
}

namespace GorillaLocomotion
{
    public class Player : MonoBehaviour
    {
        public static Player Instance;
        public Transform rightHandTransform = new GameObject("RightHand").transform;
        public Transform leftHandTransform = new GameObject("LeftHand").transform;

        public Player() { Instance = this; }
    }
}
