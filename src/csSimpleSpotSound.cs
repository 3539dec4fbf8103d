/*
 * Plays one-shot sounds. Each call creates a prefab instance that survives scene loads and
 * destroys itself once its audio stops.
 */
using UnityEngine;

public class csSimpleSpotSound : csMobileHelper {

    private static Object pf;
    public static Object GetPrefab() {
        // The prefab is loaded once and cached in the static field.
        if (pf == null) pf = Resources.Load("Sound/pfSpotSound");
        return pf;
    }

    public static void Create(string strSound) {
        if (!bEffect) return;
        // Nothing is created when effects are off or no game exists. The work is posted through
        // RunOnUIThread.
        if (csGame.theGame) csGame.theGame.RunOnUIThread(() => {
            GameObject g = (GameObject)Instantiate(GetPrefab());
            g.audio.clip = (AudioClip)Resources.Load("Sound/" + strSound);
        });
    }

    public static void Create(AudioClip clip) {
        Create(Vector3.zero, clip);
    }

    public static void Create(Vector3 position, AudioClip clip, float minRange = 10) {
        if (!bEffect) return;
        if (csGame.theGame) csGame.theGame.RunOnUIThread(() => {
            GameObject g = (GameObject)Instantiate(GetPrefab(), position, Quaternion.identity);
            // minRange becomes the audio minimum distance.
            g.audio.minDistance = minRange;
            g.audio.clip = clip;
        });
    }

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }
    public override void Update () {
	    if( !audio.isPlaying ) Destroy(gameObject);
	}
}
