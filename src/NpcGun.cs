/*
 * Hitscan enemy gun. Each attack event casts a ray along the NPC's forward direction, starting
 * behind the muzzle, through a RaycastHitCollider that hits only the Player tag. It then spawns a
 * visual bullet with a small random spread and shows the muzzle flash. Initialize finds the shoot
 * point and creates the flash under it.
 */
using UnityEngine;

public class NpcGun : NpcRanged {
	public float bulletSpeed = 100;
	public GameObject bulletPrefab;
	public GameObject flash;
	public float startOffset;

	protected float coneAngle = 1.5f;
	protected RaycastHitCollider raycastHit;
	protected GunFlash gunFlash;

	private float bulletPointLength;

	protected override void Awake () {
		base.Awake ();
		
		raycastHit = GetComponent<RaycastHitCollider>();
		// Raycast hits go to OnHit, which applies the stored damage.
		raycastHit.SetHitProperty( 0, new string[] {"Player"} );
		raycastHit.onHit = OnHit;
	}

	protected override void Start () {
		base.Start ();
	}

	protected override void Initialize () {
		shootPoint = CharacterParts.GetParts ( characterParts.gameObject, shoopPointName );
		
		if (flash != null) {
			gunFlash = CustomMathf.Instantiate<GunFlash>(flash, shootPoint);
		}
	}

	protected Vector3 GetStartBulletPoint ( Vector3 dir ) {
		// The muzzle's local z offset is cached on first use; a muzzle at local z 0 is recomputed
		// on every call.
		if (bulletPointLength == 0) {
			bulletPointLength = transform.InverseTransformPoint( shootPoint.position ).z;
		}
		
		// With dir equal to transform.forward, the start sits bulletPointLength behind the muzzle;
		// for example, a muzzle 0.8 units forward puts the start level with the NPC's origin along
		// its forward axis.
		var startPoint = shootPoint.position + dir * -1 * bulletPointLength;

		return startPoint;
	}
	
	protected override void AttackStart () {
		base.AttackStart();
		
		var shootDir = transform.forward;
		
		var startPoint = GetStartBulletPoint( shootDir );

		var endOffset = 0f;
		if ( raycastHit != null ) {
			// A non-zero result from Shoot becomes the bullet's dist; zero leaves the prefab's own
			// value.
			endOffset = raycastHit.Shoot( startPoint, shootDir, bulletSpeed, bulletPointLength);
		}
		
		if (bulletPrefab != null) {
			
			// The spread is up to coneAngle (1.5) degrees in pitch and yaw; the ray itself has no
			// spread.
			GameObject obj = Instantiate( bulletPrefab, startPoint + shootDir * startOffset,
			                             transform.rotation * Quaternion.Euler( Random.Range( -coneAngle, coneAngle ), Random.Range( -coneAngle, coneAngle ), 0 )
			                            );
			BulletController bullet = obj.GetComponent<BulletController>();
			bullet.speed = bulletSpeed;
			
			if (endOffset != 0) {
				bullet.dist = endOffset;
			}
		}
		
		if (gunFlash != null) {
			gunFlash.ShowFlash();
		}
	}
}
