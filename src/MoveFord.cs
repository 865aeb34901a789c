using System;
using UnityEngine;

[Serializable]
public class MoveFord : MonoBehaviour
{
	/// <summary>
	/// Moves left by 1 world unit per second, whatever the frame rate.
	/// </summary>
	public virtual void Update()
	{
		float a = transform.position.x - 1 * Time.deltaTime;
		Vector3 d = transform.position;
		float x;
		d.x = x = a;
		Vector3 y;
		transform.position = y = d;
	}

	public virtual void Main()
	{
	}
}
