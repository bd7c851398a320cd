// Host: builds in code what the game's Unity scene and prefabs would hold, loads the data assets and
// wakes the scene, as Unity does when it loads a scene. Art is blank: objects carry only what the
// scripts read.
using System;
using System.IO;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// Each number serves both as a GameObject layer and, as 1 &lt;&lt; n, as a bit in the
    /// LayerMasks set below.
    /// </summary>
    const int PlayerLayer = 8, PlatformLayer = 9, CreepLayer = 10, ItemLayer = 11, ArrowLayer = 12, BottomLayer = 13;
    public const float GroundY = -3f;

    /// <summary>
    /// The root under which Prefab places every template. Build sets it before any Prefab call.
    /// </summary>
    static Transform prefabs;

    /// <summary>Clears the engine, builds the scene, hands it the data assets, then runs Awake and Start.</summary>
    public static void Load()
    {
        // Build must run between BeginScene and EndScene, so the objects it creates are the ones
        // woken by Awake and Start.
        Engine.Reset();
        Application.identifier = "com.example.archery";
        Engine.BeginScene();
        // Data assets are read from a Data folder beside the executable.
        Build(Path.Combine(AppContext.BaseDirectory, "Data"));
        Engine.EndScene();
    }

    static void Build(string data)
    {
        prefabs = Go("Prefabs", null).transform;
        // Deactivating the root makes every template beneath it inactive in the hierarchy, so
        // Commands.Live skips them.
        prefabs.gameObject.SetActive(false);
        Transform pool = Go("Pool", null).transform;
        var bottom = Go("Bottom", null, 0, -5.5f, "Bottom", BottomLayer);
        // A floor 1,000,000 units wide at y = -5.5, two and a half units under GroundY, on its own
        // Bottom layer.
        Box(bottom, 1000000, 0.5f);

        // The hero, its three graphics, effects, and the camera that follows it.
        var hero = Go("Player", null, 0, GroundY + 0.75f, "Player", PlayerLayer);
        // The hero's centre is at GroundY + 0.75 and its box is 1 high, so its feet sit at GroundY
        // + 0.25. That is the top of a 0.5-high tile centred on GroundY.
        Box(hero, 0.6f, 1f);
        var graphics = new GameObject[3];
        var torsos = new Transform[3];
        // One graphic and torso per hero index. The three matches the three maxHp entries, menu
        // heroes and shop tabs.
        for (int i = 0; i < 3; i++)
        {
            graphics[i] = Go("Hero" + i, hero.transform);
            graphics[i].AddComponent<SkeletonAnimation>();
            torsos[i] = Go("Torso", graphics[i].transform, 0.3f, 0.2f).transform;
        }
        // As a child of the hero, the camera moves with it. The local offset puts it 2 units up
        // and 10 back, and orthographicSize 5 shows 5 units above and below centre.
        var cam = Go("Main Camera", hero.transform, 0, 0, "MainCamera").AddComponent<Camera>();
        cam.orthographicSize = 5;
        cam.transform.localPosition = new Vector3(0, 2f, -10);
        hero.AddComponent<Controller2D>();
        var player = hero.AddComponent<Player>();
        hero.AddComponent<PlayerInput>();
        // Wire runs after Set-free creation and fills only the Text, Image, GameObject, AudioClip
        // and AudioSource fields still empty.
        Wire(player, hero.transform);
        Wire(hero.GetComponent<Controller2D>(), hero.transform);
        // maxHp is a per-hero array. The other values are plain floats, and killHeight lies 2
        // units under the ground.
        Set(player, "maxHp", new[] { 5, 6, 7 }, "speedMove", 4f, "diffAngleTrippleArrow", 12f, "gravity", 30f,
            "maxJumpVelocity", 14f, "minJumpVelocity", 9f, "killHeight", GroundY - 2f);
        // The controller collides only with the platform layer, not with Bottom.
        Set(hero.GetComponent<Controller2D>(), "collisionMask", (LayerMask)(1 << PlatformLayer));

        // Prefabs.
        var arrow = Prefab("Arrow", 0, 0, null, ArrowLayer);
        Box(arrow, 0.3f, 0.3f);
        var headBomb = Go("HeadBomb", arrow.transform);
        headBomb.SetActive(false);
        // layerMaskCreep covers the creep layer, which each creep's "part" child box also uses, so
        // a blast can find one creep twice.
        Set(arrow.AddComponent<ArrowController>(), "headBomb", headBomb, "effectHit", Prefab("EffectHit"), "effectBomb", Prefab("EffectBomb"),
            "radiusBomb", 2f, "layerMaskCreep", (LayerMask)(1 << CreepLayer), "chanceDropItem", 0.3f);
        // The HintFire tag is what Commands.State counts as hints.
        var hint = Prefab("HintDot", 0, 0, "HintFire");
        var bullet = Prefab("Bullet", 0, 0, null, ArrowLayer);
        Box(bullet, 0.3f, 0.3f);
        Wire(bullet.AddComponent<BulletController>(), bullet.transform);

        // Two interchangeable ground tiles and one raised tile. Each gets the Platform tag and
        // layer and a 0.75 × 0.5 box.
        GameObject ground0 = Tile("Ground"), ground1 = Tile("Ground"), raised = Tile("Raised");
        // Only the raised tile is given appear heights, at 2.5 and 4.75 above the ground.
        Set(raised.GetComponent<PlatformController>(), "PointAppearPlatform2Y", GroundY + 2.5f, "PointAppearPlatform3Y", GroundY + 4.75f);

        // The number passed to Item is stored as each item's probabilityAppear.
        var items = new GameObject[] { Item<SlowDownItem>(2), Item<HpItem>(3), Item<ShieldItem>(2), Item<BombArrowItem>(2), Item<TrippleArrowItem>(2) };
        var coins = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // (i < 3 ? i : 4 - i) gives 0, 1, 2, 1, 0, so the five coins sit at heights 1.0, 1.4,
            // 1.8, 1.4, 1.0 above the ground in an arc.
            coins[i] = Prefab("Coin", 0, GroundY + 1f + 0.4f * (i < 3 ? i : 4 - i), "Coin", ItemLayer);
            Box(coins[i], 0.4f, 0.4f);
            coins[i].AddComponent<PlatformController>();
        }

        // Arguments in order: hp, speed, gold, check radius, then optional heights for the three
        // platform levels.
        var normal = Creep<NormalCreep>(1, 0, 5, 0.8f);
        // Flying creeps get raised heights in place of the ground-level defaults.
        var fly = Creep<FlyCreep>(1, 2, 5, 0.6f, GroundY + 3f, GroundY + 4.5f, GroundY + 6f);
        Set(fly.GetComponent<FlyCreep>(), "timeToResetAttack", 2f, "bullet", bullet);
        var archer = Creep<ArcherCreep>(1, 0, 10, 0.8f);
        Set(archer.GetComponent<ArcherCreep>(), "arrow", arrow, "timeToResetAttack", 3f, "ratioForcePerDistance", 0.6f);
        var big = Creep<BigCreep1>(1, 0, 20, 1f);
        Set(big.GetComponent<BigCreep1>(), "timeToResetAttack", 3f, "bullet", bullet);
        var flyAttack = Creep<FlyAttackCreep>(1, 1.2f, 10, 0.8f, GroundY + 3.3f, GroundY + 4f, GroundY + 5f);
        var moving = Creep<MovingCreep>(1, 1.5f, 10, 0.8f);
        // Moving creeps detect ground on both platforms and the Bottom floor.
        Set(moving.GetComponent<MovingCreep>(), "layerGround", (LayerMask)((1 << PlatformLayer) | (1 << BottomLayer)), "fallDownSpeed", 4f);
        var shield = Creep<ShieldCreep>(1, 0, 15, 0.8f);
        Set(shield.GetComponent<ShieldCreep>(), "timeToRoar", 3f);

        // Butterflies, smoke and birds are blank templates under Prefabs at fixed heights.
        GameObject Decor(string name, float y) => Prefab(name, 0, y);
        var weather = Go("Weather", null);
        SpriteRenderer Mask(string name)
        {
            var sr = Go(name, weather.transform).AddComponent<SpriteRenderer>();
            // Alpha 0 makes the weather masks start fully transparent.
            sr.color = new Color(1, 1, 1, 0);
            return sr;
        }

        // Managers.
        var managers = Go("Managers", null);
        var manager = managers.AddComponent<Manager>();
        // These are the scene values that Manager's serialized fields would hold. Each name must
        // match a field, or Set throws.
        Set(manager, "playerGraphic", graphics, "torsoTarget", torsos, "arrow", arrow, "hintArrow", hint, "pool", pool,
            "timeBirdHunting", 1, "ratioSpeedPerVector", 6f, "gravity", 10f, "maxForceX", 3f, "maxForceY", 3f,
            "maxAnglePlayerRotate", 120f, "centre", Vector2.zero);

        var dataManager = managers.AddComponent<DataManager>();
        // Assets are filled from JSON. traps is an empty array rather than left null.
        Set(dataManager, "scriptableObject", Asset<ScriptableObjectTableClass>(data, "levels.json"),
            "scriptableObjectMission", Asset<ScriptableObjectMission>(data, "missions.json"),
            "platform1s", new[] { ground0, ground1 }, "platform2s", new[] { raised }, "traps", new GameObject[0],
            "items", items, "coins", coins, "startPosPlatform1", new Vector3(-1.5f, GroundY, 0), "pool", pool,
            "layerMaskCheckSpawn", (LayerMask)(1 << PlatformLayer),
            "normalCreep", normal, "flyCreep", fly, "archerCreep", archer, "bigCreep", big,
            "flyAttackCreep", flyAttack, "movingCreep", moving, "shieldCreep", shield,
            "buom", Decor("Butterfly", GroundY + 2f), "smoke", Decor("Smoke", GroundY + 1f), "trym", Decor("Bird", GroundY + 5f),
            "rain", Go("Rain", weather.transform), "maskRain", Mask("MaskRain"), "sun", Go("Sun", weather.transform),
            "wind", Go("Wind", weather.transform), "snow", Go("Snow", weather.transform), "maskSnow", Mask("MaskSnow"),
            "minSpeed", 2f, "maxSpeed", 4f, "timeRecallCreep", 1.5f, "amountMissArrow", 10);
        // Rain, wind and snow start hidden. Sun and the two masks stay active.
        dataManager.rain.SetActive(false);
        dataManager.wind.SetActive(false);
        dataManager.snow.SetActive(false);

        // Canvas: every panel and Text the UI scripts name, as named objects.
        var canvas = Go("Canvas", null).transform;
        var language = managers.AddComponent<LanguageManager>();
        // Assigned before Wire. Wire leaves non-null fields and the other types it does not handle
        // untouched.
        language.scriptableObjectLanguage = Asset<ScriptableObjectLanguage>(data, "languages.json");
        Wire(language, canvas);
        var ui = managers.AddComponent<UIManager>();
        Wire(ui, canvas);
        // Depends on Wire having created ui.mainPanel just above.
        ui.menuPlayerGraphics = new[] { Go("MenuHero0", ui.mainPanel.transform), Go("MenuHero1", ui.mainPanel.transform), Go("MenuHero2", ui.mainPanel.transform) };

        var shop = managers.AddComponent<ShopManager>();
        Wire(shop, canvas);
        // Both shop panels start hidden.
        shop.shopPanel.SetActive(false);
        shop.notEnoughCoinPanel.SetActive(false);
        shop.chooseBtn = new Transform[3];
        shop.chooseGO = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            shop.chooseBtn[i] = Go("TabButton" + i, shop.shopPanel.transform).transform;
            // Each tab button gets an Image plus a child Text named Caption.
            shop.chooseBtn[i].gameObject.AddComponent<Image>();
            Go("Caption", shop.chooseBtn[i]).AddComponent<Text>();
            shop.chooseGO[i] = Go("Tab" + i, shop.shopPanel.transform);
        }
        // Texts creates HeroReady0, HeroReady1 and HeroReady2 as children of the shop panel.
        shop.heroTxt = Texts("HeroReady", 3, shop.shopPanel.transform);
        shop.heroBtnTxt = Texts("HeroButton", 3, shop.shopPanel.transform);
        // Only two price objects are made, named HeroPrice1 and HeroPrice2.
        shop.value = new[] { Go("HeroPrice1", shop.shopPanel.transform), Go("HeroPrice2", shop.shopPanel.transform) };
        shop.useHero = new[] { Go("UsingHero0", shop.shopPanel.transform), Go("UsingHero1", shop.shopPanel.transform), Go("UsingHero2", shop.shopPanel.transform) };
        shop.item = new GameObject[0];
        shop.isClickedImg = Color.gray;
        shop.isClickedTxt = Color.gray;
        shop.use = Color.white;
        shop.usingTxt = Color.yellow;

        var rate = managers.AddComponent<RateManager>();
        Wire(rate, canvas);
        // For AudioManager, the clips become named clips and audioSourcePlayer becomes an
        // AudioSource on the Managers object itself.
        Wire(managers.AddComponent<AudioManager>(), managers.transform);
        managers.AddComponent<SkeletonAnimationController>();
        Wire(managers.AddComponent<AddCoin>(), canvas);
        managers.AddComponent<GameServices>();
    }

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false, so the x and y set next are relative to the parent.
            go.transform.SetParent(parent, false);
        }
        // z is always set to 0 here. The camera's -10 is set afterwards by its caller.
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null)
        {
            // Untagged objects keep the default tag. The layer is always written, 0 by default.
            go.tag = tag;
        }
        go.layer = layer;
        return go;
    }

    static GameObject Prefab(string name, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        // Created under the inactive Prefabs root, so every object made here is a template and not
        // a live object.
        return Go(name, prefabs, x, y, tag, layer);
    }

    static void Box(GameObject go, float w, float h)
    {
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    static Text[] Texts(string name, int n, Transform parent)
    {
        var texts = new Text[n];
        for (int i = 0; i < n; i++)
        {
            texts[i] = Go(name + i, parent).AddComponent<Text>();
        }
        return texts;
    }

    static GameObject Tile(string name)
    {
        var tile = Prefab(name, 0, 0, "Platform", PlatformLayer);
        Box(tile, 0.75f, 0.5f);
        tile.AddComponent<PlatformController>();
        return tile;
    }

    /// <summary>
    /// global:: is needed because inside this method the name Item refers to the method, not the
    /// class.
    /// </summary>
    static GameObject Item<T>(float weight) where T : global::Item
    {
        var go = Prefab(typeof(T).Name, 0, 0, "Item", ItemLayer);
        Box(go, 0.5f, 0.5f);
        // The same offsets, duration and appear heights are given to every item type. Only
        // probabilityAppear differs.
        Set(go.AddComponent<T>(), "distanceX", 1f, "distanceY", 0.5f, "duration", 5f, "durationRun", 0.5f, "probabilityAppear", weight,
            "PointAppearPlatform1Y", GroundY + 1f, "PointAppearPlatform2Y", GroundY + 3.5f, "PointAppearPlatform3Y", GroundY + 5.75f);
        return go;
    }

    /// <summary>A creep prefab: collider, skeleton, sound, and children pointTocheck, bow/mouth and a second hit box.</summary>
    static GameObject Creep<T>(float hp, float speed, int gold, float radius, float y1 = GroundY + 0.75f, float y2 = GroundY + 3.25f, float y3 = GroundY + 5.5f) where T : CreepController
    {
        var go = Prefab(typeof(T).Name, 0, 0, "Creep", CreepLayer);
        Box(go, 0.8f, 1f);
        // The check point sits 0.6 units to the creep's left. mouth sits nearer, lower down.
        var point = Go("pointTocheck", go.transform, -0.6f, 0).transform;
        var mouth = Go("mouth", go.transform, -0.3f, -0.2f).transform;
        // A second, narrower hit box with the creep tag and layer, so hits on it reach the creep
        // through GetComponentInParent.
        var part = Go("part", go.transform, -0.45f, 0.1f, "Creep", CreepLayer);
        Box(part, 0.3f, 0.8f);
        var creep = go.AddComponent<T>();
        // typeObject is the type name with "1" removed, so BigCreep1 becomes BigCreep. Enum.Parse
        // throws if TypeObjectDesign has no such member.
        Set(creep, "hp", hp, "speedMove", speed, "gold", gold, "radiusToCheck", radius, "pointTocheck", point, "timeEndAnimation", 1f,
            "layerMaskPlayer", (LayerMask)(1 << PlayerLayer), "typeObject", Enum.Parse<TypeObjectDesign>(typeof(T).Name.Replace("1", "")),
            "creep", go.AddComponent<SkeletonAnimation>(), "audioSource", go.AddComponent<AudioSource>(),
            "PointAppearPlatform1Y", y1, "PointAppearPlatform2Y", y2, "PointAppearPlatform3Y", y3);
        // A type that declares bow, mouth or both gets the same mouth transform. Types declaring
        // neither are skipped.
        foreach (var name in new[] { "bow", "mouth" })
        {
            if (Field(creep, name) != null)
            {
                Set(creep, name, mouth);
            }
        }
        // Wire runs last, so fields Set filled are non-null and kept.
        Wire(creep, go.transform);
        return go;
    }

    static T Asset<T>(string dir, string file) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        // FromJsonOverwrite fills the new instance's serialized fields from the file. ReadAllText
        // throws if the file is missing.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(dir, file)), asset);
        return asset;
    }

    static FieldInfo Field(object target, string name)
    {
        // The lookup walks the base types because a derived type's GetField does not return
        // private fields declared in a base class.
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        return null;
    }

    /// <summary>Sets serialized fields by name, as the inspector would: Set(obj, "a", 1f, "b", 2).</summary>
    public static void Set(object target, params object[] pairs)
    {
        // Arguments come as name and value pairs. An odd count throws at pairs[i + 1], and a
        // missing name throws MissingFieldException.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            var f = Field(target, (string)pairs[i]) ?? throw new MissingFieldException(target.GetType().Name, (string)pairs[i]);
            // The value's type must fit the field, so a float field needs 1f and not 1, or
            // SetValue throws.
            f.SetValue(target, pairs[i + 1]);
        }
    }

    /// <summary>
    /// Fills the still empty serialized references of a script the way a scene would hold them: a named
    /// Text or GameObject under parent for each Text / GameObject field, a clip named after each AudioClip
    /// field, an AudioSource on the script's object for each AudioSource field.
    /// </summary>
    static void Wire(Component c, Transform parent)
    {
        // Walks up to, but not including, MonoBehaviour, so fields declared in base scripts such
        // as CreepController are filled too.
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Fields already set keep their values. Only public or [SerializeField] fields,
                // the ones a scene would hold, are filled.
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                // The match is on exact type. Arrays and other field types stay null.
                if (f.FieldType == typeof(Text))
                {
                    // The object is named after the field, which is the name the texts command
                    // prints.
                    f.SetValue(c, Go(f.Name, parent).AddComponent<Text>());
                }
                else if (f.FieldType == typeof(Image))
                {
                    f.SetValue(c, Go(f.Name, parent).AddComponent<Image>());
                }
                else if (f.FieldType == typeof(GameObject))
                {
                    f.SetValue(c, Go(f.Name, parent));
                }
                else if (f.FieldType == typeof(AudioClip))
                {
                    f.SetValue(c, new AudioClip(f.Name));
                }
                else if (f.FieldType == typeof(AudioSource))
                {
                    // Unlike the other cases, the source goes on the script's own object, not
                    // under parent.
                    f.SetValue(c, c.gameObject.AddComponent<AudioSource>());
                }
            }
        }
    }
}
