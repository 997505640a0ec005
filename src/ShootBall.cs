/*
 * Waits for a click and raycasts it against kickMask. On a hit it makes the Rigidbody dynamic and
 * pushes the ball toward the hit point. It then plays the kick sound, schedules the ball's
 * destruction and asks its creator for a new ball.
 */
using UnityEngine;

public class ShootBall : MonoBehaviour
{
	private const float KICKDELAY = 0.08f;
	private bool _kicked = false;
	private float _delay;
	
	public BallCreator ballCreator;
	
	public LayerMask kickMask;
	public GameObject kickEffect;
	public AudioClip kick;
	
	public float kickForce = 5f;
	public float destroyAfter = 8f;
	
	public bool HittedTarget 
	{
		get;
		set;
	}

 	void Start()
	{
		HittedTarget = false;
	}
	
	private void Update()
	{
		if (!_kicked && Input.GetMouseButtonDown(0))
		{
			Kick(Input.mousePosition);
		}
	}
	
	public void Kick(Vector2 pos)
	{
		var ray = Camera.main.ScreenPointToRay(pos);
		var hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit, 100f, kickMask))
		{
			// Set first so that later clicks in Update are ignored; a missed raycast leaves the
			// ball kickable.
			_kicked = true;
			
			var position = hit.point - transform.position;
			GetComponent<Rigidbody>().isKinematic = false;
			
			GetComponent<Rigidbody>().AddForce(position.normalized * kickForce);
			
			Singleton<AudioManager>.Instance.Play(kick);
			Destroy(gameObject, destroyAfter);
			
			ballCreator.CreateBallAfter(transform.position, 0.1f);
		}
	}
}
