using UnityEngine;

/// <summary>
/// Moves toward targetPosition at speed and turns to face the direction travelled.
/// </summary>
public class Movement : MonoBehaviour
{

	public float speed = 10.0f;				// Movement speed
	public Vector3 targetPosition;			// Where this object is moving
	private Vector3 lastPosition;			// What position this object is at

	void Awake ()
	{
		targetPosition = transform.position;	// Standing still at first
		lastPosition = transform.position;
	}

	void Update ()
	{
		Move ();
	}

	/// <summary>
	/// Runs after Update so moveVector covers this frame's Move.
	/// </summary>
	void LateUpdate ()
	{
		Rotate ();
	}

	void Move ()
	{
		transform.position = Vector3.MoveTowards (transform.position,
			   new Vector3 (targetPosition.x, targetPosition.y, targetPosition.z), speed * Time.deltaTime);
	
	}

	void Rotate ()
	{
		Vector3 moveVector = transform.position - lastPosition;	// Finding which direction the PC is moving towards

		// Standing still keeps the current facing. LookRotation needs a non-zero vector.
		if (moveVector == Vector3.zero)
			return;

		Vector3 Rotate = Quaternion.LookRotation (moveVector, Vector3.up).eulerAngles;	// Getting the Quaternion of where the target is heading
		// Only yaw is kept, so the character stays upright.
		Rotate.x = 0.0f;					// Not moving horizontaly
		Rotate.z = 0.0f;					// Not moving vertically

		// Closes 4 times deltaTime of the angle gap per frame, about 7% at 60 fps.
		transform.rotation = Quaternion.Slerp (transform.rotation,		// Moving the player along the path
							Quaternion.Euler (Rotate), Time.deltaTime * 4.0f);
		
	
		
		lastPosition = transform.position;						// Getting what position it was at
	}

}
