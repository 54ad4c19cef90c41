/*
 * Moves the basket by rewriting its rigidbody velocity every physics step. It slides side to side
 * between limit triggers and, when enabled, moves up and down on a cosine. Game modes switch
 * movements on and adjust SpeedScale. Reset restores the start position, unit speed and no
 * movement.
 */
using UnityEngine;

/// <summary>
/// Behaviour for the Basket object
/// </summary>
public class Basket : MonoBehaviour
{
	[SerializeField]
	private Vector2 speedScale = Vector2.one;
	public Vector2 SpeedScale	{
		get { return speedScale; } set { speedScale = value; }
	}

	[SerializeField]
	private Vector2 movementSpeed;
	[SerializeField]
	private float verticalAmplitude;

	public bool MovingHorizontal { get { return movingHorizontal; } }
	public bool MovingVertical { get { return movingVertical; } }

	private bool movingHorizontal;
	private bool movingVertical;

	private float elapsedVerticalTime;

	private Rigidbody2D rigidBody;
	private bool movingLeft;

	void Awake()
	{
		rigidBody = GetComponent<Rigidbody2D>();
		Reset();
	}

	public void Reset()
	{
		transform.position = new Vector3(0f, 0.47f, 0f);
		speedScale = Vector2.one;
		Stop();
	}

	void FixedUpdate()
	{
		// Velocity is zeroed first so a basket with no movement enabled does not drift.
		rigidBody.velocity = Vector2.zero;

		if (movingHorizontal)
		{
			if (movingLeft)
			{
				rigidBody.velocity = new Vector2(-movementSpeed.x * speedScale.x, 0);
			}
			else
			{
				rigidBody.velocity = new Vector2(movementSpeed.x * speedScale.x, 0);
			}
		}

		if (movingVertical)
		{
			// Vertical speed is cos(t · speed.y · scale.y) · amplitude, so at t = 0 it is the full
			// amplitude and the height traces a sine wave around where vertical movement began.
			rigidBody.velocity = new Vector2(rigidBody.velocity.x, Mathf.Cos(elapsedVerticalTime * movementSpeed.y * speedScale.y) * verticalAmplitude);
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Hitting a limit reverses direction only while horizontal movement is on.
		if (collider.gameObject.CompareTag (Constants.Tags.BasketLimits) && movingHorizontal)
		{
			ToggleDirection();
		}
	}

	void Update()
	{
		if (movingVertical)
		{
			elapsedVerticalTime += Time.deltaTime;
		}
	}

	void ToggleDirection()
	{
		movingLeft = !movingLeft;
	}

	public void ToggleHorizontalMovement()
	{
		movingHorizontal = !movingHorizontal;
	}

	public void ToggleVerticalMovement()
	{
		movingVertical = !movingVertical;
		elapsedVerticalTime = 0f;
	}

	void Stop()
	{
		movingHorizontal = false;
		movingVertical = false;
	}

	public void StartHorizontalMovement()
	{
		movingHorizontal = true;
	}

	public void StartVerticalMovement()
	{
		movingVertical = true;
		elapsedVerticalTime = 0f;
	}
}
