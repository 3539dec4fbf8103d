/*
 * Counts down on a TextMesh and calls a callback once the time runs out. Update, set, reset and
 * cancel share one lock.
 */
using UnityEngine;

public class csSimpleCountdown : MonoBehaviour {
    public int Key = 0;
    public delegate void OnTimeout(int nKey);

    private float tLeft = 0;
    private int tLast = -1;
    private OnTimeout cbTimeout = null;
    private TextMesh tm;

    void Start() {
        tm = transform.GetComponent<TextMesh>();
    }
    void Update() {
        lock (this) {
            if (cbTimeout == null) return;
            tLeft -= Time.deltaTime;
            if (tLeft < 0) {
                // The callback runs once; cancel then clears it and hides the object, which stops
                // further Updates.
                cbTimeout(Key);
                cancel();
            }
            // The text is only rewritten when the whole-second value changes. tLast = -1 forces
            // the first redraw.
            if (tLast != (int)tLeft) {
                tLast = (int)tLeft;
                tm.text = tLast.ToString();
            }
        }

    }

    public void set(float t, OnTimeout cb) {
        lock(this) {
            tLeft = t;
            tLast = -1;
            cbTimeout = cb;
            gameObject.SetActive(true);
        }
    }
    public void reset(float t) {
        lock(this) {
            tLeft = t;
            tLast = -1;
        }
    }
    public void cancel() {
        lock(this) {
            cbTimeout = null;
            gameObject.SetActive(false);
        }
    }
}
