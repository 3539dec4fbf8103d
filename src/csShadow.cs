/*
 * Each frame, drops Shadow onto the plane, shifted along drLight's x and z by this object's
 * height.
 */
using UnityEngine;

public class csShadow : csMobileHelper {
    public Transform plane;
    public Vector3 drLight;
    public Transform Shadow;

    public override void Update() {
        // Height 1 with x scale 1 gives dy 1.2.
        float dy = transform.position.y - plane.transform.position.y + transform.localScale.x*0.2f;
        Shadow.position = new Vector3(transform.position.x + drLight.x * dy,
                                        plane.position.y + 0.02f,
                                        transform.position.z + drLight.z * dy);
    }
}
