/*
 * Bobs the object up and down around its starting height, 0.3 units each way, its phase advancing
 * 4 radians per second of game time.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour {
	
	private float y0;
	private float amplitude;
	private float speed;

	private void Start() {
		y0 = transform.position.y;
		amplitude = 0.3f;
		speed = 4.0f;
	}
	
	private void Update() {
		transform.position = new Vector3(transform.position.x,y0+amplitude*Mathf.Sin(speed*Time.time),transform.position.z);
	}
	
}
