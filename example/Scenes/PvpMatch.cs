// The match scenes: "MultiPlayerGame" (2 players) and "4PlayerGame" (4): PvPGameManager with a HUD
// row a player, the start countdown, the leader marker and the level parts (CampaignLevel.cs).
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// PvpMatch is called with players 2 or 4. Those counts set exactly one of multiPlayer and
    /// fourPvP; any other count would leave both false.
    /// </summary>
    static void PvpMatch(int players)
    {
        var canvas = Obj("Canvas").transform;
        // PvpBack also makes the reward panel. The match's back button is type 3 and has
        // endGameSuccess set.
        PvpBack(canvas, 3).endGameSuccess = true;
        var game = Add<PvPGameManager>("PvPGameManager");
        game.multiPlayer = players == 2;
        game.fourPvP = players == 4;
        game.countDown = Add<TextMesh>("countDown", game.transform);
        // Both arrays are sized by the player count and filled in the same loop, so index i in
        // each refers to the same row.
        game.playerInGames = new PVPPlayerInGame[players];
        game.leaderPlayerLayoutPositions = new Transform[players];
        for (int i = 0; i < players; i++)
        {
            var row = game.playerInGames[i] = Add<PVPPlayerInGame>("Row" + (i + 1), canvas);
            // Rows stack one unit apart downward: Row3 (i = 2) sits at y = -2.
            row.transform.localPosition = new Vector3(0f, -i, 0f);
            game.leaderPlayerLayoutPositions[i] = row.transform;
            row.imgChange = Add<ImageChange>("imgChange", row.transform);
            row.imgChange.listSprite = new Sprite[40];
            row.shipIcon = Add<Image>("shipIcon", row.transform);
            TextFields(row, "nickname", "wave", "waveTime");
            // The waiting text is built but hidden.
            row.watingText = Text("watingText", row.transform, "Waiting...").gameObject;
            row.watingText.SetActive(false);
            row.lifes = new GameObject[3];
            // Each row gets three life markers, life1 to life3, in lifes[0..2].
            for (int l = 0; l < 3; l++) row.lifes[l] = Text("life" + (l + 1), row.transform, "<3").gameObject;
        }
        game.leaderPlayerLayout = Text("leader", canvas, "Leader").transform;
        GoldBar(canvas);
        LevelParts(game, canvas);
    }
}
