/*
 * Moves the bird at a constant horizontal speed and sets its vertical speed to flapSpeed on a
 * click. Any collision stops this steering and calls ShowGameOver again.
 */
using UnityEngine;

public class BirdController : MonoBehaviour {
	public bool dead;
	public float speed = 2;
	public float flapSpeed = 4;
	private Rigidbody2D birdRB;

	private void Awake() {
		birdRB = GetComponent<Rigidbody2D>();
	}

	private void Update() {
		if(!dead)
			birdRB.velocity = new Vector2(speed, Input.GetMouseButtonDown(0) ? flapSpeed : birdRB.velocity.y);
	}

	private void OnCollisionEnter2D() {
		dead = true;
		GameControl.m_control.ShowGameOver();
	}
}
