/*
 * Builds the whole game world for a run without the editor. It registers prefab factories with
 * Resources and scene builders with Application by index, then does the logo scene's table and
 * save loading. Boot has to come first: it sets the prefs file before saved data is read, and it
 * registers every prefab and scene before anything loads one. Scene 0 runs the logo part again and
 * then loads the lobby, so a restart reloads tables and saved data. Frame moves the engine one
 * fixed step and then lets Clips raise animation events. Load clears Clips' timers before
 * switching scenes, so timers from the old scene do not carry over.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// What the engine's scene and prefab files would hold: the prefabs put together from the game's
/// classes (art as blank placeholders), the lobby and in-game scenes, and the logo scene's loading.
/// The host and the tests build everything through here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One fixed frame lasts 0.02 s, so 50 frames make a simulated second; Program prints the HUD
    /// every 50 frames, which is once per simulated second.
    /// </summary>
    public const float step = 0.02f;

    static int Layer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    // Parents are taken as components: a script's own transform property is only set in its Awake,
    // which assets and a scene being built have not had yet.
    static GameObject Node(string name, UnityEngine.Object parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // A parent that is neither a GameObject nor a Component fails the Component cast and
        // throws.
        go.transform.parent = (parent is GameObject ? (GameObject)parent : ((Component)parent).gameObject).transform;
        // This is set after parenting, so the offset is relative to the parent, not to the world.
        go.transform.localPosition = localPosition;
        return go;
    }

    static T Widget<T>(string name, UnityEngine.Object parent) where T : Component
    {
        // Makes a child at the parent's origin with one component and returns that component, so
        // callers can hang further widgets off the result.
        return Node(name, parent, Vector3.zero).AddComponent<T>();
    }

    /// <summary>
    /// The logo scene's part: the tables, the saved data, then the prefabs and scenes.
    /// </summary>
    public static void Boot(string prefsPath)
    {
        // This must be set before Logo calls GameDataMgr.LoadData, which reads the saved data.
        PlayerPrefs.filePath = prefsPath;
        // The project's collision matrix: spawn points feel only the characters.
        Physics.IgnoreLayerCollision(Layer("EnemyPoint"), Layer("Plane"));
        // The factories are lambdas that run only when a prefab is loaded, so their order here
        // does not matter; they only have to be registered before any scene builder loads one.
        RegisterPrefabs();
        // Scene 0, the game's start, which the restarts load: the logo scene's part, then the lobby.
        Application.RegisterScene(0, () =>
        {
            Logo();
            Application.LoadLevel((int)GameDataMgr.Scene.Lobby);
        });
        Application.RegisterScene((int)GameDataMgr.Scene.Lobby, BuildLobby);
        Application.RegisterScene((int)GameDataMgr.Scene.Ingame, BuildIngame);

        // The logo part runs directly rather than through scene 0, so Boot leaves no scene loaded
        // and Program loads the in-game scene itself.
        Logo();
        Engine.Step(step);
    }

    static void Logo()
    {
        GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Logo;
        SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();
        GameDataMgr.LoadData();
    }

    public static void Load(GameDataMgr.Scene scene)
    {
        // Clips keeps timers per animator, so they are dropped before the scene that owns those
        // animators is replaced.
        Clips.Clear();
        Application.LoadLevel((int)scene);
    }

    public static void Frame()
    {
        Engine.Step(step);
        // Clips runs after the engine step, so it sees the Animator triggers and bools that this
        // step's scripts set.
        Clips.Play(Time.deltaTime);
    }

    public static string Hud()
    {
        // The player is read without a null check, so Hud needs PlayerMgr's playerCharacter to
        // exist, which means the in-game scene must be up.
        GameDataMgr.IngameData data = GameDataMgr.ingameData;
        PlayerCharacter player = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter;
        // {0,4:0} rounds time to whole seconds, right-aligned in four places: 12.6 becomes "  13".
        // Overheat is also rounded, and " (result)" is added once the result screen is up.
        return string.Format(CultureInfo.InvariantCulture, "{0,4:0}s  wave {1}  kills {2}  score {3}  health {4}/{5}  overheat {6:0}{7}",
            Time.time, data.enemyInfo.waveCount, data.enemyInfo.enemyCount, data.playerInfo.score,
            player.Health, player.MaxHealth, player.Overheat, IngameMgr.isResult ? "  (result)" : "");
    }

    #region Prefabs
    static GameObject Body(string name, string tag, float radius)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // The layer is looked up by the tag's name, so every tag passed here must also be a layer
        // name.
        go.layer = Layer(tag);
        go.AddComponent<Rigidbody>().useGravity = false;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        // With height 2 centred at y 1, the capsule spans y 0 to 2, so the root stands on the
        // ground's top face at y 0.
        capsule.center = new Vector3(0f, 1f, 0f);
        capsule.radius = radius;
        capsule.height = 2f;
        go.AddComponent<AudioSource>();
        Node("Shadow", go, Vector3.zero).AddComponent<Projector>();
        return go;
    }

    static GameObject Skin(string name, bool hands)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Animator>();
        Node("Mesh", go, Vector3.zero).AddComponent<SkinnedMeshRenderer>();
        Node("Body_int", go, new Vector3(0f, 1.2f, 0f));
        // Enemy skins are built without hands. The minigun form needs them, because its gun is
        // hung on Hand_Right.
        if (hands)
        {
            Node("Hand_Right", go, new Vector3(0.3f, 1.3f, 0.3f));
            Node("Hand_Left", go, new Vector3(-0.3f, 1.3f, 0.3f));
        }
        return go;
    }

    static Gun MakeGun(string name)
    {
        Gun gun = new GameObject(name).AddComponent<Gun>();
        gun.gameObject.AddComponent<RaycastHitCollider>();
        gun.muzzle = Node("Muzzle", gun, new Vector3(0f, 0f, 0.5f)).transform;
        gun.gunFlash = Widget<GunFlash>("Flash", gun.muzzle);
        gun.gunFlash.gameObject.AddComponent<MeshRenderer>();
        // "Effect/Bullet" is registered further down. This still works because the lookup happens
        // only when a gun is built, after RegisterPrefabs has finished.
        gun.bulletPrefab = Resources.Load<GameObject>("Effect/Bullet");
        return gun;
    }

    static GameObject PlayerBody(string name)
    {
        GameObject go = Body(name, "Player", 0.5f);
        go.AddComponent<PlayerCharacter>();
        // The PlayerController is fetched, not added, so it has to come with PlayerCharacter.
        go.GetComponent<PlayerController>().moveSpeedOffset = 5f;
        return go;
    }

    static T Enemy<T, TAI>(string name, float stoppingDistance) where T : NpcCharacter where TAI : NpcAI
    {
        // Every enemy gets a 0.5 radius body. stoppingDistance differs by kind: 1.5 for melee, 8
        // for the gunner and the charger, 7 for the spitter, 2 for the boomer.
        GameObject go = Body(name, "Enemy", 0.5f);
        go.AddComponent<CharacterParts>();
        go.AddComponent<NavMeshAgent>().stoppingDistance = stoppingDistance;
        go.AddComponent<TAI>().moveSpeedOffset = 2f;
        go.AddComponent<EnemyDeadDestroy>();
        // The character is added last and returned; callers fill in its attack fields afterwards.
        return go.AddComponent<T>();
    }

    static NpcAttackController Swing(Component parent, Vector3 size, float reach)
    {
        // The box reaches ahead from the node, which turns with the body.
        GameObject go = Node("Attack", parent, new Vector3(0f, 1f, reach));
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The box is centred on the node. With reach 0.75 and depth 1.5 it spans z 0 to 1.5 ahead
        // of the body. The boomer's reach 0 and 4x4 box spans −2 to 2, reaching all round it.
        box.size = size;
        NpcAttackDefault attack = go.AddComponent<NpcAttackDefault>();
        // Only objects tagged Player are hit.
        attack.hitTags = new string[] { "Player" };
        return attack;
    }

    static void RegisterMelee<TAI>(string name) where TAI : NpcAI
    {
        // The three melee kinds share the NpcShortrange character and differ only in the AI added.
        Resources.RegisterPrefab("Character/" + name, () =>
        {
            NpcShortrange npc = Enemy<NpcShortrange, TAI>(name, 1.5f);
            npc.npcAttackController = Swing(npc, new Vector3(1.2f, 2f, 1.5f), 0.75f);
            return npc.gameObject;
        });
    }

    static void RegisterPrefabs()
    {
        Resources.RegisterPrefab("Character/Player", () => PlayerBody("Player"));
        Resources.RegisterPrefab("Skin/BusniessMan_01/0", () => Skin("BusniessMan_01", true));
        Resources.RegisterPrefab("Weapon/Pistol", () => MakeGun("Pistol").gameObject);
        Resources.RegisterPrefab("Weapon/Flamethrower", () =>
        {
            Weapon weapon = new GameObject("Flamethrower").AddComponent<Weapon>();
            BoxCollider box = weapon.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 0f, 2f);
            box.size = new Vector3(1.5f, 2f, 4f);
            weapon.gameObject.AddComponent<SingleHitCollider>();
            return weapon.gameObject;
        });
        Resources.RegisterPrefab("Character/" + PlayerMgr.alternativeCharacterName, () =>
        {
            // A Player-tagged body with a slightly wider capsule (0.6) than the normal player's.
            GameObject go = Body("AlternativeCharacter", "Player", 0.6f);
            go.AddComponent<AlternativeCharacter>();
            go.AddComponent<PlayerSkill>();
            go.GetComponent<PlayerController>().moveSpeedOffset = 4f;
            GameObject skin = Skin("Minigun", true);
            skin.transform.parent = go.transform;
            // The PlayerAnimator sits on the skin that holds the Animator, which is what Clips
            // reads its Attack bool and AttackSpeed from.
            skin.AddComponent<PlayerAnimator>();
            skin.GetComponent<Animator>().runtimeAnimatorController = ResourceMgr.GetAnimatorController("Player_Gun");
            // This relies on Skin having made Hand_Right, so this skin must be built with hands.
            MakeGun("Minigun").gameObject.transform.parent = CharacterParts.GetParts(skin, "Hand_Right");
            return go;
        });
        Resources.RegisterPrefab("Effect/Bullet", () => new GameObject("Bullet").AddComponent<BulletController>().gameObject);
        Resources.RegisterPrefab("DropItem/DropItem", () =>
        {
            GameObject go = new GameObject("DropItem");
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<DropItem>();
            return go;
        });

        RegisterMelee<EnemyDefaultAI>("NpcShortrange");
        RegisterMelee<EnemyOfficerAI>("NpcOfficer");
        RegisterMelee<EnemyOppressorAI>("NpcOppressor");
        Resources.RegisterPrefab("Character/NpcGun", () =>
        {
            NpcGun npc = Enemy<NpcGun, NpcAI>("NpcGun", 8f);
            npc.gameObject.AddComponent<RaycastHitCollider>();
            npc.shoopPointName = "ShootPoint";
            Node("ShootPoint", npc, new Vector3(0f, 1.4f, 0.6f));
            npc.bulletSpeed = 20f;
            npc.bulletPrefab = Resources.Load<GameObject>("Effect/Bullet");
            return npc.gameObject;
        });
        Resources.RegisterPrefab("Character/NpcProjectiles", () =>
        {
            NpcProjectiles npc = Enemy<NpcProjectiles, NpcAI>("NpcProjectiles", 7f);
            npc.shoopPointName = "ShootPoint";
            Node("ShootPoint", npc, new Vector3(0f, 1.6f, 0.4f));
            npc.projectile = new GameObject("Projectile").AddComponent<ProjectileParabolaController>().gameObject;
            npc.fragment = new GameObject("Acid").AddComponent<EffectAciderGround>().gameObject;
            return npc.gameObject;
        });
        Resources.RegisterPrefab("Character/NpcExplosion", () =>
        {
            NpcExplosion npc = Enemy<NpcExplosion, NpcAI>("NpcExplosion", 2f);
            npc.npcAttackController = Swing(npc, new Vector3(4f, 2f, 4f), 0f);
            npc.fragment = new GameObject("Blast").AddComponent<EffectBoomerExplosion>().gameObject;
            GameObject dead = new GameObject("Pieces");
            dead.AddComponent<Animation>();
            dead.AddComponent<CharacterDeadEffect>();
            Node("Piece", dead, Vector3.zero).AddComponent<MeshRenderer>();
            npc.deadEffect = dead;
            npc.explosionSound = "Zombie_boomer_explosion";
            return npc.gameObject;
        });
        Resources.RegisterPrefab("Character/EnemyRuggerMan", () =>
        {
            EnemyRuggerMan npc = Enemy<EnemyRuggerMan, EnemyRuggerManAI>("EnemyRuggerMan", 8f);
            npc.npcAttackController = Swing(npc, new Vector3(1.5f, 2f, 1.5f), 0.75f);
            return npc.gameObject;
        });
        foreach (string skin in new string[] { "Zombie", "ZombieOfficer", "ZombieOppressor", "ZombieGunner", "ZombieSpitter", "ZombieBoomer", "ZombieCharger" })
        {
            string name = skin;
            // Each key "Skin/<name>/0" builds a handless skin named after the entry.
            Resources.RegisterPrefab("Skin/" + name + "/0", () => Skin(name, false));
        }
        Resources.RegisterPrefab("UI/EnemyIcon", () =>
        {
            UIEnemyPositionIcon icon = new GameObject("EnemyIcon").AddComponent<UIEnemyPositionIcon>();
            icon.arrow = Node("Arrow", icon, Vector3.zero);
            return icon.gameObject;
        });
    }
    #endregion

    #region Scenes
    static void BuildLobby()
    {
        LobbyMain lobbyMain = new GameObject("LobbyMain").AddComponent<LobbyMain>();
        CouponPopup coupon = new GameObject("CouponPopup").AddComponent<CouponPopup>();
        coupon.lobbyMain = lobbyMain;
        coupon.inputCoupon = Widget<UIInput>("Input", coupon);
        // The popup starts hidden. It and LobbyMain hold references to each other.
        coupon.gameObject.SetActive(false);
        lobbyMain.couponPopup = coupon;
        LobbyPopup popup = new GameObject("LobbyPopup").AddComponent<LobbyPopup>();
        popup.lbMessage = Widget<UILabel>("Message", popup);
    }

    static void BuildIngame()
    {
        GameObject ground = new GameObject("Ground");
        ground.layer = Layer("Plane");
        BoxCollider box = ground.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, -0.5f, 0f);
        // A 400 by 400 box whose top face is at y 0. It is on the Plane layer, which Boot set to
        // ignore the EnemyPoint layer.
        box.size = new Vector3(400f, 1f, 400f);

        GameObject camera = new GameObject("Main Camera");
        // The tag lets Camera.main find this camera; CameraShake shakes it through Camera.main.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 14f, -10f);
        // The camera sits 14 up and 10 back, pitched 50° down at the arena.
        camera.transform.rotation = Quaternion.Euler(50f, 0f, 0f);

        // The UI camera also plays the music, so the effect sound switch leaves it alone.
        GameObject ui = new GameObject("UI Ingame");
        ui.AddComponent<UICamera>();
        AudioSource music = ui.AddComponent<AudioSource>();
        music.clip = ResourceMgr.GetSound("Ingame_bgm");
        music.loop = true;

        IngameMgr ingameMgr = new GameObject("IngameMgr").AddComponent<IngameMgr>();
        new GameObject("PlayerMgr").AddComponent<PlayerMgr>();
        EnemyMgr enemyMgr = new GameObject("EnemyMgr").AddComponent<EnemyMgr>();
        // The icon prefab is fetched from the registry, so the factory runs only after
        // RegisterPrefabs.
        enemyMgr.enemyIcon = Resources.Load<GameObject>("UI/EnemyIcon");
        enemyMgr.playerLangthTime = 10f;
        new GameObject("PlayerAbilityMgr").AddComponent<PlayerAbilityMgr>();

        JoystickController joystick = Widget<JoystickController>("Joystick", ui);
        joystick.moveJoystick = Widget<UIJoystick>("MoveStick", joystick);
        joystick.directionJoystick = Widget<UIJoystick>("AimStick", joystick);

        IngameUIMgr hud = Widget<IngameUIMgr>("Hud", ui);
        hud.lbEnemyKill = Widget<UILabel>("Kills", hud);
        hud.lbWave = Widget<UILabel>("Wave", hud);
        hud.lbHealth = Widget<UILabel>("Health", hud);
        // The countdown is parented under the UI root but referenced from the HUD.
        hud.continueGameCount = Widget<ContinueGameCount>("Countdown", ui);
        hud.continueGameCount.spBack = Widget<UISprite>("Back", hud.continueGameCount);
        hud.continueGameCount.spBack.gameObject.AddComponent<BoxCollider2D>();
        hud.continueGameCount.lbCount = Widget<UILabelGroupControl>("Count", hud.continueGameCount);
        hud.continueGameCount.lbCount.gameObject.AddComponent<UILabel>();

        IngameOption option = Widget<IngameOption>("Option", ui);
        option.ingameMgr = ingameMgr;
        option.lbEffectSountBt = Widget<UILabel>("EffectSoundButton", option);
        option.lbEffectBackgroundBt = Widget<UILabel>("MusicButton", option);
        option.lbEffectSound = Widget<UILabel>("EffectSound", option);
        option.lbEffectBackground = Widget<UILabel>("Music", option);
        option.lbContinue = Widget<UILabel>("Continue", option);
        option.lbExit = Widget<UILabel>("Exit", option);
        // This is the same AudioSource as the looping music on the UI camera, so the option's
        // music control acts on it.
        option.backgroundSound = music;

        // Thumb watches whether this object is active to take a revival when one is offered.
        ingameMgr.revialSelection = Widget<RevivalSelection>("Revival", ui);
        ingameMgr.revialSelection.lbCount = Widget<UILabel>("Count", ingameMgr.revialSelection);
        ingameMgr.result = Widget<IngameResult>("Result", ui);
        ingameMgr.result.lbScore = Widget<UILabel>("Score", ingameMgr.result);
        ingameMgr.result.lbWave = Widget<UILabel>("Wave", ingameMgr.result);
        ingameMgr.result.lbEnemyKill = Widget<UILabel>("Kills", ingameMgr.result);
        ingameMgr.result.lbGold = Widget<UILabel>("Gold", ingameMgr.result);
    }
    #endregion
}
