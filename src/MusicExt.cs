/*
 * Holds a music AudioSource plus flags SoundManager's fade coroutines set and check.
 */
using UnityEngine;

[System.Serializable]
public class MusicExt {
    public AudioSource music;
    public bool isFadeOut;
    public bool isFadeIn;

    public MusicExt() {
        music = null;
        isFadeOut = false;
        isFadeIn = false;
    }
}
