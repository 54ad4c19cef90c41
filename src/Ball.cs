/*
 * Drives one pooled basketball. It reads swipe input while resting, flies under gravity once
 * launched, and shrinks as it rises. It reports scoring and leaving the play area through the
 * messenger. Basket colliders are ignored until the ball enters the enabler trigger, so it can
 * rise through the basket and collide with it only afterwards. GameManager calls Reset after every
 * pool spawn.
 */
using UnityEngine;
using Lean;

public class Ball : MonoBehaviour
{
	[SerializeField]
	private GameManager gameManager;
	[SerializeField]
	private LeanPool pool;
	[SerializeField]
	private float launchGravityScale;
	[SerializeField]
	private float launchForce;
	[SerializeField]
	private float minScale;
	[SerializeField]
	private float maxHeightScale;
	[SerializeField]
	private Collider2D[] basketColliders;
	[SerializeField]
	private SwipeControl swipeControl;
	[SerializeField]
	private AudioSource sndBounce;
	[SerializeField]
	private AudioSource sndLaunch;
	[SerializeField]
	private AudioSource sndScore;

	private Rigidbody2D rigidBody;
	private Collider2D circleCollider;
	private SpriteRenderer sprite;
	private Vector3 launchPosition;
	private bool onAir;
	private bool ballEnabled;
	private bool scored;

	public Vector3 LaunchPosition { get { return launchPosition; } }

	bool IsOutsideBounds
	{
		get
		{
			// The play area is x in [-4, 4] and y in [-5, 5]; anything beyond counts as out.
			return transform.position.x > 4f || transform.position.x < -4f || transform.position.y > 5f || transform.position.y < -5f;
		}
	}

	void Awake()
	{
		rigidBody = GetComponent<Rigidbody2D>();
		circleCollider = GetComponent<CircleCollider2D>();
		sprite = GetComponentInChildren<SpriteRenderer>();
		swipeControl.Initialize(this);
		AddMessengerListeners();
	}

	void AddMessengerListeners()
	{
		Messenger.AddListener(Constants.Messages.DespawnActiveBalls, Despawn);
	}

	public void Reset()
	{
		rigidBody.gravityScale = 0;
		rigidBody.velocity = Vector2.zero;
		rigidBody.angularVelocity = 0f;
		// The resting position becomes the reference height that ScaleBall measures from.
		launchPosition = transform.position;
		sprite.transform.localScale = Vector3.one;
		onAir = false;
		scored = false;
		sprite.sortingOrder = 5;

		DisableBallCollisions();
		swipeControl.Reset();
	}

	void Despawn()
	{
		if (gameManager.isActiveAndEnabled)
		{
			pool.FastDespawn(gameObject);
		}
	}

	void DisableBallCollisions()
	{
		ballEnabled = false;
		foreach(var collider in basketColliders)
		{
			Physics2D.IgnoreCollision(circleCollider, collider, true);
		}
	}

	void EnableBallCollisions()
	{
		ballEnabled = true;
		foreach(var collider in basketColliders)
		{
			Physics2D.IgnoreCollision(circleCollider, collider, false);
		}
		sprite.sortingOrder = 3;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.CompareTag (Constants.Tags.BallEnabler)) {
			EnableBallCollisions();
		} else if (collider.gameObject.CompareTag (Constants.Tags.ScoreDetector) && !scored)
		{
			scored = true;
			sndScore.Play();
			Messenger.Broadcast<int>(Constants.Messages.IncreaseScore, 1);
			Messenger.Broadcast(Constants.Messages.DisplayScore);
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.CompareTag (Constants.Tags.Basket)) {
			sndBounce.Play();
		}
	}

	void Update()
	{
		if (!onAir && gameManager.LaunchEnabled)
		{
			swipeControl.Update();
		}

		// Scaling stops once collisions are enabled, so the ball keeps its last size while it
		// falls.
		if (onAir && !ballEnabled)
		{
			ScaleBall();
		}

		if (IsOutsideBounds)
		{
			Despawn();
			Messenger.Broadcast<bool>(Constants.Messages.OnBallOutsideBounds, scored);
		}
	}

	void ScaleBall()
	{
		float maxDistance = maxHeightScale - launchPosition.y;
		float currentDistance = transform.position.y - launchPosition.y;
		// Lerp clamps the fraction to 0..1. For example, with a launch y of -3.1 and
		// maxHeightScale of 1.9, a ball at y -0.6 gives 2.5 / 5 = 0.5, which is halfway between
		// full size and minScale.
		float scale = Mathf.Lerp(1f, minScale, currentDistance / maxDistance);
		sprite.transform.localScale = new Vector3(scale, scale, scale);
	}

	public void Launch(float angle)
	{
		rigidBody.gravityScale = launchGravityScale;
		// Gravity is switched on only here, so a freshly reset ball stays where it spawned until
		// thrown.
		rigidBody.AddForce(MathUtilities.GetHypotenuseComponents(launchForce, angle), ForceMode2D.Force);
		onAir = true;
		sndLaunch.Play();
		Messenger.Broadcast(Constants.Messages.OnBallLaunch);
	}

}
