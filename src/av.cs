using System;
using UnityEngine;

/// <summary>
/// The cutscene camera's shake: setting shakeNow shakes the object for one second, the length of an
/// outburst, then puts it back where it stood and clears shakeNow for the next one.
/// </summary>
[Serializable]
public class av : MonoBehaviour
{
    public bool shakeNow;
    public float shakeAmount = 0.5f;
    private float shakeEnd;
    private Vector3 rest;

    public virtual void Update()
    {
        if (!shakeNow)
            return;
        if (shakeEnd == 0)
        {
            rest = transform.position;
            shakeEnd = Time.time + 1f;
        }
        if (Time.time < shakeEnd)
            transform.position = rest + new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0) * shakeAmount;
        else
        {
            transform.position = rest;
            shakeNow = false;
            shakeEnd = 0;
        }
    }

    public virtual void Main()
    {
    }
}
