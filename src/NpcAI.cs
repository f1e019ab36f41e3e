/*
 * Base NPC chase-and-attack behaviour driven by a NavMeshAgent. Start targets the alternative
 * character if PlayerMgr has one, otherwise the player. Each Update, while both are alive and
 * animationSlow is not 0, it computes the flat direction to the target and calls AIProcess. A true
 * result stops the agent and eases the move animation to zero; otherwise the NPC chases and counts
 * time off-screen before warping to a respawn point. SetAnimator must be called before Update does
 * any work, and SetRespawnData before chasing, because the off-screen check reads its icon.
 */
using UnityEngine;


public class NpcAI : MonoBehaviour {
	protected NavMeshAgent nav;
	protected NpcCharacter npcCharacter;
	protected NpcAnimator npcAnimator;
	protected new Transform transform;
	protected new Rigidbody rigidbody;

	public Character targetCharacter {
		get { return _targetCharacter; }
		set { _targetCharacter = value; }
	}
	private Character _targetCharacter;

	public string[] attackSound;
	
	//目標の方向
	protected Vector3	direction;
	public float 		moveSpeedOffset = 1.0f;
	public float 		attackTime 		= 3.0f;
	protected float 	attackTimeCheck;
	public float		moveAngleSpeed 	= 999;
	private float		moveSmoothing;
	public  float		attackAngleSpeed= 200;
	private float		moveSpeed;
	
	protected virtual void Awake () {
		transform = GetComponent < Transform >();
		rigidbody = GetComponent < Rigidbody >();
		
		nav = GetComponentInParent<NavMeshAgent>();
		// Starting the counter at attackTime lets the first attack fire on the first frame the NPC
		// is in range.
		attackTimeCheck = attackTime;
	}
	
	protected virtual void Start () {
		npcCharacter 	= GetComponentInParent<NpcCharacter>();
		
		if ( SingletonMonoBehaviour <PlayerMgr>.Instance.alternativeCharacter == null ) {
			targetCharacter = SingletonMonoBehaviour <PlayerMgr>.Instance.playerCharacter;
		} else {
			targetCharacter = SingletonMonoBehaviour <PlayerMgr>.Instance.alternativeCharacter;
		}
		
	}
	
	private EnemyPointMgr enmeyPointMgr;
	private UIEnemyPositionIcon enmeyPosition;
	private float playerLangthTime = 30f;
	private float respawnTime = 0;
	
	protected virtual void Update () {
		if (targetCharacter == null) { return; }

		if (npcAnimator == null || Time.timeScale == 0) { return; }

		// プレイヤーが生きていればAI
		if ( !(targetCharacter.isDead || npcCharacter.isDead) ) {

			if (npcCharacter.animationSlow != 0) {
				
				nav.enabled = true;

				// 追いかける
				if ( targetCharacter != null ) {
					//targetの方向を取得
					direction = targetCharacter.transform.position - transform.position;
					// Zeroing y keeps the stopping check and facing on the horizontal plane, so
					// height differences are ignored.
					direction.y = 0;
					
					//近づいた時の処理
					if ( AIProcess() ) {
						nav.Stop();
						
						moveSmoothing = Mathf.MoveTowards (moveSmoothing, 0, Time.deltaTime * 1);
						npcAnimator.Move ( moveSmoothing );
						
					} else {
						
						// moveVel is the agent's speed as a fraction of its top speed; for example
						// 1.5 of 3 gives 0.5, and Lerp then makes the easing rate 1 per second,
						// rising to 2 at full speed.
						var moveVel =  nav.velocity.magnitude / nav.speed;
						moveSmoothing = Mathf.MoveTowards (
							moveSmoothing, moveVel, 
							Time.deltaTime * Mathf.Lerp (0, 2, moveVel)
						);
						
						npcAnimator.Move ( moveSmoothing );

						nav.angularSpeed	= moveAngleSpeed * npcCharacter.animationSlow;
						
						nav.Resume ();
						nav.SetDestination ( targetCharacter.transform.position );
						
						// respawnTime grows only while the icon reports the enemy out of view.
						// After more than playerLangthTime seconds (30 by default) the NPC
						// respawns and the timer restarts; any in-view frame resets it.
						if (!enmeyPosition.isEnemyVeiwRect)
						{
							if (respawnTime > playerLangthTime)
							{
								Respawn();
								respawnTime = 0;
							}
							
							respawnTime+=Time.deltaTime;
						}
						else
						{
							respawnTime = 0;
						}
					}
				}
				
				// Reapplied every active frame, so changes to moveSlow reach the agent on the next
				// frame.
				nav.speed = moveSpeed * npcCharacter.moveSlow;
			}
		} else {
			
			if (npcCharacter.isDead) {
				
				// When the NPC itself is dead, subclass coroutines stop and the parent's
				// collisions are turned off, so the body no longer collides.
				StopAllCoroutines ();
				GetComponentInParent<Rigidbody>().detectCollisions = false;
				GetComponentInParent<Collider>().enabled = false;
			}

			// Also reached when only the target is dead: the agent is disabled and the move
			// animation drops to zero, so the NPC stands still.
			nav.enabled = false;
			npcAnimator.Move ( 0 );
		}
	}
	
