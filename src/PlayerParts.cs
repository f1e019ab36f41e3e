/*
 * Tracks the player's bones and weapons. Bones are found by name under the model, and weapons are
 * instantiated into the hand bones and bound to the character. The right weapon's class decides
 * whether the player counts as a Gun or a Squirt user. Helper methods level up, stop or destroy
 * whichever weapons are present and skip empty hands.
 */
using UnityEngine;

public class PlayerParts : CharacterParts
{
    public enum WeaponType
    {
        Gun,
        Squirt,
    }

    // weapon position parts.
    public Transform rootBone { get; private set; }
    public Transform upperBodyBone { get; private set; }
    Transform tfHandRight;
    Transform tfHandLeft;
    
    string strUpperBodyBone = "Body_int";
    string strHandRight = "Hand_Right";
    string strHandLeft = "Hand_Left";

    public Weapon WeaponRight { get; private set; }
    public Weapon WeaponLeft { get; private set; }

    public WeaponType weaponType { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        WeaponRight = null;
        WeaponLeft = null;
    }

    protected override void Start()
    {
        base.Start();

        SearchParts();
    }

    void SearchParts()
    {
        // The Animator's transform serves as the root bone; the other bones are matched by exact
        // name, and the last match wins when names repeat.
        rootBone = GetComponentInChildren<Animator>().transform;
        Transform[] tf = GetComponentsInChildren<Transform>();

        foreach(Transform tempTf in tf)
        {
            if(tempTf.name == strUpperBodyBone)
                upperBodyBone = tempTf;
            else if(tempTf.name == strHandRight)
                tfHandRight = tempTf;
            else if(tempTf.name == strHandLeft)
                tfHandLeft = tempTf;
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Re-scans so the bone references point at the current model.
        SearchParts();
    }

    public void EquipLevelUp(int abilityType, int index, int level)
    {
        if(WeaponRight != null)
        {
            WeaponRight.SetLevelUp(abilityType, index, level);
        }
        if(WeaponLeft != null)
        {
            WeaponLeft.SetLevelUp(abilityType, index, level);
        }
    }

    public void EquipWeaponRight(Weapon weapon)
    {
        WeaponRight = weapon;
        // This overload leaves weaponType unchanged.
        WeaponRight.SetCharacter(GetComponent<Character>());
    }

    public void EquipWeaponRight(WeaponInfo Info)
    {
        // A missing hand bone or info leaves the current weapon untouched.
        if(tfHandRight == null || Info == null)
            return;

        Transform tf = CustomMathf.Instantiate<Transform>(ResourceMgr.GetWeapon(Info.modelName), tfHandRight);
        // Spawned under the hand and rotated 180 degrees about the local Z axis.
        tf.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

        WeaponRight = tf.GetComponent<Weapon>();
        WeaponRight.SetProperty(Info, GetComponent<Character>());

        // Any Weapon that is not a Gun counts as Squirt, which makes PlayerCharacter heat
        // continuously while firing.
        if(WeaponRight is Gun)
        {
            weaponType = WeaponType.Gun;
        }
        else
        {
            weaponType = WeaponType.Squirt;
        }
    }

    public void EquipWeaponLeft(WeaponInfo Info)
    {
        if(tfHandLeft == null || Info == null)
            return;

        Transform tf = CustomMathf.Instantiate<Transform>(ResourceMgr.GetWeapon(Info.modelName), tfHandLeft);
        WeaponLeft = tf.GetComponent<Weapon>();
        // The left weapon never changes weaponType.
        WeaponLeft.SetProperty(Info, GetComponent<Character>());
    }

    public void ReleaseWeapon()
    {
        if(WeaponRight != null)
        {
            // Unity carries out the destruction at the end of the current frame.
            Destroy(WeaponRight.gameObject);
        }
        if(WeaponLeft != null)
        {
            Destroy(WeaponLeft.gameObject);
        }
    }

    public void StopAttack()
    {
        if(WeaponRight != null)
        {
            WeaponRight.Stop();
        }
        if(WeaponLeft != null)
        {
            WeaponLeft.Stop();
        }
    }
}
