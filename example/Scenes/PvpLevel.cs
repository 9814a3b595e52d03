// The wave prefabs the PvP levels name: "Level{L}-{W}", one enemy ("Chicken" of the pool), and
// "DataBossMulti/LevelBoss{L}-{mode}", a boss, each showing as a label.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Registers one builder per prefab name. Waves cover levels 1 to 120 and waves 1 to 9, so 1080
    /// names such as "Level12-3". Bosses cover only every fourth level (4, 8, ..., 120), 30 levels
    /// times modes 1 to 3, so 90 names such as "DataBossMulti/LevelBoss12-2".
    /// </summary>
    static void WavePrefabs()
    {
        for (int level = 1; level <= 120; level++)
            for (int wave = 1; wave <= 9; wave++)
                Engine.AddPrefab("Level" + level + "-" + wave, () =>
                {
                    var spawn = Add<SpawnEnemy>("Wave");
                    // Every wave prefab holds the same single chicken, whatever its level and
                    // wave.
                    var chicken = Add<Enemy>("Chicken", spawn.transform);
                    chicken.hp = 1;
                    chicken.pointForDie = 10;
                    // The chicken is placed at world height 3.
                    chicken.transform.position = new Vector3(0f, 3f, 0f);
                    return spawn.gameObject;
                });
        for (int level = 4; level <= 120; level += 4)
            for (int mode = 1; mode <= 3; mode++)
                Engine.AddPrefab("DataBossMulti/LevelBoss" + level + "-" + mode, () =>
                {
                    var spawn = Add<SpawnEnemy>("BossWave");
                    // The boss sits under a BossHolder child of the spawn, not directly under it.
                    var boss = Add<Enemy>("Boss", Obj("BossHolder", spawn.transform).transform);
                    // Unlike the chicken, the boss is flagged as a boss, has 3 hp and gets its
                    // movement, shooter and collider components.
                    boss.boss = true;
                    boss.hp = 3;
                    boss.gameObject.AddComponent<BossMove>();
                    boss.gameObject.AddComponent<UbhSpaceship>();
                    boss.gameObject.AddComponent<BoxCollider2D>();
                    Label(boss.gameObject, "Boss");
                    return spawn.gameObject;
                });
    }
}