	private void Respawn()
	{
		if  (enmeyPointMgr != null)
		{
			// Without an EnemyPointMgr the respawn does nothing, but the timer still resets.
			// Warped, so the agent moves with the NPC instead of pulling it back.
			nav.Warp(enmeyPointMgr.GetRandomPoint());
		}
	}
	
	protected virtual void EnemyPositionCheck()
	{
		
	}

	#region Abstract Methods

	//if true 処理しない false 処理する
	protected virtual bool AIProcess () {
		
		// 目標までの距離^2 < 停止ステータス^2 で停止
		bool isStoping	= this.direction.sqrMagnitude < Mathf.Pow (this.nav.stoppingDistance, 2);
		
		// 目標に近づいたら
		if ( isStoping ) {
			
			var angle = Mathf.Atan2 (this.direction.x, this.direction.z) * Mathf.Rad2Deg;
			var euler = transform.eulerAngles;
			euler.y = Mathf.MoveTowardsAngle (euler.y, angle, Time.deltaTime * attackAngleSpeed * npcCharacter.animationSlow);
			transform.rotation = Quaternion.Euler (euler);
			
			// The timer advances only while the NPC is in range, and leaving range does not reset
			// it, so time already counted carries over.
			attackTimeCheck += Time.deltaTime * npcCharacter.animationSlow;
			// With attackTime 3 and animationSlow 1, the NPC attacks every 3 seconds while it
			// stays in range, playing a random attackSound entry if any are set.
			if (attackTimeCheck > attackTime) {
				if (npcCharacter.audioSource != null && attackSound != null && attackSound.Length != 0) {
					npcCharacter.audioSource.PlayOneShot( ResourceMgr.GetSound ( attackSound[Random.Range ( 0, attackSound.Length )] ) );
				}
				npcAnimator.Attack();
				attackTimeCheck = 0;
			}
		}
		
		return isStoping;
		
	}
	 
	#endregion

	#region Abstract Virtual Methods

	protected virtual void Initialize () {
	}
	 
	#endregion
	

	#region Public Methods

	public void SetAnimator ( NpcAnimator anim ) {
		npcAnimator = anim;
		
		// Initialize is a subclass hook that runs once the animator is known.
		Initialize ();
	}
	
	public void SetSpeed ( float speed ) {
		// For example, offset 1.2 and speed 2 give 2.4; Update later multiplies this by moveSlow
		// to set nav.speed.
		moveSpeed = moveSpeedOffset * speed;
	}
	 
	public virtual void Hit () {
		
	}
	
	public void SetRespawnData( EnemyPointMgr mgr, UIEnemyPositionIcon uep , float time)
	{
		playerLangthTime = time;
		enmeyPointMgr  = mgr;
		enmeyPosition = uep;
	}
	
	#endregion
}
