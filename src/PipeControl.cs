/*
 * On creation keeps the pipe's x and picks a random height between -2.5 and 2.5, so gaps vary.
 */
using UnityEngine;

public class PipeControl : MonoBehaviour {
    // Use this for initialization
	private void Awake() {
		SetPosition (transform.position.x);
	}

	private void SetPosition(float xPos){
		Vector3 position = transform.position;
        position.x = xPos;
        position.y = Random.Range(-2.5f, 2.5f);
        transform.position = position;
	}
}
