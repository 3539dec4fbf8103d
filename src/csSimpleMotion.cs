/*
 * Plays one of three motions on this object's local transform, driven from FixedUpdate. Start
 * records the resting local pose, and DoMotion sets the motion, repeat count and interval and then
 * switches bOn on. While bOn is set, tNext counts down each step, and every elapsed interval
 * relaunches the motion by setting v back to 3. Once the repeats are used up, bOn is cleared and
 * the transform eases back to the recorded pose.
 */
using UnityEngine;

public class csSimpleMotion : MonoBehaviour {
    public enum Motion { Jump, SwingZ, Pump };

    public Motion motion;
    public bool bOn = false;
    public float tInterval = 3; // second interval between moiton
    public int nRepeat = -1;
    
    private Vector3 position;
    private Vector3 scale;
    private Quaternion rotation;
    /// <summary>
    /// v is shared state: it is the vertical speed for Jump and Pump, and the phase angle for
    /// SwingZ.
    /// </summary>
    private float v = 0;
    private float tNext = 0;

    void Start() {
        position = transform.localPosition;
        scale = transform.localScale;
        rotation = transform.localRotation;
    }
    void Reset() {
        transform.localPosition = position;
        transform.localScale = scale;
        transform.localRotation = rotation;
    }

    /// <summary>
    /// Restores the starting transform before restarting, so motions do not accumulate; nRepeat -1
    /// repeats forever.
    /// </summary>
    public void DoMotion(Motion motion, int nRepeat = -1, float tInterval = 3) {
        bOn = false;
        this.nRepeat = nRepeat;
        this.motion = motion;
        this.tInterval = tInterval;
        tNext = tInterval;
        // A launch speed of 3 against gravity of 9.8 peaks after about 0.31 s, at about 0.46 above
        // rest (9 / 19.6).
        v = 3;

        Reset();

        bOn = true;
    }

    void FixedUpdate() {
        if (bOn) {
            tNext -= Time.deltaTime;
            // With nRepeat -1 it never reaches 0, so the motion repeats forever; nRepeat 2 gives
            // the first motion plus two relaunches. At 0, bOn clears, but the switch below still
            // runs for this step.
            if (tNext < 0)
                if (nRepeat != 0) {
                    if (nRepeat>0) nRepeat--;
                    tNext = tInterval;
                    v = 3;
                } else  bOn = false;

            switch (motion) {
                case Motion.Jump:
                    Vector3 curPos = transform.localPosition;
                    curPos.y += v * Time.deltaTime;
                    v -= 9.8f * Time.deltaTime;
                    if (curPos.y <= position.y) {
                        // Mirrors the overshoot back above the rest height and bounces at half
                        // speed; a small upward speed is zeroed to settle.
                        curPos.y = position.y - curPos.y + position.y;
                        v = v * -0.5f;
                        // Landing at about -3 bounces at 1.5, then at about 0.75, which falls in
                        // the 0 to 1 band and is zeroed.
                        if (v >= 0 && v <= 1) v = 0;
                    }
                    transform.localPosition = curPos;
                    break;
                case Motion.Pump:
                    Vector3 curScale = transform.localScale;
                    curScale.y += v * Time.deltaTime;
                    v -= 9.8f * Time.deltaTime;
                    if (curScale.y <= scale.y) {
                        curScale.y = scale.y - curScale.y + scale.y;
                        v = v * -0.5f;
                        if (v >= 0 && v <= 1) v = 0;
                    }
                    // Pump scales uniformly by copying y to x and z.
                    curScale.x = curScale.y;
                    curScale.z = curScale.y;
                    transform.localScale = curScale;
                    break;
                case Motion.SwingZ:
                    // v starts at 3 and grows by 0.13 each step, so cos(v) swings the added Z
                    // rotation back and forth about every 48 steps.
                    v += 0.13f;
                    transform.Rotate(0, 0, Mathf.Cos(v) * 1.52f);
                    break;
            }
        } else {
            // When stopped, the transform eases back to the pose saved in Start.
            tNext = 0;
            if (motion == Motion.Jump) {
                transform.localPosition = Vector3.Lerp(transform.localPosition, position, 5.0f * Time.deltaTime);
            }
            if (motion == Motion.Pump) {
                transform.localScale = Vector3.Lerp(transform.localScale, scale, 5.0f * Time.deltaTime);
            }
            if (motion == Motion.SwingZ) {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, 5.0f * Time.deltaTime);
            }
        }
    }
}
