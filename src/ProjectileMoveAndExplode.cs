/*
 * Moves a projectile from a source point to a destination, then optionally spawns an explosion,
 * optionally hits an adventurer, and destroys itself. CallSeek starts the flight, and
 * UseAdventurerDamage supplies the adventurer that Explode damages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMoveAndExplode : MonoBehaviour {

	public bool useExplosionPrefab;
	public bool damageOnImpact;
	public string explosionPrefabName;

	public Adventurer adventurer;
	public float speed;

	public void CallSeek(Vector2 source, Vector2 destination){
		StartCoroutine (Seek (source, destination));
	}

	IEnumerator Seek(Vector2 source, Vector2 destination) {
		float startTime = Time.time;

		while(Vector3.Distance(transform.position, destination) > 0.25f) {
			// Lerp clamps its fraction at 1, so arrival takes 1/speed seconds; with speed 2, that
			// is 0.5 seconds.
			transform.position = Vector3.Lerp(source, destination, (Time.time-startTime) * speed);
			yield return null;
		}

		Explode();
	}

	public void UseAdventurerDamage(Adventurer _adventurer){
		damageOnImpact = true;
		this.adventurer = _adventurer;
	}

	private void Explode(){
		if (useExplosionPrefab) {
			GameObject explosion = (GameObject) Instantiate(Resources.Load (explosionPrefabName));
			explosion.transform.position = transform.position;
		}

		if (damageOnImpact) {
			adventurer.processHit ();
		}

		Destroy (gameObject);
	}
}
