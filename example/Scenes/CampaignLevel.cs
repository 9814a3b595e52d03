// "Loading": the level scene. GameManager (isCampaign) puts in the level prefab of the run:
// "Level{N}" for campaign level N (GameManager.levelScene), "LevelSpecial{n}" in special mode, or
// "Level0", the drone try level of the hangar's Try Now (levelScene 0 with
// ItemManager.miniShipTryNow: Player flies that drone, GameManager sends the run back to
// "Upgrade" at its end). The level prefabs follow LevelManager's layout: inactive waves of
// enemies (pool prefabs by name, the entry's Enemy fields as data), boss holders and stone rows.
// Everything is played by typed contacts: "hit Chicken(Clone) bull" (a bullet of the ship),
// "hit Player BullEnemy", "hit Bonus(Clone) Player".
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>The physics layer of enemies and stones, which the drones aim at.</summary>
    const int EnemyLayer = 9;

    static void Level()
    {
        Managers();
        var game = Add<GameManager>("GameManager");
        game.isCampaign = true;
        var canvas = Obj("Canvas").transform;
        LevelParts(game, canvas);
        Add<EventBackButton>("EventBackButton", canvas).type = 3;
        RewardPanel(canvas);
    }

    /// <summary>The parts of a level scene around its GameManager (campaign or PvP): the camera, the
    /// pool, the player's ship and drones, LevelManager, and the HUD and end dialogs on the canvas.</summary>
    static UIGameplay LevelParts(GameManager game, Transform canvas)
    {
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<CameraFollow>();
        cam.AddComponent<Camera189>().cameraGameplay = cam.AddComponent<Camera>();
        Pools();
        Add<WeekyQuestManager>("WeekyQuestManager");

        var player = Obj("Player");
        game.player = player;
        player.tag = "Player";
        player.transform.position = new Vector3(0f, -3f, 0f);
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<PlayerController>();
        var ship = player.AddComponent<Player>();
        ship.miniShip = new GameObject[5];
        for (int k = 0; k < 5; k++)
        {
            var drone = Add<MiniShipController>("Drone" + (k + 1), player.transform, false);
            drone.typeMiniShip = k + 1;
            drone.playerTrans = player.transform;
            drone.maskCheck = 1 << EnemyLayer;
            Label(drone.gameObject, "drone " + (k + 1));
            drone.thunderObjLeft = Obj("thunderLeft", drone.transform, false);
            drone.thunderObjRight = Obj("thunderRight", drone.transform, false);
            drone.lrThunderLeft = drone.thunderObjLeft.AddComponent<LineRenderer>();
            drone.lrThunderRight = drone.thunderObjRight.AddComponent<LineRenderer>();
            drone.thunderBulletLeft = drone.thunderObjLeft.AddComponent<ThunderEffect>();
            drone.thunderBulletRight = drone.thunderObjRight.AddComponent<ThunderEffect>();
            ship.miniShip[k] = drone.gameObject;
        }
        Add<LevelManager>("LevelManager");

        var ui = Add<UIGameplay>("UIGameplay", canvas);
        ui.uiObj = Obj("uiObj", canvas);
        var hud = ui.uiObj.transform;
        ui.btnPause = Button("btnPause", hud);
        Add<Score>("Score", hud).txtScore = Text("txtScore", hud, "0");
        Add<TimeController>("TimeController", hud).txtTime = Text("txtTime", hud, "0");
        Add<NameBossView>("NameBossView", hud).txtName = Text("txtBoss", hud);
        var power = Add<PowerController>("PowerController", hud);
        power.txtPower = Text("txtPower", hud);
        power.mesh = Text("txtPowerLevel", hud);
        var quest = Add<UIQuestProgress>("uiQuest", hud, false);
        quest.listSprQuest = new List<Sprite>(new Sprite[10]);
        quest.txtProgress = Text("txtQuestProgress", quest.transform);
        var lives = Add<GroupLife>("GroupLife", hud);
        lives.lifes = new GameObject[3];
        for (int l = 0; l < 3; l++) lives.lifes[l] = Text("life" + (l + 1), lives.transform, "<3").gameObject;

        if (game.isCampaign || game.endless)
        {
            ui.dialogWin = EndDialog("dialogWin", canvas, true);
            ui.dialogLose = EndDialog("dialogLose", canvas, false);
        }
        else
        {
            // A match's result: the winner's or the loser's banner; the back key leaves.
            ui.dialogWin = Text("dialogWin", canvas, "Victory").gameObject;
            ui.dialogLose = Text("dialogLose", canvas, "Defeat").gameObject;
            ui.dialogWin.SetActive(false);
            ui.dialogLose.SetActive(false);
        }
        ui.btnNext = Button("btnNext", ui.dialogWin.transform);
        ui.btnHomeWin = Button("btnHomeWin", ui.dialogWin.transform);
        ui.btnReplayWin = Button("btnReplayWin", ui.dialogWin.transform);
        Button("btnHomeLose", ui.dialogLose.transform).onClick.AddPersistentListener(ui.ClickHome);
        Button("btnReplayLose", ui.dialogLose.transform).onClick.AddPersistentListener(ui.ClickReplayLose);

        var save = Add<UISaveMe>("dialogSaveMe", canvas, false);
        ui.dialogSaveMe = save.gameObject;
        save.txtCountDown = Text("txtCountDown", save.transform);
        save.txtLife = Text("txtLife", save.transform);
        Buttons(save, "btnRevive", "btnSkip");

        var special = Add<UIEndSpecialMode>("dialogSpecialResult", canvas, false);
        ui.dialogSpecialResult = special.gameObject;
        TextFields(special, "txtTitle", "txtMission", "txtTime", "txtAward");
        Buttons(special, "btnHome", "btnNext", "btnReplay");
        special.lightDead = Obj("lightDead", special.transform, false);
        special.lightStar = Obj("lightStar", special.transform, false);
        special.sprShip = new List<Sprite>(new Sprite[10]);

        ui.dialogEndless = Obj("dialogEndless", canvas, false);
        // The endless record ("HighWave") shows on the endless end dialog; the tournament's has none.
        if (!game.isTournament)
        {
            var roll = Add<RollNumber>("RollNumber", ui.dialogEndless.transform);
            roll.highWave = true;
            roll.mesh = Text("txtHighWave", roll.transform);
        }
        ui.dialogOutOfTime = Obj("dialogOutOfTime", canvas, false);
        ui.fxWin = Obj("fxWin", canvas, false);
        ui.fxLose = Obj("fxLose", canvas, false);
        ui.bgDark = Obj("bgDark", canvas, false);
        var recommend = Add<UIRecommend>("uiRecommend", canvas);
        recommend.panelRecommend = Obj("panelRecommend", recommend.transform, false);
        recommend.txtShip = Text("txtShip", recommend.panelRecommend.transform);
        var gold = Add<GoldDoubleView>("uiDoubleGold", canvas, false);
        gold.txtGold = Text("txtDoubleGold", gold.transform);
        Add<DropCrystalView>("DropCrystalView", canvas, false);
        Buttons(Add<UIPause>("UIPause", canvas, false), "btnResume", "btnHome");
        return ui;
    }

    /// <summary>The end screen of a campaign run: its texts come up on the ui panel.</summary>
    static GameObject EndDialog(string name, Transform canvas, bool win)
    {
        var end = Add<UIEndgameController>(name, canvas, false);
        end.isWin = win;
        end.ui = Obj("ui", end.transform, false);
        foreach (var f in new[] { "txtMode", "txtLevel", "txtTime", "txtGold", "txtGoldBoss", "txtTotalGold" })
            Set(end, f, Text(f, end.ui.transform));
        end.btnShare = Button("btnShare", end.transform, false);
        return end.gameObject;
    }

    /// <summary>The pool "Pools" with every prefab the level spawns by name.</summary>
    static void Pools()
    {
        var pool = Add<SpawnPool>("Pools");
        var prefabs = pool.prefabs;
        foreach (var fx in new[] { "Explosion", "ExplosionSpecial", "ExStone", "EffHitBull7", "EffHitBull8", "EffHitBull10", "EffBossHit", "EffTakeBonus" })
            prefabs.Add(Pooled(fx, null, g => { }));
        prefabs.Add(Pooled("BullEnemy", "BullEnemy", g => g.AddComponent<EBull>()));
        prefabs.Add(Pooled("BullPlayer", "bull", g => g.AddComponent<BulletController>()));
        // Ship 9's gun: a boss loses a share of its full hp a bullet.
        prefabs.Add(Pooled("BullLightX", "bull", g => g.AddComponent<BulletController>().dmgPercentagePerBoss = 5f));
        prefabs.Add(Pooled("RocketMiniShip", "bull", g => g.AddComponent<BulletController>()));
        prefabs.Add(Pooled("Bonus", null, g => g.AddComponent<BonusController>(), true));
        prefabs.Add(Pooled("BonusQuest", null, g =>
        {
            g.AddComponent<Rigidbody2D>();
            var item = g.AddComponent<ItemQuestController>();
            item.listSprQuest = new List<Sprite>(new Sprite[10]);
        }, true));
        prefabs.Add(Pooled("BonusMini", null, g =>
        {
            var mini = g.AddComponent<BonusMiniController>();
            mini.listSprMini = new Sprite[5];
            mini.speed = 1.5f;
        }, true));
        prefabs.Add(Pooled("Stone", "Enemy", g =>
        {
            g.layer = EnemyLayer;
            g.AddComponent<SpriteRenderer>();
            var stone = g.AddComponent<Stone>();
            stone.sprites = new Sprite[6];
            stone.bCol2D = new Collider2D[] { g.AddComponent<BoxCollider2D>(), g.AddComponent<BoxCollider2D>(), g.AddComponent<BoxCollider2D>() };
            stone.effectSub = new GameObject[] { Obj("effect1", g.transform, false), Obj("effect2", g.transform, false), Obj("effect3", g.transform, false) };
            foreach (var c in stone.bCol2D) c.enabled = false;
        }, true));
        prefabs.Add(EnemyPrefab("Chicken", g => { }));
        prefabs.Add(EnemyPrefab("Ufo", g => { }));
        prefabs.Add(EnemyPrefab("Hairy", g =>
        {
            var hair = g.AddComponent<ChickenHair>();
            hair.speedMove = 1f;
        }));
        prefabs.Add(EnemyPrefab("Kamikaze", g =>
        {
            var bomb = g.AddComponent<EnemySpecial>();
            bomb.enemy = g.GetComponent<Enemy>();
            bomb.body = g.transform.GetChild(0).gameObject;
            bomb.isDestroyAtt = true;
            bomb.posYStart = 1f;
            bomb.timeDelayStartMove = 3f;
            bomb.timeStartMove = 2f;
            bomb.timeDelayDestroy = 1f;
        }));
    }

    static Transform Pooled(string name, string tag, Action<GameObject> fill, bool seen = false)
    {
        return Engine.BuildPrefab(() =>
        {
            var g = Obj(name);
            if (tag != null) g.tag = tag;
            g.AddComponent<BoxCollider2D>();
            fill(g);
            if (seen) Label(g, name);
            return g;
        }).transform;
    }

    /// <summary>What the screen shows of a thing in play (its sprite), for the show command.</summary>
    static void Label(GameObject g, string text)
    {
        Obj("label", g.transform).AddComponent<TextMesh>().text = text;
    }

    /// <summary>An enemy kind of the pool: its body holds the picture Enemy swaps by typeEnemy.</summary>
    static Transform EnemyPrefab(string name, Action<GameObject> fill)
    {
        return Pooled(name, "Enemy", g =>
        {
            g.layer = EnemyLayer;
            var picture = Obj("picture", Obj("body", g.transform).transform);
            picture.AddComponent<SpriteRenderer>();
            picture.AddComponent<ImageChange>().listSprite = new Sprite[3];
            g.AddComponent<Enemy>();
            fill(g);
        }, true);
    }

    static void LevelPrefabs()
    {
        for (int n = 0; n <= SyncDataUtil.MAX_LEVEL; n++)
        {
            int level = n;
            Engine.AddPrefab("Level" + n, () => CampaignLevel(level));
        }
        for (int n = 1; n <= 10; n++)
        {
            int level = n;
            Engine.AddPrefab("LevelSpecial" + n, () => SpecialLevel(level));
        }
    }

    /// <summary>
    /// Campaign level n: ten waves of one or two enemies (and a stone), their hp rising by level;
    /// the tenth is a boss on every 4th level. Level 0 (the drone try level) is the first three.
    /// </summary>
    static GameObject CampaignLevel(int n)
    {
        string[] waves = { "Chicken Ufo", "Hairy Stone", "Kamikaze", "Chicken", "Ufo", "Hairy", "Chicken Stone", "Kamikaze", "Chicken", "Ufo Chicken" };
        var root = Obj("Level" + n);
        for (int w = 0; w < (n == 0 ? 3 : waves.Length); w++)
        {
            if (w == 9 && n % 4 == 0) Boss(Wave(root), 20 + 5 * n);
            else Enemies(Wave(root), waves[w], 1 + n / 10);
        }
        return root;
    }

    /// <summary>Special mission n: enemies and a falling stone, two waves.</summary>
    static GameObject SpecialLevel(int n)
    {
        var root = Obj("LevelSpecial" + n);
        Enemies(Wave(root), "Chicken Ufo", 2 + n / 3);
        Enemies(Wave(root), "Hairy Stone", 2 + n / 3);
        return root;
    }

    /// <summary>The enemies of a wave, side by side; "Stone" gives the wave a falling stone.</summary>
    static void Enemies(Transform wave, string kinds, float hp)
    {
        var names = kinds.Split(' ');
        for (int i = 0; i < names.Length; i++)
        {
            if (names[i] == "Stone")
            {
                wave.GetComponent<SpawnEnemy>().stones = new TextAsset("[{\"x\":1.5,\"y\":6,\"type\":1,\"hp\":" + hp + ",\"speed\":1.5,\"isDrop\":true,\"percentDrop\":50,\"point\":5}]");
                continue;
            }
            var e = Add<Enemy>(names[i], wave);
            e.transform.position = new Vector3(names.Length == 1 ? 0f : 3f * i - 1.5f, 2.5f, 0f);
            e.hp = names[i] == "Ufo" ? hp + 1 : hp;
            e.percentBonus = names[i] == "Ufo" ? 100 : names[i] == "Kamikaze" ? 0 : 30;
            e.pointForDie = 10;
            e.isFire = e.isLoop = names[i] == "Ufo";
            e.timeLoop = 3f;
            e.speedBullet = 3f;
            e.delayStartFire = 1f;
        }
    }

    /// <summary>A boss wave: the boss under its holder, which it destroys when it dies.</summary>
    static void Boss(Transform wave, float hp)
    {
        var boss = Obj("Boss", Obj("BossHolder", wave).transform);
        boss.transform.position = new Vector3(0f, 2f, 0f);
        boss.tag = "Enemy";
        boss.layer = EnemyLayer;
        boss.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
        boss.AddComponent<BossMove>();
        boss.AddComponent<UbhSpaceship>();
        var enemy = boss.AddComponent<Enemy>();
        enemy.boss = true;
        enemy.hp = hp;
        enemy.percentBonus = 100;
        enemy.dropBonus = true;
        enemy.objShield = Obj("shield", boss.transform, false);
        var rage = boss.AddComponent<Boss120Controller>();
        rage.enemy = enemy;
        rage.bossTrans = boss.transform;
        Label(boss, "Boss");
    }

    static Transform Wave(GameObject level)
    {
        return Add<SpawnEnemy>("Wave" + (level.transform.childCount + 1), level.transform, false).transform;
    }
}
