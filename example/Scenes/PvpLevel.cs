// The level parts of a match scene (step 7's GameManager, Player, LevelManager, pool "Pools",
// UIGameplay, ...), kept small, and the wave prefabs the PvP levels name: "Level{L}-{W}", one
// enemy ("Chicken" of the pool), and "DataBossMulti/LevelBoss{L}-{mode}", a boss.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void LevelParts(GameManager game, Transform canvas)
    {
        var ship = Add<Player>("Player", null);
        ship.tag = "Player";
        ship.gameObject.AddComponent<PlayerController>();
        ship.gameObject.AddComponent<BoxCollider2D>();
        ship.ship10Controller = Add<Ship10Controller>("Ship10", ship.transform, false);
        ship.miniShip = new GameObject[5];
        game.player = ship.gameObject;
        Add<LevelManager>("LevelManager");
        Add<CameraFollow>("Main Camera").tag = "MainCamera";
        Add<NameBossView>("NameBossView", canvas);
        game.timeController = Add<TimeController>("TimeController", canvas);
        GoldBar(canvas);
        var ui = game.uiGameplayController = Add<UIGameplay>("UIGameplay", canvas);
        ui.dialogWin = Text("dialogWin", ui.transform, "Victory").gameObject;
        ui.dialogLose = Text("dialogLose", ui.transform, "Defeat").gameObject;
        ui.dialogWin.SetActive(false);
        ui.dialogLose.SetActive(false);
        foreach (var name in new[] { "dialogEndless", "dialogSaveMe", "dialogOutOfTime", "dialogSpecialResult", "fxWin", "fxLose", "bgDark" })
            Set(ui, name, Obj(name, ui.transform, false));
        var pool = Add<SpawnPool>("Pools");
        foreach (var name in new[] { "Explosion", "EffBossHit", "EffHitBull8", "EffTakeBonus" })
            pool.prefabs.Add(Engine.BuildPrefab(() => Obj(name)).transform);
        pool.prefabs.Add(Engine.BuildPrefab(() =>
        {
            var bull = Add<BulletController>("BullPlayer");
            bull.tag = "bull";
            bull.gameObject.AddComponent<BoxCollider2D>();
            return bull.gameObject;
        }).transform);
        pool.prefabs.Add(Engine.BuildPrefab(() =>
        {
            var enemy = Add<Enemy>("Chicken");
            enemy.gameObject.AddComponent<BoxCollider2D>();
            var skin = Add<SpriteRenderer>("skin", Obj("body", enemy.transform).transform).gameObject.AddComponent<ImageChange>();
            skin.listSprite = new Sprite[1];
            return enemy.gameObject;
        }).transform);
        pool.prefabs.Add(Engine.BuildPrefab(() => Add<EBull>("BullEnemy").gameObject).transform);
        pool.prefabs.Add(Engine.BuildPrefab(() => Add<BonusController>("Bonus").gameObject).transform);
        pool.prefabs.Add(Engine.BuildPrefab(() =>
        {
            var mini = Add<BonusMiniController>("BonusMini");
            mini.listSprMini = new Sprite[5];
            return mini.gameObject;
        }).transform);
    }

    static void LevelPrefabs()
    {
        for (int level = 1; level <= 120; level++)
            for (int wave = 1; wave <= 9; wave++)
                Engine.AddPrefab("Level" + level + "-" + wave, () =>
                {
                    var spawn = Add<SpawnEnemy>("Wave");
                    var chicken = Add<Enemy>("Chicken", spawn.transform);
                    chicken.hp = 1;
                    chicken.transform.position = new Vector3(0f, 3f, 0f);
                    return spawn.gameObject;
                });
        for (int level = 4; level <= 116; level += 4)
            for (int mode = 1; mode <= 3; mode++)
                Engine.AddPrefab("DataBossMulti/LevelBoss" + level + "-" + mode, () =>
                {
                    var spawn = Add<SpawnEnemy>("BossWave");
                    var boss = Add<Enemy>("Boss", Obj("BossHolder", spawn.transform).transform);
                    boss.boss = true;
                    boss.hp = 3;
                    boss.gameObject.AddComponent<BossMove>();
                    boss.gameObject.AddComponent<UbhSpaceship>();
                    boss.gameObject.AddComponent<BoxCollider2D>();
                    return spawn.gameObject;
                });
    }
}
