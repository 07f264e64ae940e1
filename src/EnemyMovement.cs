/*
 * Each Update moves the object at a fixed speed toward a point one unit above targetPosition. Each
 * LateUpdate eases its yaw toward the direction moved since the last turn.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

	public Vector3 targetPosition;
	private Vector3 lastPosition;
	public float speed = 8;
	
	void Awake() {
		targetPosition = transform.position;
		lastPosition = transform.position;
	}
	
	void Update() {
		Move();
	}
	
	void LateUpdate() {
		Rotate();
	}
	
	void Move() {
		transform.position = Vector3.MoveTowards(
			transform.position, 
			new Vector3(targetPosition.x, 
			            targetPosition.y +1, 
			            targetPosition.z),
			speed * Time.deltaTime);
	}
	
	void Rotate() {
		var diff = (transform.position - lastPosition);
		
		// While standing still, nothing turns and lastPosition is kept.
		if(diff == Vector3.zero)
			return;
		
		var target = Quaternion.LookRotation(diff, Vector3.up).eulerAngles;
		
		target.x = 0;
		target.z = 0;
		
		transform.rotation = Quaternion.Slerp(
			transform.rotation, Quaternion.Euler(target), Time.deltaTime * 4);
		
		lastPosition = transform.position;
	}
}
