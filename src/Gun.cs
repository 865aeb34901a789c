/*
 * Three Unity behaviours: one prints the tag of colliders entering its trigger, one fades a GUI
 * texture's alpha, and one fires a gun. Gun checks the "Use" button each frame and, if the Misc
 * component two parents up allows shooting, runs shoot, which launches a bullet, flashes the
 * barrel light, raycasts for splats and finally enables jail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BulletCollisions : MonoBehaviour {
	public virtual void OnTriggerEnter(Collider other) => MonoBehaviour.print(other.gameObject.tag);
	public virtual void Main() {
	}
}
[Serializable]
public class FadeIcon : MonoBehaviour {
	public float fadeDuration = 3f;
	public virtual System.Collections.IEnumerator Start() {
		var d = guiTexture.color; // Set the texture to be fully transparent, to begin with.
		d.a = 0;
		guiTexture.color = d;
		yield return StartCoroutine_Auto(Fade(0.5f, 0f, fadeDuration));
	}
	/// <summary>
	/// Arguments are cast to float, so each must be a boxed float; with time 3, speed is 1/3 and
	/// the loop runs about 3 seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator Fade(object startLevel, object endLevel, object time) {
		var speed = (1f / (float)(time));
		var t = 0f;
		while ((t < 1f)) {
			var a = Mathf.Lerp((float)(startLevel), (float)(endLevel), t);
			var d = guiTexture.color;
			d.a = a;
			guiTexture.color = d;
			yield return null;
			t += Time.deltaTime * speed;
		}
		// Alpha ends at 0 whatever endLevel is.
		var y = guiTexture.color;
		y.a = 0;
		guiTexture.color = y;
	}
	public virtual void Main() {
	}
}
[Serializable]
public class Gun : MonoBehaviour {
	public Transform bullet;
	public Transform barrel;
	public int shootForce = 300;
	public GameObject jail;
	public GameObject splat;
	public virtual void Update() {
		if (Input.GetButtonDown("Use") && transform.parent.parent.GetComponent<Misc>().canShoot) {
			StartCoroutine_Auto(shoot());
		}
	}
	public virtual System.Collections.IEnumerator shoot() {
		if (audio) {
			audio.Play();
		}
		var misc = transform.parent.parent.GetComponent<Misc>();
		misc.status.text = string.Empty;
		// Recoil tilt: z goes to 90 for 0.1 seconds, then to 80.
		var angles = transform.localEulerAngles;
		angles.z = 90;
		transform.localEulerAngles = angles;
		var shot = (Transform)Instantiate(bullet, barrel.position, Quaternion.identity);
		shot.rigidbody.AddForce(barrel.forward * shootForce);
		barrel.gameObject.light.enabled = true;
		yield return new WaitForSeconds(0.1f);
		barrel.gameObject.light.enabled = false;
		angles = transform.localEulerAngles;
		angles.z = 80;
		transform.localEulerAngles = angles;
		Destroy(shot.gameObject, 1);
		var hit = default(RaycastHit);
		// The ray follows the gun's forward axis, starting at the barrel.
		var direction = transform.TransformDirection(Vector3.forward);
		if (Physics.Raycast(barrel.transform.position, direction, out hit, Mathf.Infinity)) {
			// Splats sit 2.5 units off the surface along its normal.
			Instantiate(splat, (hit.point + (hit.normal * 2.5f)), Quaternion.identity);
			Instantiate(splat, (hit.point + (hit.normal * 2.5f)), Quaternion.identity);
			Instantiate(splat, (hit.point + (hit.normal * 2.5f)), Quaternion.identity);
		}
		yield return new WaitForSeconds(0.5f);
		// Runs whether or not the ray hit.
		jail.SetActiveRecursively(true);
	}
	public virtual void Main() {
	}
}
