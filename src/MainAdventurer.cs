using UnityEngine;

public class MainAdventurer : MonoBehaviour {

	private float speed = 1;
	// Update is called once per frame
	void Update () {
		Vector3 moveDir = new Vector3 (Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"),0);

		// Axes are not normalised, so diagonal movement reaches about 1.41 units per second.
		transform.position += moveDir * speed * Time.deltaTime;
	}
}
