using UnityEngine;

/// <summary>
/// Every asset path of the game in one place; assets are loaded from Resources by folder and name.
/// </summary>
public static class ResourceMgr
{
    private const string tablePath = "Table/";
    private const string characterPath = "Character/";
    private const string skinPath = "Skin/";
    private const string effectPath = "Effect/";
    private const string soundPath = "Sound/";
    private const string weaponPath = "Weapon/";
    private const string animatorPath = "Animator/";
    private const string dropItemPath = "DropItem/";

    /// <summary>
    /// Resources keeps an asset once it is loaded, so each getter below loads on first use and
    /// nothing has to be read ahead of the stage here.
    /// </summary>
    public static void LoadInGameData()
    {
    }

    public static TextAsset GetTable(string name)
    {
        return Resources.Load<TextAsset>(tablePath + name);
    }

    public static GameObject GetCharacterController(string name)
    {
        return Resources.Load<GameObject>(characterPath + name);
    }

    /// <summary>
    /// One of the skins under Skin/name/, picked at random.
    /// </summary>
    public static GameObject GetRandomCharacterSkin(string name)
    {
        GameObject[] skins = Resources.LoadAll<GameObject>(skinPath + name);
        return skins[Random.Range(0, skins.Length)];
    }

    public static GameObject GetEffect(string name)
    {
        return Resources.Load<GameObject>(effectPath + name);
    }

    public static AudioClip GetSound(string name)
    {
        return Resources.Load<AudioClip>(soundPath + name);
    }

    public static GameObject GetWeapon(string name)
    {
        return Resources.Load<GameObject>(weaponPath + name);
    }

    public static RuntimeAnimatorController GetAnimatorController(string name)
    {
        return Resources.Load<RuntimeAnimatorController>(animatorPath + name);
    }

    public static GameObject GetDropItem(string name)
    {
        return Resources.Load<GameObject>(dropItemPath + name);
    }

    public static void UnloadAsset(Object asset)
    {
        Resources.UnloadAsset(asset);
    }
}
