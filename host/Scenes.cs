// The host's scenes: IntroScene and GameScene built in code with what the scene files would hold
// (objects, components, inspector values, references and the Button wiring). No game logic here;
// fields left null get the engine's blank placeholders after the build.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds IntroScene and GameScene in code and registers each builder with Player by name.
/// BuildGame creates the objects in a fixed order: roots and managers, paths before the placements
/// beside them, heroes before the UI that refers to the exotic heroes, then pools. Covers is shared
/// with Commands.Click, which refuses a button while one of its covers is active.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before Player.Start, as Program does, so the scene names resolve.
    /// </summary>
    public static void Register()
    {
        Player.RegisterScene("IntroScene", BuildIntro);
        Player.RegisterScene("GameScene", BuildGame);
    }

    // ---- IntroScene ----

    static void BuildIntro()
    {
        // The canvas is created first so the UI objects below can be parented to it.
        Transform canvas = Obj("Canvas", null, true).transform;
        Obj("Main Camera", null, true).AddComponent<Camera>();

        IntroSceneManager intro = Obj("IntroSceneManager", null, true).AddComponent<IntroSceneManager>();
        // The audio source sits on the manager's own object.
        intro.audioSource = intro.gameObject.AddComponent<AudioSource>();
        intro.enemyMap = Obj("Enemy Map", null, true);
        // Only the enemy map starts shown; the heroes map starts hidden.
        intro.heroesMap = Obj("Heroes Map", null, false);
        intro.fadeBg = Obj("Fade Bg", canvas, true).AddComponent<Image>();
        intro.skipButton = Obj("Skip Button", canvas, true);
        intro.muteButton = Obj("Mute Button", canvas, true);
        // The mute button's image is the Image component on the mute button object itself.
        intro.soundButtonImage = intro.muteButton.AddComponent<Image>();
        // The loading panel starts hidden, while its slider and text are active, so they appear as
        // soon as the panel is shown.
        intro.loadingPanel = Obj("Loading Panel", canvas, false);
        intro.loadingSlider = Obj("Loading Slider", intro.loadingPanel.transform, true).AddComponent<Slider>();
        intro.loadingText = Obj("Loading Text", intro.loadingPanel.transform, true).AddComponent<Text>();
    }

    // ---- GameScene ----

    static readonly string[] spellTitles = { "Frost", "Freeze", "Bleed", "Seeing Stars", "Confusion", "Lightning",
        "Gold Lust", "Power Shot", "Pierce Shot", "Explosive Shot", "Fire Explosion" };
    // Range heroes whose spell is Projectile's bounce (Tower.dealDmg).
    static readonly int[] bounceHeroes = { 222, 242, 252, 271, 281 };

    // The objects that a panel shows over a button; while one is shown it takes the button's
    // clicks, as in the engine (Commands.Click).
    public static readonly Dictionary<Button, List<GameObject>> Covers = new Dictionary<Button, List<GameObject>>();

    static void BuildGame()
    {
        // Clearing drops the buttons of an earlier GameScene build, so stale covers cannot block
        // clicks.
        Covers.Clear();
        // Roots
        Camera mainCamera = Obj("Main Camera", null, true).AddComponent<Camera>();
        // The camera is the only object in this build given a fixed position right after creation.
        mainCamera.transform.position = new Vector3(0f, 20f, 3f);
        Transform canvas = Obj("Canvas", null, true).transform;
        GameObject combatObjects = Obj("Combat Objects", null, true);
        GameObject combatUi = Obj("Combat UI", canvas, true);

        // Managers
        GameManager gm = Manager<GameManager>("GameManager");
        UIManager ui = Manager<UIManager>("UIManager");
        Manager<DataManager>("DataManager");
        Manager<LoginManager>("LoginManager");
        MusicManager music = Manager<MusicManager>("MusicManager");
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        SoundManager sound = Manager<SoundManager>("SoundManager");
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        Manager<CollectionsManager>("CollectionsManager");
        Manager<SceneLoadManager>("SceneLoadManager");
        TowerManager tm = Manager<TowerManager>("TowerManager");
        EnemyManager em = Manager<EnemyManager>("EnemyManager");
        IapManagerKong iap = Manager<IapManagerKong>("IapManagerKong");

        // These values are written directly to the fields before any map or hero exists.
        SetNewGameValues(gm);

        // Maps, paths, placements
        ui.mainCamera = mainCamera;
        ui.listMaps = new List<GameObject>();
        string[] mapNames = { "Dungeon", "Islands", "Temple", "Undead", "Desert" };
        for (int i = 0; i < mapNames.Length; i++)
        {
            // Only index 0, Dungeon, starts active. Indexes 0 to 4 line up with the placement
            // lists built below.
            ui.listMaps.Add(Obj("Map " + mapNames[i], null, i == 0));
        }
        Transform paths = Obj("Paths", null, true).transform;
        // The flat array holds x,z pairs: 12 numbers give six points, each at y -1, from the far
        // end (z 45) down to z 3.
        em.listDungeonPath = Path(paths, "Dungeon", new float[] { 0, 45, 4, 38, 4, 28, -4, 20, -4, 10, 0, 3 });
        em.listIslandsPath = Path(paths, "Islands", new float[] { 0, 45, -4, 38, -4, 28, 4, 20, 4, 10, 0, 3 });
        em.listTemplePath = Path(paths, "Temple", new float[] { 0, 44, 5, 36, -5, 28, 5, 20, -5, 12, 0, 4 });
        em.listUndeadPath = Path(paths, "Undead", new float[] { 0, 45, 0, 35, 6, 28, 6, 18, 0, 10, 0, 3 });
        em.listDesertPath = Path(paths, "Desert", new float[] { 0, 45, -6, 38, -6, 26, 0, 20, 6, 12, 0, 3 });
        // This is the same list object as the Dungeon path, not a copy.
        em.listUsePath = em.listDungeonPath;
        em.enemiesParent = Obj("Enemies", null, true).transform;

        // Dungeon spots by hand (spot 2, the tutorial's, sits inside the first bend); the other maps
        // get two spots beside each of their first four path segments.
        tm.listPlacementsDungeon = Placements(ui.listMaps[0], "Dungeon",
            new float[] { -2.5f, 42, 1.5f, 31, 7, 33, 3, 22, -1, 17, -7, 14, -5, 5, 0.6f, 8 });
        // Beside reads the path points' positions, so the paths must be built first; each call
        // yields 16 numbers, so each map gets eight spots.
        tm.listPlacementsIslands = Placements(ui.listMaps[1], "Islands", Beside(em.listIslandsPath));
        tm.listPlacementsTemple = Placements(ui.listMaps[2], "Temple", Beside(em.listTemplePath));
        tm.listPlacementsUndead = Placements(ui.listMaps[3], "Undead", Beside(em.listUndeadPath));
        tm.listPlacementsDesert = Placements(ui.listMaps[4], "Desert", Beside(em.listDesertPath));
        // This holds the Dungeon list itself, matching the Dungeon path chosen above.
        tm.listTowerPlacements = tm.listPlacementsDungeon;
        tm.towerRangeCircle = Obj("Tower Range Circle", combatObjects.transform, false);

        // Heroes
        BuildTowers(tm, combatObjects.transform);

        // Enemies (prefabs)
        em.listOrcEnemies = Enemies("Orc", 3, 1f, 0, false, false);
        em.listOrcMiniBosses = Enemies("Orc Mini Boss", 1, 5f, 0, true, false);
        em.listOrcBosses = Enemies("Orc Boss", 1, 10f, 0, false, true);
        em.listToon1Enemies = Enemies("Toon", 3, 1f, 0, false, false);
        em.listToon1MiniBosses = Enemies("Toon Mini Boss", 1, 5f, 1, true, false);
        em.listToon1Bosses = Enemies("Toon Boss", 1, 10f, 2, false, true);
        em.listPirateEnemies = Enemies("Pirate", 3, 1f, 1, false, false);
        em.listPirateMiniBosses = Enemies("Pirate Mini Boss", 1, 5f, 1, true, false);
        em.listPirateBosses = Enemies("Pirate Boss", 1, 10f, 2, false, true);
        em.listToon2Enemies = Enemies("Toon Two", 3, 1f, 2, false, false);
        em.listToon2MiniBosses = Enemies("Toon Two Mini Boss", 1, 5f, 2, true, false);
        em.listToon2Bosses = Enemies("Toon Two Boss", 1, 10f, 2, false, true);
        em.listEpicBosses = new List<Enemy>();
        string[] epicNames = { "Red Dragon", "Blue Crystal Keeper", "Green Dragon", "Red Crystal Keeper", "Purple Dragon", "Green Crystal Keeper" };
        for (int i = 0; i < epicNames.Length; i++)
        {
            // Epic bosses get speed 1.5 and 1x HP, slower than other enemies, and carry the
            // isEpicBoss flag instead of the mini boss or boss flags.
            Enemy epic = EnemyPrefab(epicNames[i], 1.5f, 1f, 0);
            epic.isEpicBoss = true;
            em.listEpicBosses.Add(epic);
        }
        // The mimic gets speed 2.5 and 3x HP.
        em.chestMimic = EnemyPrefab("Chest Mimic", 2.5f, 3f, 0);
        em.chestMimic.isChestMimic = true;

        // UI
        BuildUi(ui, gm, tm, iap, canvas, combatObjects.transform, combatUi.transform);
        BuildPools(ui, combatObjects.transform, combatUi.transform);
    }

    /// <summary>
    /// Sets the GameManager fields this build starts from; the m1 to m9 pairs are set side by side
    /// and left as given.
    /// </summary>
    static void SetNewGameValues(GameManager gm)
    {
        gm.playerName = "NewPlayer";
        gm.resGold = 20;
        gm.resBps = 10;
        gm.onWaveNum = 1;
        gm.baseEnemyHp = 10;
        gm.baseHpAtHighestWave = 10;
        gm.epicBossHp = -1;
        gm.artNextLvl = 10;
        gm.settings2xSpeed = 1.15f;
        gm.settingsSounds = true;
        gm.settingsMusic = true;
        gm.m1Num = 1; gm.m1NeedVal = 10;
        gm.m2Num = 2; gm.m2NeedVal = 5;
        gm.m3Num = 3; gm.m3NeedVal = 10;
        gm.m4Num = 1; gm.m4NeedVal = 600;
        gm.m5Num = 2; gm.m5NeedVal = 5;
        gm.m6Num = 3; gm.m6NeedVal = 10;
        gm.m7Num = 1; gm.m7NeedVal = 10;
        gm.m8Num = 2; gm.m8NeedVal = 5;
        gm.m9Num = 3; gm.m9NeedVal = 20;
    }

    // 51 heroes: six a rarity (types 1, 2, 3, 1, 2, 3), then the exotics. towerID is type, rarity, number
    // (111 = melee common 1, 222 = range uncommon 2, 191/291/391 the exotics).
    static void BuildTowers(TowerManager tm, Transform combatObjects)
    {
        Transform heroes = Obj("Heroes", null, true).transform;
        Transform projectiles = Obj("Projectiles", combatObjects, true).transform;
        // Nine slots let each rarity 1 to 8 index its own list; slot 0 is never used.
        List<Tower>[] rarityLists = new List<Tower>[9];
        for (int r = 1; r <= 8; r++)
        {
            rarityLists[r] = new List<Tower>();
        }
        tm.listTowers = new List<Tower>();
        int spell = 0;
        // Eight rarities times six heroes add 48 heroes here, which puts the three exotics at
        // indexes 48 to 50.
        for (int rarity = 1; rarity <= 8; rarity++)
        {
            for (int k = 0; k < 6; k++)
            {
                // As k runs 0 to 5, type cycles 1, 2, 3, 1, 2, 3.
                int type = k % 3 + 1;
                // For example, k 4 at rarity 2 gives type 2 and 200 + 20 + 1 + 1 = 222. The second
                // hero of each type gets number 2 because k / 3 is 1.
                int id = type * 100 + rarity * 10 + k / 3 + 1;
                Tower tower = Hero(id, type, rarity, heroes, projectiles);
                TowerSubClass sub = tower.GetComponent<TowerSubClass>();
                // The value is always 0 to 4. At rarity 1, k 0 gives (0 + 1 + 1) % 5 = 2.
                sub.enumSpeed = (TowerSubClass.EnumSpeed)((k + rarity + 1) % 5);
                if (type == 1)
                {
                    // Each type alternates between two ranges as the parity of k + rarity changes.
                    sub.enumRange = (k + rarity) % 2 == 0 ? TowerSubClass.EnumRange.VeryShort : TowerSubClass.EnumRange.Short;
                }
                else if (type == 2)
                {
                    sub.enumRange = (k + rarity) % 2 == 0 ? TowerSubClass.EnumRange.Long : TowerSubClass.EnumRange.VeryLong;
                }
                else
                {
                    sub.enumRange = (k + rarity) % 2 == 0 ? TowerSubClass.EnumRange.Average : TowerSubClass.EnumRange.Long;
                }
                // Bounce heroes do not advance the spell counter, so the next hero takes the title
                // the bounce hero skipped.
                if (Array.IndexOf(bounceHeroes, id) >= 0)
                {
                    sub.activeTitle = "Bounce Shot";
                }
                else
                {
                    // The 43 other heroes cycle through the 11 titles, wrapping around. The first
                    // three heroes, 111, 211 and 311, get Frost, Freeze and Bleed.
                    sub.activeTitle = spellTitles[spell % spellTitles.Length];
                    spell++;
                }
                sub.activeDesc = sub.activeTitle + " on attack.";
                rarityLists[rarity].Add(tower);
                tm.listTowers.Add(tower);
            }
        }
        tm.commonTowers = rarityLists[1];
        tm.uncommonTowers = rarityLists[2];
        tm.rareTowers = rarityLists[3];
        tm.ultrarareTowers = rarityLists[4];
        tm.legendaryTowers = rarityLists[5];
        tm.mythicTowers = rarityLists[6];
        tm.celestialTowers = rarityLists[7];
        tm.godTowers = rarityLists[8];

        string[] exoticSpells = { "War Cry", "Eagle Eye", "Arcane Surge" };
        for (int type = 1; type <= 3; type++)
        {
            // Exotic IDs are 191, 291 and 391, with rarity 9. They go into listTowers but into no
            // rarity list.
            Tower exotic = Hero(type * 100 + 91, type, 9, heroes, projectiles);
            TowerSubClass sub = exotic.GetComponent<TowerSubClass>();
            sub.isExoticTower = true;
            sub.activeCooldownTime = 120f;
            sub.activeTitle = exoticSpells[type - 1];
            sub.activeDesc = exoticSpells[type - 1] + " for 15 seconds.";
            sub.passiveTitle1 = "Passive 1";
            sub.passiveTitle2 = "Passive 2";
            sub.passiveTitle3 = "Passive 3";
            sub.passiveTitle4 = "Passive 4";
            sub.passiveTitle5 = "Passive 5";
            tm.listTowers.Add(exotic);
        }
        // These indexes hold only while exactly 48 heroes are added before the exotics.
        tm.exoticMelee = tm.listTowers[48];
        tm.exoticRange = tm.listTowers[49];
        tm.exoticMage = tm.listTowers[50];

        // A named hero is found by its ID and stays null if that ID is not built.
        tm.ranger = Find(tm.listTowers, 241);
        tm.assassin = Find(tm.listTowers, 151);
        tm.necromancer = Find(tm.listTowers, 361);
        tm.warden = Find(tm.listTowers, 171);
        tm.godOfPrecision = Find(tm.listTowers, 281);
        tm.godOfWar = Find(tm.listTowers, 181);
    }

    /// <summary>
    /// Makes an active hero with level 1 stats and the Tower, TowerSubClass and Animator
    /// components. It also makes a pool of three inactive projectiles parented under the shared
    /// Projectiles object.
    /// </summary>
    static Tower Hero(int id, int type, int rarity, Transform parent, Transform projectiles)
    {
        GameObject go = Obj("Hero " + id, parent, true);
        go.transform.position = new Vector3(0f, 65f, 0f);
        Tower tower = go.AddComponent<Tower>();
        tower.level = 1;
        tower.levelCost = 5;
        tower.baseDps = 8;
        tower.milestonesBonus = 1f;
        tower.nextLevelMilestone = 25;
        tower.tierLevel = 0;
        tower.nextTierAmt = 10;
        tower.isUnlocked = false;
        TowerSubClass sub = go.AddComponent<TowerSubClass>();
        sub.towerID = id;
        sub.towerType = type;
        sub.rarity = rarity;
        sub.towerName = go.name;
        // The icon and spell art are Sprite objects that carry only a name.
        sub.towerIcon = new Sprite { name = go.name + " Icon" };
        sub.handicap = 1f;
        sub.baseCritChance = 5;
        sub.activeCooldownTime = 10f;
        sub.activeSprite = new Sprite { name = go.name + " Spell" };
        go.AddComponent<Animator>();
        sub.projectilePool = new List<Projectile>();
        for (int i = 1; i <= 3; i++)
        {
            sub.projectilePool.Add(Obj(go.name + " Projectile " + i, projectiles, false).AddComponent<Projectile>());
        }
        return tower;
    }

    /// <summary>
    /// Returns the first hero whose TowerSubClass has that ID, or null.
    /// </summary>
    static Tower Find(List<Tower> towers, int id)
    {
        foreach (Tower t in towers)
        {
            if (t.GetComponent<TowerSubClass>().towerID == id)
            {
                return t;
            }
        }
        return null;
    }

    static List<Enemy> Enemies(string name, int count, float hpMultiplier, int armorType, bool miniBoss, bool boss)
    {
        List<Enemy> list = new List<Enemy>();
        for (int i = 1; i <= count; i++)
        {
            // Armor goes on the last kind of a list only, so the first waves stay plain.
            Enemy enemy = EnemyPrefab(name + " " + i, boss ? 2f : 2.5f, hpMultiplier, i == count ? armorType : 0);
            enemy.isMiniBoss = miniBoss;
            enemy.isBoss = boss;
            list.Add(enemy);
        }
        return list;
    }

    static Enemy EnemyPrefab(string name, float speed, float hpMultiplier, int armorType)
    {
        // Enemies are made through Player.Prefab rather than Obj, unlike the scene objects.
        Enemy enemy = Player.Prefab(name).AddComponent<Enemy>();
        enemy.speed = speed;
        enemy.hpMultiplier = hpMultiplier;
        enemy.armorType = armorType;
        return enemy;
    }

    static List<Transform> Path(Transform parent, string map, float[] xz)
    {
        Transform root = Obj(map + " Path", parent, true).transform;
        List<Transform> path = new List<Transform>();
        // An odd trailing number would be ignored by the integer division.
        for (int i = 0; i < xz.Length / 2; i++)
        {
            GameObject point = Obj(map + " Point " + (i + 1), root, true);
            point.transform.position = new Vector3(xz[2 * i], -1f, xz[2 * i + 1]);
            path.Add(point.transform);
        }
        return path;
    }

    // Two spots 3 units to each side of the middle of the first four segments.
    static float[] Beside(List<Transform> path)
    {
        // Four segments use points 0 to 4, so the path needs at least five points. Each segment
        // writes four numbers: a spot on one side, then a spot on the other.
        float[] xz = new float[16];
        for (int s = 0; s < 4; s++)
        {
            Vector3 a = path[s].position, b = path[s + 1].position;
            float dx = b.x - a.x, dz = b.z - a.z;
            float len = (float)Math.Sqrt(dx * dx + dz * dz);
            // (px, pz) is the segment's direction turned a quarter turn and scaled to 3. Islands'
            // first segment, (0,45) to (-4,38), has length about 8.06, giving (-2.60, 1.49). From
            // the midpoint (-2, 41.5) this puts the spots at about (-4.60, 42.99) and (0.60,
            // 40.01).
            float px = dz / len * 3f, pz = -dx / len * 3f;
            float mx = (a.x + b.x) / 2f, mz = (a.z + b.z) / 2f;
            xz[4 * s] = mx + px;
            xz[4 * s + 1] = mz + pz;
            xz[4 * s + 2] = mx - px;
            xz[4 * s + 3] = mz - pz;
        }
        return xz;
    }

    static List<TowerPlacement> Placements(GameObject map, string name, float[] xz)
    {
        List<TowerPlacement> list = new List<TowerPlacement>();
        // Spots sit at y 0, under their map, so they are shown or hidden with it; placeNum counts
        // from 1.
        for (int i = 0; i < xz.Length / 2; i++)
        {
            GameObject go = Obj(name + " " + (i + 1), map.transform, true);
            go.transform.position = new Vector3(xz[2 * i], 0f, xz[2 * i + 1]);
            TowerPlacement placement = go.AddComponent<TowerPlacement>();
            placement.placeNum = i + 1;
            // Each spot starts with its "Selected" child hidden and its "Empty" child shown.
            placement.selectedObject = Obj("Selected", go.transform, false);
            placement.emptyObject = Obj("Empty", go.transform, true);
            list.Add(placement);
        }
        return list;
    }

    static void BuildUi(UIManager ui, GameManager gm, TowerManager tm, IapManagerKong iap, Transform canvas, Transform combatObjects, Transform combatUi)
    {
        ui.combatObjectsParent = combatObjects.gameObject;
        ui.combatUiParent = combatUi.gameObject;
        // At build time the loading screen is shown while the main menu is hidden.
        ui.mainMenu = Obj("Main Menu", canvas, false);
        ui.loadingScreen = Obj("Loading Screen", canvas, true);
        ui.defeatPanel = Obj("Defeat Panel", canvas, false);
        ui.languagePanel = Obj("Language Panel", canvas, false);
        ui.listLanguageButtonTexts = new List<Text>();
        // Six texts are made, as many as the six flags and six languages given to the settings
        // panel below.
        for (int i = 0; i < 6; i++)
        {
            ui.listLanguageButtonTexts.Add(Obj("Language Button " + (i + 1), ui.languagePanel.transform, true).AddComponent<Text>());
        }
        ui.bossIncomingPanel = ShowThenHide("Boss Incoming Panel", canvas);
        ui.miniBossIncomingPanel = ShowThenHide("Mini Boss Incoming Panel", canvas);
        ui.epicBossIncomingPanel = ShowThenHide("Epic Boss Incoming Panel", canvas);

        // The RectTransform is added before EnemyFocusArrow, so the arrow object already has one.
        RectTransform arrow = Obj("Enemy Focus Arrow", combatUi, false).AddComponent<RectTransform>();
        arrow.gameObject.AddComponent<EnemyFocusArrow>();
        ui.enemyFocusArrow = arrow.gameObject;

        // These read tm.exoticMelee, tm.exoticRange and tm.exoticMage, so BuildTowers must have
        // run first.
        ui.exoticSkillMelee = ExoticParticles("Exotic Skill Melee", tm.exoticMelee, combatObjects);
        ui.exoticSkillRange = ExoticParticles("Exotic Skill Range", tm.exoticRange, combatObjects);
        ui.exoticSkillMage = ExoticParticles("Exotic Skill Mage", tm.exoticMage, combatObjects);

        // Tutorial: the summary and details panels of NewTowersPanel move between their panel
        // (tut25Parent) and tutParentForMovingThings, which sits above tutBg.
        ui.tutBg = Obj("Tut Bg", canvas, false);
        ui.tutParentForMovingThings = Obj("Tut Parent For Moving Things", canvas, true);
        ui.tut25NewTowersPanel = Obj("Tut 25 New Towers Panel", canvas, false);
        ui.tut25Panel = Obj("Tut 25 Panel", canvas, false);
        ui.tut3Panel = Obj("Tut 3 Panel", canvas, false);
        ui.tut3PlacementGlow = Obj("Tut 3 Placement Glow", combatObjects, false);
        // This copies the world position of the Dungeon's second spot, the tutorial spot.
        ui.tut3PlacementGlow.transform.position = tm.listPlacementsDungeon[1].transform.position;

        // Hero menus
        TowerUnlockMenu unlockMenu = Panel<TowerUnlockMenu>("Tower Unlock Menu", canvas);
        NewTowersPanel newTowers = Panel<NewTowersPanel>("New Towers Panel", canvas);
        // The two panels refer to each other, so both are created before either reference is set.
        unlockMenu.newTowersPanel = newTowers;
        newTowers.towerUnlockMenuScript = unlockMenu;
        BuildNewTowersPanel(newTowers);
        ui.tut25Parent = newTowers.gameObject;
        // These read fields set by BuildNewTowersPanel, so that call must come first. The summary
        // panel is the parent of the heroes bought text.
        ui.tut25SummaryPanel = newTowers.summaryHeroesBoughtText.transform.parent;
        ui.tut25DetailsPanel = newTowers.detailsPanel;

        TowerInfoMenu info = Panel<TowerInfoMenu>("Tower Info Menu", canvas);
        info.normalPanel = Obj("Normal Panel", info.transform, true);
        info.exoticPanel = Obj("Exotic Panel", info.transform, false);
        info.starsList = new List<Image>();
        for (int i = 1; i <= 8; i++)
        {
            info.starsList.Add(Obj("Star " + i, info.normalPanel.transform, true).AddComponent<Image>());
        }

        TowerUpgradeMenu upgrade = Panel<TowerUpgradeMenu>("Tower Upgrade Menu", canvas);
        upgrade.upgradeMenu = Obj("Upgrade Menu", upgrade.transform, true);
        upgrade.milestoneMenu = Obj("Milestone Menu", upgrade.transform, false);
        // These buttons are created here, so Wire later finds them set and only adds a listener.
        upgrade.upgradeButton = ButtonObj("Upgrade Button", upgrade.upgradeMenu.transform);
        upgrade.milestoneButton = ButtonObj("Milestone Button", upgrade.milestoneMenu.transform);

        GameObject buildMenu = Obj("Tower Build Menu", canvas, false);
        // One build cell and, below, one view cell is made for each of the 51 heroes, in
        // listTowers order.
        for (int i = 0; i < tm.listTowers.Count; i++)
        {
            TowerBuildCell cell = Obj("Build " + tm.listTowers[i].name, buildMenu.transform, true).AddComponent<TowerBuildCell>();
            cell.thisTower = tm.listTowers[i];
        }

        // Both summon panels show the same sprites, one list a rarity.
        TowerLoadingNewPanel loadingNew = Panel<TowerLoadingNewPanel>("Tower Loading New Panel", canvas);
        string[] rarities = { "Common", "Uncommon", "Rare", "Ultra-Rare", "Legendary", "Mythic" };
        for (int r = 1; r <= 6; r++)
        {
            List<Sprite> sprites = Sprites("Summon " + rarities[r - 1], 10);
            // The same list object goes to both panels. The fields are found by name through
            // public-member reflection, so both types need public fields listSprites1 to
            // listSprites6.
            typeof(NewTowersPanel).GetField("listSprites" + r).SetValue(newTowers, sprites);
            typeof(TowerLoadingNewPanel).GetField("listSprites" + r).SetValue(loadingNew, sprites);
        }

        tm.buildTowerMenu = buildMenu;
        tm.infoTowerMenu = info.gameObject;
        tm.upgradeTowerMenu = upgrade.gameObject;
        tm.newTowersPanel = newTowers.gameObject;
        tm.newUnlockedLoadingMenu = loadingNew.gameObject;

        ViewHeroesPanel viewHeroes = Panel<ViewHeroesPanel>("View Heroes Panel", canvas);
        for (int i = 0; i < tm.listTowers.Count; i++)
        {
            TowerViewCell cell = Obj("View " + tm.listTowers[i].name, viewHeroes.transform, true).AddComponent<TowerViewCell>();
            cell.thisTower = tm.listTowers[i];
        }

        // Other panels
        LeaderboardsPanel leaderboards = Panel<LeaderboardsPanel>("Leaderboards Panel", canvas);
        leaderboards.leaderboardsPanel = Obj("Leaderboards Table", leaderboards.transform, false);
        leaderboards.listCells = new List<LeaderboardsCell>();
        for (int i = 1; i <= 34; i++)
        {
            LeaderboardsCell cell = Obj("Leaderboards Cell " + i, leaderboards.leaderboardsPanel.transform, true).AddComponent<LeaderboardsCell>();
            // The 34 cells are stacked 40 units apart downward, starting at -40.
            cell.transform.localPosition = new Vector3(0f, -40f * i, 0f);
            leaderboards.listCells.Add(cell);
        }

        SettingsPanel settings = Panel<SettingsPanel>("Settings Panel", canvas);
        settings.playerNameField = Obj("Player Name Field", settings.transform, true).AddComponent<InputField>();
        settings.listFlags = Sprites("Flag", 6);
        settings.listLanguages = new List<string> { "English", "Spanish", "French", "German", "Portuguese", "Russian" };

        ResearchPanel research = Panel<ResearchPanel>("Research Panel", canvas);

        ArtifactsPanel artifacts = Panel<ArtifactsPanel>("Artifacts Panel", canvas);
        List<ArtifactCell> artifactCells = new List<ArtifactCell>();
        for (int i = 1; i <= 10; i++)
        {
            // A row's level, cost and upgrade button sit in the panel shown once the artifact is owned.
            ArtifactCell cell = Obj("Artifact Cell " + i, artifacts.transform, true).AddComponent<ArtifactCell>();
            cell.artNum = i;
            cell.unlockedPanel = Obj("Unlocked", cell.transform, false);
            cell.lockedPanel = Obj("Locked", cell.transform, true);
            artifactCells.Add(cell);
        }
        // Names, descriptions and sprites are all ten long, so artifact number n is at index n - 1
        // in each list.
        ArtifactsLoadingNewPanel newArtifact = Panel<ArtifactsLoadingNewPanel>("Artifacts Loading New Panel", canvas);
        newArtifact.useListSprites = Sprites("Artifact Reveal", 10);
        newArtifact.artSprites = Sprites("Artifact", 10);
        newArtifact.artNames = new List<string>();
        for (int i = 1; i <= 10; i++)
        {
            newArtifact.artNames.Add("Artifact " + i);
        }
        newArtifact.artDescs = new List<string> { "Increases all hero damage.", "Increases melee hero damage.",
            "Increases range hero damage.", "Increases mage hero damage.", "Reduces the enemies' base HP.",
            "Increases hero crit chance.", "Increases hero crit damage.", "Gives enemies a chance to drop 2x gold.",
            "Increases the chance of rarer heroes.", "Gives hero skills a chance to refresh instantly." };
        ui.artifactsLoadingNewPanel = newArtifact.gameObject;

        EpicBossPanel epicBoss = Panel<EpicBossPanel>("Epic Boss Panel", canvas);

        IapPanel iapPanel = Panel<IapPanel>("Iap Panel", canvas);
        AdIapPanel adIapPanel = Panel<AdIapPanel>("Ad Iap Panel", canvas);
        adIapPanel.iapPanel = iapPanel;
        TournamentPanel tournament = Panel<TournamentPanel>("Tournament Panel", canvas);
        // The boost button is a plain active object, not a Button.
        tournament.boostButton = Obj("Boost Button", tournament.transform, true);
        SkillTreePanel skillTree = Panel<SkillTreePanel>("Skill Tree Panel", canvas);
        iap.iapPanel = iapPanel;
        iap.adIapPanel = adIapPanel;
        iap.tournPanel = tournament;
        iap.skillTreePanel = skillTree;

        Transform skillPanel = Obj("Skill Panel", canvas, true).transform;
        Transform giftParent = Obj("Gift", canvas, true).transform;

        // Button wiring: (component, Button field, handler). A field the build left empty gets an
        // active button under the component's object.
        Wire(unlockMenu, "packButton1", () => unlockMenu.clickedPack(1));
        // A pack button field still empty at this point gets a new active Button under the unlock
        // menu's object.
        Wire(unlockMenu, "packButton2", () => unlockMenu.clickedPack(2));
        Wire(unlockMenu, "packButton3", () => unlockMenu.clickedPack(3));
        Wire(unlockMenu, "packButton4", () => unlockMenu.clickedPack(4));
        Wire(unlockMenu, "packButton5", () => unlockMenu.clickedPack(5));
        Wire(unlockMenu, "packButton6", () => unlockMenu.clickedPack(6));
        Wire(upgrade, "upgradeButton", upgrade.buttonUpgrade);
        Wire(upgrade, "milestoneButton", upgrade.buttonLevelMilestone);
        Wire(upgrade, "moveTowerButton", upgrade.buttonRemove);
        // Both move buttons call the same handler.
        Wire(upgrade, "moveTowerButton2", upgrade.buttonRemove);
        for (int i = 1; i <= 10; i++)
        {
            // The copy gives each lambda its own number; capturing i would make every handler see
            // 11 after the loop.
            int n = i;
            // Each artifact button goes into its cell's unlocked panel, so it starts hidden. Cover
            // runs after Wire because it reads the button and places its cover beside it.
            Wire(artifacts, "button" + n, () => artifacts.clickedUpgradeButton(n), artifactCells[n - 1].unlockedPanel.transform);
            Cover(artifacts, "button" + n, "cover" + n);
        }
        for (int i = 1; i <= 6; i++)
        {
            int n = i;
            Wire(research, "resButton" + n, () => research.clickedResearchUpgrade(n));
        }
        for (int i = 1; i <= 8; i++)
        {
            int n = i;
            Wire(research, "skillButton" + n, () => research.clickedSkillUpgrade(n));
            Wire(research, "skillEquipButton" + n, () => research.clickedEquipButton(n));
        }
        Wire(epicBoss, "summonButton", epicBoss.clickedSummonButton);
        Cover(epicBoss, "summonButton", "notAtReqWaveButton", "notConnectedButton");
        Wire(iapPanel, "gameSpeedTempButton", iapPanel.buyTempSpeed);
        Cover(iapPanel, "gameSpeedTempButton", "gameSpeedTempTimerKong", "gameSpeedTempCoverKong", "gameSpeedLock");
        for (int i = 1; i <= 4; i++)
        {
            int n = i;
            // Skill buttons are created under the shared Skill Panel, not under the UIManager
            // object.
            Wire(ui, "skillButton" + n, () => ui.clickedSkillButton(n), skillPanel);
        }
        // The button field is on UIManager, but the handler runs on GameManager.
        Wire(ui, "giftButton", gm.clickedGiftReward, giftParent);
    }

    static void BuildNewTowersPanel(NewTowersPanel panel)
    {
        Transform t = panel.transform;
        // The loading panel and its white background start hidden, while the loading icon under it
        // is active.
        panel.loadingPanel = Obj("Loading Panel", t, false);
        GameObject icon = Obj("Loading Icon", panel.loadingPanel.transform, true);
        panel.loadingIconRT = icon.AddComponent<RectTransform>();
        panel.loadingIcon = icon.AddComponent<Image>();
        panel.whiteBg = Obj("White Bg", panel.loadingPanel.transform, false).AddComponent<Image>();

        Transform summary = Obj("Summary Panel", t, true).transform;
        panel.summaryHeroesBoughtText = Obj("Heroes Bought Text", summary, true).AddComponent<Text>();
        panel.summaryTierExpText = Obj("Tier Exp Text", summary, true).AddComponent<Text>();
        panel.summaryTierLevelsText = Obj("Tier Levels Text", summary, true).AddComponent<Text>();
        panel.summaryCollectionsText = Obj("Collections Text", summary, true).AddComponent<Text>();

        panel.detailsPanel = Obj("Details Panel", t, true).AddComponent<RectTransform>();
        panel.tableContent = Obj("Table Content", panel.detailsPanel, true).AddComponent<RectTransform>();
        // The max cells text starts hidden.
        panel.maxCellsText = Obj("Max Cells Text", panel.detailsPanel, false);
        panel.listNormalCells = new List<UnlockedCellNormal>();
        // This builds 20 normal cells, then 10 tier and 10 collection cells, all hidden under the
        // table content.
        for (int i = 1; i <= 20; i++)
        {
            GameObject go = Obj("Unlocked Cell Normal " + i, panel.tableContent, false);
            UnlockedCellNormal cell = go.AddComponent<UnlockedCellNormal>();
            cell.rectTransform = go.AddComponent<RectTransform>();
            cell.icon = Obj("Icon", go.transform, true).AddComponent<Image>();
            cell.name = Obj("Name", go.transform, true).AddComponent<Text>();
            cell.rarity = Obj("Rarity", go.transform, true).AddComponent<Text>();
            cell.newTowerStuff = Obj("New Tower", go.transform, false);
            cell.tierExpStuff = Obj("Tier Exp", go.transform, false);
            cell.tierExpText = Obj("Tier Exp Text", cell.tierExpStuff.transform, true).AddComponent<Text>();
            panel.listNormalCells.Add(cell);
        }
        panel.listTierCells = new List<UnlockedCellTier>();
        panel.listCollCells = new List<UnlockedCellCollection>();
        for (int i = 1; i <= 10; i++)
        {
            GameObject tier = Obj("Unlocked Cell Tier " + i, panel.tableContent, false);
            UnlockedCellTier tierCell = tier.AddComponent<UnlockedCellTier>();
            tierCell.rectTransform = tier.AddComponent<RectTransform>();
            tierCell.mainText = Obj("Main Text", tier.transform, true).AddComponent<Text>();
            panel.listTierCells.Add(tierCell);
            GameObject coll = Obj("Unlocked Cell Collection " + i, panel.tableContent, false);
            UnlockedCellCollection collCell = coll.AddComponent<UnlockedCellCollection>();
            collCell.rectTransform = coll.AddComponent<RectTransform>();
            collCell.mainText = Obj("Main Text", coll.transform, true).AddComponent<Text>();
            collCell.dmgText = Obj("Dmg Text", coll.transform, true).AddComponent<Text>();
            panel.listCollCells.Add(collCell);
        }
    }

    // Object pools of the combat effects; all start inactive and are taken by getPoolObject.
    static void BuildPools(UIManager ui, Transform combatObjects, Transform combatUi)
    {
        // Each pooled object gets its components while still inactive, added by the fill action
        // inside Pool.
        ui.hpBarPool = Pool("Enemy Hp Bar", 30, combatUi, go =>
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<Slider>();
            go.AddComponent<EnemyHpBar>();
        });
        ui.shieldPool = Pool("Enemy Shield", 30, combatObjects, go => go.AddComponent<EnemyShield>());
        ui.statusEffectPool = Pool("Status Effect", 30, combatObjects, go => go.AddComponent<StatusEffectFollower>());
        ui.stunEffectPool = Pool("Stun Effect", 30, combatObjects, go => go.AddComponent<StunEffectFollower>());
        ui.goldLustMarkPool = Pool("Gold Lust Mark", 30, combatObjects, go => go.AddComponent<GoldLustMark>());
        ui.goldDropPool = Pool("Gold Drop", 30, combatObjects, go =>
        {
            GoldDrop drop = go.AddComponent<GoldDrop>();
            drop.coin1 = Obj("Coin 1", go.transform, true);
            drop.coin2 = Obj("Coin 2", go.transform, true);
            drop.coin3 = Obj("Coin 3", go.transform, true);
        });
        ui.hitParticlesPool = Pool("Hit Particles", 30, combatObjects, go => go.AddComponent<HitParticles>());
        ui.useSpellParticlesPool = Pool("Use Spell Particles", 10, combatObjects, go =>
        {
            // The particle system is added to the same object and stored in UseSpell.
            go.AddComponent<UseSpell>().particleSystem = go.AddComponent<ParticleSystem>();
        });
        // The level-up and coin particles stop and disable themselves after playing, as the scene's
        // particle systems do.
        Action<GameObject> playThenHide = go =>
        {
            ParticlesPlayThenHide particles = go.AddComponent<ParticlesPlayThenHide>();
            particles.particleSystem = go.AddComponent<ParticleSystem>();
            particles.hideAfterTime = 1.5f;
        };
        ui.particlesLevelUp = Pool("Level Up Particles", 5, combatObjects, playThenHide);
        ui.goldDropParticlesPool = new List<ParticleSystem>();
        // The pool keeps each object's ParticleSystem component rather than the object, which the
        // shared fill action has already added.
        foreach (GameObject go in Pool("Gold Drop Particles", 30, combatObjects, playThenHide))
        {
            ui.goldDropParticlesPool.Add(go.GetComponent<ParticleSystem>());
        }
        ui.goldDropBossParticles = Obj("Gold Drop Boss Particles", combatObjects, false).AddComponent<ParticleSystem>();
        ui.goldDropChestParticles = Obj("Gold Drop Chest Particles", combatObjects, false).AddComponent<ParticleSystem>();
        // The built-tower effect is made through Player.Prefab, unlike the pooled objects.
        GameObject built = Player.Prefab("Built Tower Particles");
        built.AddComponent<ParticleSystem>();
        ui.particlesBuiltTower = built;
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent, bool active)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    static T Manager<T>(string name) where T : Component
    {
        // Each manager gets its own active root object with the given name.
        return Obj(name, null, true).AddComponent<T>();
    }

    // A panel: an inactive object under the canvas that a menu button opens.
    static T Panel<T>(string name, Transform canvas) where T : Component
    {
        return Obj(name, canvas, false).AddComponent<T>();
    }

    static Button ButtonObj(string name, Transform parent)
    {
        return Obj(name, parent, true).AddComponent<Button>();
    }

    /// <summary>
    /// The field must be a public Button field, since GetField is called without binding flags. If
    /// it is empty, a new active button is made under the given parent, or under the owner, and
    /// stored back so that Cover and Commands.Click see it. Each call adds one more listener.
    /// </summary>
    static void Wire(Component owner, string field, UnityAction handler, Transform parent = null)
    {
        System.Reflection.FieldInfo f = owner.GetType().GetField(field);
        Button button = (Button)f.GetValue(owner);
        if (button == null)
        {
            button = ButtonObj(field, parent != null ? parent : owner.transform);
            f.SetValue(owner, button);
        }
        button.onClick.AddListener(handler);
    }

    // Hidden objects beside a wired button, in the panel's GameObject fields, that lie over it.
    static void Cover(Component owner, string button, params string[] fields)
    {
        Button covered = (Button)owner.GetType().GetField(button).GetValue(owner);
        List<GameObject> covers = new List<GameObject>();
        foreach (string field in fields)
        {
            GameObject cover = Obj(field, covered.transform.parent, false);
            owner.GetType().GetField(field).SetValue(owner, cover);
            covers.Add(cover);
        }
        Covers[covered] = covers;
    }

    /// <summary>
    /// Sprites are named from 1 to count, for example "Flag 1" to "Flag 6".
    /// </summary>
    static List<Sprite> Sprites(string name, int count)
    {
        List<Sprite> list = new List<Sprite>();
        for (int i = 1; i <= count; i++)
        {
            list.Add(new Sprite { name = name + " " + i });
        }
        return list;
    }

    /// <summary>
    /// Objects are numbered from 1 and created inactive before fill runs, so each is handed over in
    /// that state.
    /// </summary>
    static List<GameObject> Pool(string name, int count, Transform parent, Action<GameObject> fill)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 1; i <= count; i++)
        {
            GameObject go = Obj(name + " " + i, parent, false);
            fill(go);
            list.Add(go);
        }
        return list;
    }

    static GameObject ShowThenHide(string name, Transform parent)
    {
        GameObject go = Obj(name, parent, false);
        PlayMainAnimThenHide anim = go.AddComponent<PlayMainAnimThenHide>();
        anim.animator = go.AddComponent<Animator>();
        // The panel starts hidden, holds its own Animator and has a hide time of 3.
        anim.hideTime = 3f;
        return go;
    }

    static GameObject ExoticParticles(string name, Tower tower, Transform parent)
    {
        GameObject go = Obj(name, parent, false);
        // Each exotic effect starts hidden and knows the exotic hero it belongs to.
        go.AddComponent<ExoticSpellParticles>().thisTower = tower;
        return go;
    }
}
