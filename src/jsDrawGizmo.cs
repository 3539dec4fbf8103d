/*
 * Draws a gizmo sphere of the set radius at the world position of each transform under this
 * object.
 */
using System;
using UnityEngine;

[Serializable]
public class jsDrawGizmo : MonoBehaviour
{
    public float radius;
    public jsDrawGizmo() => radius = 1f;
    public virtual void OnDrawGizmos()
    {
        // The result includes this object's own Transform as well.
        Component[] transforms = gameObject.GetComponentsInChildren(typeof(Transform));
        int index = 0;
        for (int count = transforms.Length; index < count; index++) Gizmos.DrawSphere(((Transform)transforms[index]).position, radius);
    }

    public virtual void Main()
    {
    }
}
