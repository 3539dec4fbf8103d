/*
 * Eases the colour of the object's material and/or light toward onColor or offColor, optionally
 * flashing on its own.
 */
using UnityEngine;

public class csSimpleColorLerp : MonoBehaviour {
    public bool on = false;
    public Color onColor = Color.white, offColor = Color.black;
    public float tAutoFlash = 0;
    
    private Color curColor;
    private float tElapse = 0;
    private string strProperty = "_TintColor";

    void Awake() {
        // Materials with a _Color property use it; otherwise _TintColor is used.
        if (renderer && renderer.material.HasProperty("_Color")) strProperty = "_Color";
        curColor = GetColor();
    }
    void Update() {
        bool bTarget = on;
        if (tAutoFlash != 0) {
             tElapse += Time.deltaTime;
             // The target is on for the first half of each tAutoFlash-second sine period and off
             // for the second.
             bTarget = Mathf.Sin(tElapse * 3.1415f * 2 / tAutoFlash) > 0;
        }
        // Speed depends on on, not on the flashing target: 8 while on, 3 while off.
        curColor = Color.Lerp(curColor, bTarget ? onColor : offColor, Time.deltaTime * (on ? 8 : 3));
        if (renderer) renderer.material.SetColor(strProperty, curColor);
        if (light) light.color = curColor;
    }

    public Color GetColor() {
        if (renderer) return renderer.material.GetColor(strProperty);
        if (light) return light.color;
        return curColor;
    }

}
