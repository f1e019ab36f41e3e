using UnityEngine;

/// <summary>
/// Shoots one ray per Attack along the holder's facing, from the muzzle's height, through the
/// RaycastHitCollider on this object; shows the flash and a bullet when it has them.
/// </summary>
public class Gun : Weapon
{
    public Transform muzzle;
    public GunFlash gunFlash;
    public GameObject bulletPrefab;
    public float bulletSpeed = 100f;

    private RaycastHitCollider raycastHit;

    public override void SetCharacter(Character owner)
    {
        character = owner;

        hitCollider = raycastHit = GetComponent<RaycastHitCollider>();
        hitCollider.SetHitProperty(0, hitTags);
        hitCollider.onHit = OnHit;
    }

    public override void Attack()
    {
        Vector3 dir = character.transform.forward;

        // The ray starts level with the muzzle but at the holder's body, so an enemy standing
        // right at the muzzle is still in front of the ray's start.
        float muzzleLength = character.transform.InverseTransformPoint(muzzle.position).z;
        Vector3 start = muzzle.position - dir * muzzleLength;

        float distance = raycastHit.Shoot(start, dir, bulletSpeed, muzzleLength);

        if (bulletPrefab != null)
        {
            BulletController bullet = CustomMathf.Instantiate<BulletController>(bulletPrefab, muzzle.position, character.transform.rotation);
            bullet.speed = bulletSpeed;

            if (distance != 0)
            {
                bullet.dist = distance - muzzleLength;
            }
        }

        if (gunFlash != null)
        {
            gunFlash.ShowFlash();
        }
    }

    public override void Stop()
    {
    }
}
