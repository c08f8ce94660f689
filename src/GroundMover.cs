/*
 * Scrolls a randomly chosen ground material sideways in step with the bird's horizontal speed by
 * shifting its texture offset after each frame.
 */
using UnityEngine;

public class GroundMover : MonoBehaviour
{
	public Material [] materials;
	public float speedFactor = 0.03f;

	protected float _uvOffset = 0;
	private float Speed;
	private Renderer bgRenderer;
	private Rigidbody2D birdRB;

	// Use this for initialization
	private void Awake() {
		bgRenderer = GetComponent<Renderer>();
	}

	void Start () {
		GameObject playerOnject = GameObject.FindGameObjectWithTag("Player");
		birdRB = playerOnject.GetComponent<Rigidbody2D>();
		bgRenderer.material = materials[Random.Range(0,materials.GetLength(0))];
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		// With velocity.x 2, speedFactor 0.03 and deltaTime 0.02, the offset advances 0.0012 per
		// frame.
		Speed = birdRB.velocity.x * speedFactor * Time.deltaTime;
		_uvOffset += Speed;			
		// Wrapping keeps the offset from growing without bound while the bird moves right.
		if (_uvOffset > 1) {
			_uvOffset--;
		}
		bgRenderer.material.mainTextureOffset = new Vector2 (_uvOffset,0);
	}
}
