/*
 * Turns input into player movement and facing. Move and Direction store the input vectors, zeroing
 * them under stun, fetters or loss of control, and the three update loops consume them. Update
 * turns the body toward the aim direction, or toward movement after a delay; FixedUpdate moves the
 * rigidbody; LateUpdate twists the root bone toward travel and counter-rotates the upper body so
 * it keeps the body's facing. Attack gates firing on the character's lockout, and speed arrives
 * from PlayerCharacter through SetMoveSpeed.
 */
using UnityEngine;

public class PlayerController : CharacterController
{
    public float moveSpeedOffset;

    PlayerCharacter playerCharacter;
    PlayerAnimator playerAnimator;
    PlayerParts playerParts;

    float upperDirAngle;
    float rootAngle;
    float charDirAngle;

    Vector3 movement = Vector3.zero;
    Vector3 direction = Vector3.zero;
    float directionTime = 0;
    /// <summary>
    /// Seconds without aim input before facing follows movement instead.
    /// </summary>
    public float directionToMovedirectionTime = 3;

    float moveSpeed;
    float moveLength;

    protected override void Awake()
    {
        base.Awake();

        playerCharacter = GetComponent<PlayerCharacter>();
        playerParts = GetComponent<PlayerParts>();

        charDirAngle = upperDirAngle = rootAngle = transform.rotation.eulerAngles.y;
    }

    protected override void Start()
    {
        base.Start();

        playerAnimator = GetComponentInChildren<PlayerAnimator>();
    }

    void Update()
    {
        if(playerAnimator == null)
            return;

        // Aim input resets the timer; with a delay of 3, moving without aiming turns the body
        // toward the travel direction only after 3 s.
        directionTime += Time.deltaTime;

        if(direction != Vector3.zero)
        {
            charDirAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            directionTime = 0;
        }
        else if(movement != Vector3.zero && directionTime >= directionToMovedirectionTime)
        {
            charDirAngle = Mathf.Atan2(movement.x, movement.z) * Mathf.Rad2Deg;
        }

        // A negative length tells the animator the player is moving backward relative to the
        // facing direction.
        playerAnimator.Move(Vector3.Dot(movement, transform.forward) > 0 ? moveLength : -moveLength);

        Vector3 euler = transform.eulerAngles;
        // Turns at most 900 degrees per second.
        euler.y = Mathf.MoveTowardsAngle(euler.y, charDirAngle, Time.deltaTime * 900);
        transform.eulerAngles = euler;
    }

    void FixedUpdate()
    {
        if(playerAnimator != null)
        {
            // Displacement per step is direction × speed × stick length × the character's slow
            // factor × delta time.
            rigidbody.MovePosition(transform.position + movement * (moveSpeed * moveLength) * playerCharacter.moveSlow * Time.deltaTime);
        }
    }

    public void ResetRoot(Vector3 dir)
    {
        charDirAngle = upperDirAngle = rootAngle = transform.rotation.eulerAngles.y;
    }

    void LateUpdate()
    {
        if(playerParts.rootBone == null || playerParts.upperBodyBone == null)
            return;

        if(movement != Vector3.zero)
        {

            float dirAngle = Mathf.Atan2(movement.x, movement.z) * Mathf.Rad2Deg;
            // When moving backward, the legs face opposite to the travel direction.
            float rootDirAngle = Vector3.Dot(movement, transform.forward) > 0 ? dirAngle : dirAngle - 180;

            Vector3 rootEuler = playerParts.rootBone.eulerAngles;
            rootEuler.y = Mathf.MoveTowardsAngle(rootEuler.y, rootDirAngle, Time.deltaTime * 500);
            playerParts.rootBone.eulerAngles = rootEuler;

            Vector3 upperEuler = playerParts.upperBodyBone.eulerAngles;
            // The upper body is turned back by the root's offset from the body, so it stays
            // aligned with the transform's facing.
            upperEuler.y -= rootEuler.y - transform.eulerAngles.y;
            playerParts.upperBodyBone.eulerAngles = upperEuler;

            upperDirAngle = transform.eulerAngles.y;
            rootAngle = rootEuler.y;
        }
        else
        {
            float dirDeltatAngle = Mathf.DeltaAngle(upperDirAngle, transform.eulerAngles.y);

            // Standing still, the legs realign only once the body has turned more than 80 degrees
            // from the stored angle.
            if(Mathf.Abs(dirDeltatAngle) > 80)
                upperDirAngle = transform.eulerAngles.y;

            rootAngle = Mathf.MoveTowardsAngle(rootAngle, upperDirAngle, Time.deltaTime * 500);

            Vector3 rootEuler = playerParts.rootBone.eulerAngles;
            rootEuler.y = rootAngle;
            playerParts.rootBone.eulerAngles = rootEuler;

            Vector3 upperEuler = playerParts.upperBodyBone.eulerAngles;
            upperEuler.y -= rootEuler.y - transform.eulerAngles.y;
            playerParts.upperBodyBone.eulerAngles = upperEuler;
        }
    }

    public void SetMoveSpeed(float speed)
    {
        // Multiplies by this controller's own offset and reports the result back to the character.
        moveSpeed = speed * moveSpeedOffset;
        playerCharacter.SetWorldMovespeed(moveSpeed);
    }

    public void Move(Vector3 move, float length)
    {
        if(playerAnimator == null)
            return;

        // Stick input shorter than 0.3 counts as no movement.
        if((playerCharacter.currentDebuffs & Debuff.Stun) != 0 || (playerCharacter.currentDebuffs & Debuff.Fetters) != 0 || playerCharacter.isUncontroll || length < 0.3f)
        {
            move = Vector3.zero;
            length = 0;
        }

        movement = move;
        moveLength = length;
    }

    public void Direction(Vector3 dir)
    {
        if((playerCharacter.currentDebuffs & Debuff.Stun) != 0 || playerCharacter.isUncontroll)
            dir = Vector3.zero;

        direction = dir;
    }


    public bool Attack(bool isAttack)
    {
        if(playerAnimator == null)
            return false;

        // Returns the effective flag after stun, loss of control and the overheat lockout are
        // checked.
        if((playerCharacter.currentDebuffs & Debuff.Stun) != 0 || playerCharacter.isUncontroll || !playerCharacter.isAttackPossibility)
            isAttack = false;

        playerAnimator.Attack(isAttack);

        return isAttack;
    }

    public void Dead()
    {
    }
}
