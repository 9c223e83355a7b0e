/*
 * Sets the pitch and mute state of each target AudioSource from the throttle power written by
 * AircraftBot and a Doppler value sampled 100 units behind the object, and now and then shakes the
 * active level.
 */
using UnityEngine;
using System;

public class AircraftBotSound : MonoBehaviour {

    [System.Serializable]
    public class Target {
        public AudioSource source;

        public float dopplerEffect = 1;
        public float basePitch = 0.85f;
        public float multiplerForPower = 0.80f;
    }

    public Target[] targets;


    [HideInInspector]
    public float power;

    DopplerSupport doppler = new DopplerSupport();


    static float lastShake = -1;

    void Update() {
        float fc = doppler.Process(transform.position-transform.forward*100);
        // lastShake is static, so all bots together shake at most once per 5 s of real time, and
        // only within 50 units (squared 2500) of the active aircraft.
        if (Level.ActiveLevel != null  &&   Mathf.Abs(doppler.Normalized()) > 0.6f && lastShake < Time.realtimeSinceStartup - 5) {
            if ((transform.position - Level.ActiveLevel.ActiveAircraft.transform.position).sqrMagnitude < 50 * 50) {
                Level.ActiveLevel.Shake();
                lastShake = Time.realtimeSinceStartup;
            }
            
        }

        foreach (var item in targets) {
            item.source.mute = Time.timeScale==0 || (Master.GameState!=eGameState.PLAYING && !Master.Replay);
            // Example with the default fields and power 1: 0.85 + 0.80 = 1.65, before the Doppler
            // term scaled by dopplerEffect is added.
            item.source.pitch = item.basePitch + (item.multiplerForPower * power) + (fc * item.dopplerEffect);
        }

    }

}
