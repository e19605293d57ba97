/*
 * Drives a CharacterController from a virtual joystick on each physics step. FixedUpdate maps the
 * joystick's angle and force to one of four direction handlers, and each handler rebuilds
 * moveDirection, converts it to world space, scales it, adds a gravity step and moves. The side
 * handlers also turn the character relative to backPivot. The flag set by AnimalDied stops all
 * input handling. fastState and btnAState decide whether the walk handlers move or RunFastAttack
 * takes over.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public JoystickCircle joystickCircle;
	
	public float maxForwardSpeed = 6.0f;
	public float maxBackwardSpeed = 3.0f;
	public float maxSidestepSpeed = 4.0f;
	public float maxRunSpeed = 15.0f;

	public float rotateSpeed = 10.0f;

	/// <summary>
	/// The airborne gravity branch keeps adding to its y, and the grounded handlers overwrite it.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;

	private CharacterController controller;

	public bool fastState = false;
	public bool btnAState = false;

	private bool deathState = false;
	
	GameObject backPivot;
	GameObject Map;

	Camera mainCamera;

	private int countAnimation = 0;
	private float preTime = 0.0f;
	
	void Start()
	{
		Time.timeScale = 1;

		// Both lookups are by scene name, and the handlers and RotateCharacter all use the
		// results.
		backPivot = GameObject.Find ("backPivot");
		mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		
		controller = GetComponent<CharacterController> ();
	}
	
	void AnimalDied(bool diedState)
	{
		deathState = diedState;
	}
	
	void Update()
	{

	}

	void FixedUpdate ()
	{
		// Gravity runs every step while airborne, even with no joystick input or after death; the
		// direction handlers below move only on the ground.
		if (!controller.isGrounded) 
		{
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}

		// Zero degrees falls in the up sector. The bounds are strict, so an angle of exactly 45,
		// 135 or ±180 degrees, or a force of 0.8 or less, calls no handler.
		float angle = joystickCircle.outputAngleRad * Mathf.Rad2Deg;
		float force = joystickCircle.outputForce;

		if(deathState == false)
		{
			if (angle > -45.0f && angle < 45.0f && force > 0.8) 
			{
				UpOperation ();
			}
			else if(angle > 45.0f && angle < 135.0f && force > 0.8) 
			{
				RightOperation();
			} 
			else if(angle > -135.0f && angle < -45.0f && force > 0.8)
			{
				LeftOperation();
			}
			else if((angle < -135.0f && angle > -180.0f && force > 0.8) || (angle > 135.0f && angle < 180.0f && force > 0.8))
			{
				DownOperation();
			}

			// This depends only on the two flags and needs no joystick input.
			if (fastState == true && btnAState == false) 
			{
				RunFastAttack();
			}
		}
	}
	
	void UpOperation() 
	{
		if (fastState == false && btnAState == false) 
		{
			mainCamera.enabled = true;

			if (controller.isGrounded) 
			{
				// With maxForwardSpeed 6, the grounded velocity is 0.5 × 6 = 3 units per second
				// forward, plus the gravity term on y.
				moveDirection = new Vector3(0.0f, 0.0f, 0.5f);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= maxForwardSpeed;
				moveDirection.y -= gravity * Time.deltaTime;
				controller.Move(moveDirection * Time.deltaTime);
			}
		}
	} 
	void RightOperation()
	{
		if (fastState == false && btnAState == false) 
		{
			mainCamera.enabled = true;
		}
		// Unlike up and down, the side handlers move and turn whatever fastState and btnAState
		// are; only the camera enabling is gated.
		if (controller.isGrounded) 
		{
			// Local (0.5, 0, 0.5) times maxSidestepSpeed 4 gives (2, 0, 2), about 2.83 units per
			// second diagonally.
			moveDirection = new Vector3(0.5f, 0.0f, 0.5f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= maxSidestepSpeed;
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
		RotateCharacter (0.0f, 5.0f, 0.0f);
	}
	
	void LeftOperation() 
	{
		if (fastState == false && btnAState == false) 
		{
			mainCamera.enabled = true;
		}
		if (controller.isGrounded) 
		{
			moveDirection = new Vector3(-0.5f, 0.0f, 0.5f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= maxSidestepSpeed;
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
		RotateCharacter (0.0f, -5.0f, 0.0f);
	}

	void DownOperation() 
	{
		if (fastState == false && btnAState == false) 
		{
			mainCamera.enabled = true;

			if (controller.isGrounded) 
			{
				moveDirection = new Vector3(0.0f, 0.0f, -0.5f);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= maxBackwardSpeed;
				moveDirection.y -= gravity * Time.deltaTime;
				controller.Move(moveDirection * Time.deltaTime);
			}
		}
	} 

	void RotateCharacter(float x, float y, float z)
	{
		// The target heading is the horizontal direction from backPivot to the character, offset
		// by the given Euler angles. Slerp closes a Time.deltaTime × 2 fraction of the gap on each
		// call.
		Vector3 relativePos = gameObject.transform.position - backPivot.transform.position;
		relativePos.y = 0;
		Quaternion rotation = Quaternion.LookRotation (relativePos);
		rotation *= Quaternion.Euler (x, y, z);
		gameObject.transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2);
	}
	
	public void RunFastAttack()
	{
		mainCamera.gameObject.SetActive (true);

		if (controller.isGrounded) 
		{
			// 0.5 × maxRunSpeed 15 gives 7.5 units per second forward.
			moveDirection = new Vector3(0.0f, 0.0f, 0.5f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= maxRunSpeed;
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
	}
}
