/*
 * Each frame slides this object toward negative x at one unit per second.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveFord : MonoBehaviour
{
	public virtual void Update()
	{
		Vector3 d = transform.position;
		d.x -= Time.deltaTime;
		transform.position = d;
	}

	public virtual void Main()
	{
	}
}
