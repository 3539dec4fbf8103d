/*
 * Spins its object each frame about its local axes, at a separate rate per axis.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleRotate : MonoBehaviour
{
    public Vector3 speed;
    public SimpleRotate() => speed = new Vector3(20f, 15f, 5f);
    public virtual void Update()
    {
        // Multiplying by deltaTime makes speed a rate in degrees per second.
        transform.localEulerAngles = transform.localEulerAngles + speed * Time.deltaTime;
        transform.localScale = transform.localScale;
    }

    public virtual void Main()
    {
    }
}
