/*
 * Runs one gameplay scene from level start to result screen. Start reads inspector mode flags and
 * static ItemManager settings, requests ads, then loads the matching level prefab or schedules the
 * endless run. Update polls the static state every frame and sends it to the win, game-over and
 * multiplayer handlers. The checkDelay flag makes each of those handlers run its body once, until
 * Relife clears it. The result handlers work out gold, crystal and rank-point rewards from level,
 * wave, VIP tier and PlayerPrefs flags, store progress in PlayerPrefs and open a dialog. Endless
 * progress is written by SaveEndless and SaveLife and read back in Start and StartEndless under
 * the SaveGame key.
 */
using UnityEngine;
using System.Collections;
using Firebase.Analytics;
using ABIPlugins;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class GameManager : PvPGameMonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened GameManager. Other scripts reach
    /// this scene's manager through it.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// A value kept in the static state field. Update turns StartGame, WaitWin, GameOver, WinMulti
    /// and LoseMulti into handler calls. The PvP methods use the remaining values as one-shot
    /// guards.
    /// </summary>
    public enum State
    {
        GameOver,
        Playing,
        StartGame,
        Pause,
        WaitWin,
        Win,
        WinMulti,
        LoseMulti,
        DontLoadMulti,
        Die,
        Lose4PvP,
        Win4Pvp
    }
    /// <summary>
    /// Used as a 0-based difficulty index. The campaign crystal roll compares it with 0, 1 and 2,
    /// crystal keys use it plus 1, and win gold is multiplied by 1 + 0.25 × this value.
    /// StartEndless resets it to 0.
    /// </summary>
    public static int difficultLevelCampaign;
    public UIGameplay uiGameplayController;
    /// <summary>
    /// Set to true by Relife and back to false when a level starts. While true, several reward
    /// formulas subtract gold that was already counted in goldMake.
    /// </summary>
    public static bool relifeInlevel = false;
    /// <summary>
    /// Counts GameOver calls in the current run and is compared with the revive limit. For endless
    /// it is saved as CountSaveMe and restored in Start.
    /// </summary>
    public static int countSave;
    public bool endless = false;
    public GameObject uiObj;
    public GroupLife groupLife;
    /// <summary>
    /// Seconds spent in WaitWin. Reset to 0 once Win fires.
    /// </summary>
    float sec = 0;
    /// <summary>
    /// One-shot guard shared by Win, GameOver, OutOfTime, the multiplayer handlers and the 4-player
    /// result methods. Only Relife sets it back to false.
    /// </summary>
    bool checkDelay = false;
    public int endlessLife;
    /// <summary>
    /// Event reward per wave, indexed by levelScene - 1, so event levels run from 1 to 20. For
    /// example, level 5 reads 2, so a win pays 10 × 2 = 20.
    /// </summary>
    private int[] eventCoinPerWave = { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 5 };
    public int dieByBossCampaign;
    /// <summary>
    /// Static, so its value survives scene loads until Start sets StartGame again.
    /// </summary>
    public static State state = State.Playing;
    public bool isCampaign = false;
    public bool bossCampaign = false;
    public bool multiPlayer = false;
    public bool fourPvP = false;
    public bool bossWorld = false;
    public bool firstWinLevelBoss;
    public GameObject titleMulti;
    /// <summary>
    /// Grows by Time.deltaTime each frame while checkGameOver is true. Reset to 0 in Start.
    /// </summary>
    public static float timeGameOver = 0;
    public static int levelScene = 1;
    /// <summary>
    /// Static; holds the last reward worked out by a result method. The relife branches read it
    /// back to subtract the amount already counted.
    /// </summary>
    public static int goldMake;
    public static int difficultLevelBoss = 1;
    /// <summary>
    /// Set when a lose or endless result is shown, which starts the timeGameOver clock. Relife
    /// clears it.
    /// </summary>
    bool checkGameOver = false;
    public GameObject obPause;
    /// <summary>
    /// A roll from 0 to 99, redrawn in Start and after every DropCrystal call. CheckDropCrystal
    /// compares it with percentage thresholds.
    /// </summary>
    int percentDrop;
    public bool isEvent = false;
    public bool isBossWorld = false;
    public bool isTournament = false;
    /// <summary>
    /// Gold total for the last PvP result, kept in a static so other screens can read it.
    /// </summary>
    public static int goldAddMulti = 0;
    /// <summary>
    /// Becomes true once a tournament end event has been handled. After that, ShowEndLess returns
    /// at once for tournament games.
    /// </summary>
    bool endEvent = false;    
    public Transform hand;

    public GameObject player;
    public TimeController timeController;

    [Header("Special Mode")]
    public GameObject fxSpecialMode;
    public GameObject fxSpecialSkin;
    public bool isWinSpecialMode;

    [Header("MiniShip")]
    public int miniLeft, miniRight, replaceTurn;
    /// <summary>
    /// Update moves it from 2 to 3 once 2.8 seconds of WaitWin have passed.
    /// </summary>
    public int countMove;

    /// <summary>
    /// Counts mini-ship slots 1 to 5 for which GetMiniShip returns 1. The static counter is reset
    /// to 0 first, so calling this again does not add to an old total.
    /// </summary>
    private void CheckAvaiableMini()
    {
        ItemManager.countAvaiableMini = 0;
        for (int i = 1; i <= 5; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                ItemManager.countAvaiableMini++;
            }
        }
    }
    /// <summary>
    /// Only registers the singleton. Level setup waits for Start, so other objects' Awake can run
    /// first.
    /// </summary>
    public virtual void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Subscribes only when isTournament is set. OnDisable unsubscribes under the same flag, so the
    /// flag must not change while the object is enabled, or the handler stays attached.
    /// </summary>
    public override void OnEnable()
    {
        if (isTournament)
        {
            TSingleton<TournamentHandler>.Instance.OnTournamentEvent += OnTournamentEvent;
        }
        base.OnEnable();
    }

    public override void OnDisable()
    {
        if (isTournament)
        {
            TSingleton<TournamentHandler>.Instance.OnTournamentEvent -= OnTournamentEvent;
        }
        base.OnDisable();
    }

    /// <summary>
    /// Resets per-run statics, finds the Player, requests ads for the configured network, and then
    /// picks one mode branch. Special mode is checked first, then bossCampaign, then the
    /// non-endless event and campaign branches, and endless last.
    /// </summary>
    public virtual void Start()
    {
        // Clears the first 10 entries of the shared spaceship drop-turn table before a new run.
        for(int i = 0; i < 10; i++)
        {
            GAMESTATE.turnDropSpaceShip[i] =  0;
        }
        CheckAvaiableMini();
        // Needs a Player in the scene. If FindObjectOfType returns null, reading .gameObject
        // throws and the rest of Start does not run.
        player = FindObjectOfType<Player>().gameObject;
        countSave = 0;
        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();
        if (isTournament)
        {
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Tourmament);
        }
        checkGameOver = false;
        timeGameOver = 0.0f;
        ItemManager.checkDrop = false;
        ItemManager.statusFirstGame = false;
        ItemManager.isPassCampaign = false;
        // Random.Range with int arguments excludes the upper bound, so the roll falls between 0
        // and 99.
        percentDrop = UnityEngine.Random.Range(0, 100);
        // Update changes StartGame to Playing on the first frame, so StartGame lasts exactly one
        // frame.
        state = State.StartGame;
        //Load ads
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE)
        {
            Singleton<IronSourceManager>.Instance.LoadInterAd();
            Singleton<IronSourceManager>.Instance.LoadVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB)
        {
            Singleton<AdmobManager>.Instance.RequestInterstitial();
            Singleton<AdmobManager>.Instance.RequestRewardBasedVideo();
        }

        if (ItemManager.isSpecialMode)
        {

            if (ItemManager.isSpecialSkin)
            {
                fxSpecialSkin.SetActive(true);
            }
            else
            {
                fxSpecialMode.SetActive(true);
            }
            // The prefab name is built from levelSpecial; for example, 3 loads "LevelSpecial3".
            // Resources.Load returns null if no such asset exists, and Instantiate then fails.
            GameObject levelPrefab = (GameObject)Resources.Load("LevelSpecial"+ItemManager.levelSpecial);
            Instantiate(levelPrefab, Vector3.zero, Quaternion.identity);
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.SpecialMode);
        }
        else if (bossCampaign)
        {
            relifeInlevel = false;
            // For example, levelScene 8 with difficultLevelBoss 2 loads
            // "DataBossCampaign/LevelBoss8-2".
            GameObject levelPrefab = (GameObject)Resources.Load("DataBossCampaign/LevelBoss"+ GameManager.levelScene +"-"+ GameManager.difficultLevelBoss);
            Instantiate(levelPrefab, Vector3.zero, Quaternion.identity);
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.BossMode);
        }
        else if (!endless)
        {

            // Event runs reset goldMake to 0 because the event win and lose formulas read it back
            // later.
            if (isEvent)
            {
                relifeInlevel = false;
                goldMake = 0;
                GameObject levelPrefab = (GameObject)Resources.Load("DataEvent/Level" + GameManager.levelScene);
                Instantiate(levelPrefab, Vector3.zero, Quaternion.identity);
                Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Event);
            }
            else if (!isBossWorld)
            {
                relifeInlevel = false;
                // In the tutorial, Start returns here, which skips the campaign prefab and the
                // PlayMode analytics call.
                if (TSingleton<GameContext>.Instance.isTutorial) return;
                GameObject levelPrefab = (GameObject)Resources.Load("Level" + GameManager.levelScene);
                Instantiate(levelPrefab, Vector3.zero, Quaternion.identity);
                Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.Camgpaign);
            }
        }
        else
        {
            // Endless runs set the life counter and then start the waves 1 second later through
            // StartEndless.
            if (isTournament)
            {
                AchivermentManager.timeJoinTournament++;
                Singleton<AchivermentManager>.Instance.UpdateData();
                DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, (int)TypeTaskDaily.PLAY);
                // Tournament runs always start with 3 lives and ignore any saved endless game.
                endlessLife = 3;
            }
            else
            {
                // A SaveGame value of 0 means a fresh run. Any other value restores the lives and
                // save count written by SaveLife.
                if (PlayerPrefs.GetInt("SaveGame") == 0)
                {
                    endlessLife = 3;
                    countSave = 0;
                }
                else
                {
                    endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
                    countSave = PlayerPrefs.GetInt("CountSaveMe", 0);
                    Debug.Log(countSave);

                }
            }
            groupLife.UpdateLife(endlessLife);
            // Invoke finds the method by its name string, so renaming StartEndless breaks this
            // call without a compiler error.
            Invoke("StartEndless", 1f);
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.EndLess);
        }
    }

    /// <summary>
    /// Handles tournament events. If the pause dialog is open, it restores time scale, pause flag
    /// and volume, hides the dialog, and calls itself again from the hide callback. The result
    /// logic therefore only runs once the pause dialog is gone.
    /// </summary>
    void OnTournamentEvent(EventFireState tstate)
    {
        UIPause dialogpause = FindObjectOfType<UIPause>();

        if (dialogpause != null)
        {
            Time.timeScale = 1;
            ItemManager.isPause = false;
            AudioListener.volume = 1f;
            SingletonPopup<UIPause>.Instance.Hide(() =>
            {
                OnTournamentEvent(tstate);
            });
            return;
        }

        // Only StartReward is acted on. The match result is sent first, whether or not a dialog
        // follows.
        if (tstate == EventFireState.StartReward)
        {
            SendEndGameTournament();
            // For a living player, the controller is disabled and the end dialog is shown once.
            // Its confirm button loads the Tournament scene.
            if (!Player.Instance.IsDeath)
            {
                if (!endEvent)
                {                    
                    endEvent = true;
                    PlayerController.Instance.gameObject.SetActive(false);
                    showEndTournament = true;
                SingletonPopup<DialogConfirm>.Instance.Show("Tournament end!", null, () =>
                    {

                        Singleton<WaitScene>.Instance.LoadScene("Tournament");
                    });
                }

            }
            else
            {
                // For a dead player, whichever of the save-me or endless dialogs is open is closed
                // and replaced by the end dialog. If neither is open, no dialog is shown here.
                if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
                {
                    UIGameplay.instance.HideSaveMe();
                    showEndTournament = true;
                SingletonPopup<DialogConfirm>.Instance.Show("Tournament end!", null, () =>
                    {

                        Singleton<WaitScene>.Instance.LoadScene("Tournament");
                    });
                }
                else if (UIGameplay.instance.dialogEndless.activeInHierarchy)
                {
                    UIGameplay.instance.dialogEndless.SetActive(false);
                    showEndTournament = true;
                SingletonPopup<DialogConfirm>.Instance.Show("Tournament end!", null, () =>
                    {

                        Singleton<WaitScene>.Instance.LoadScene("Tournament");
                    });
                }


            }

            // Set even when no dialog was shown, so a later ShowEndLess for this tournament does
            // nothing.
            endEvent = true;           
        }

    }

    /// <summary>
    /// Starts the multiplayer waves only while the title object is visible. Hiding it keeps a
    /// second call from starting them again. DontLoadMulti blocks the start.
    /// </summary>
    public void StartMulti()
    {
        if (titleMulti.activeSelf && state != State.DontLoadMulti)
        {
            titleMulti.SetActive(false);
            LevelManager.Instance.StartEndless();
        }
    }
    /// <summary>
    /// Runs one second after Start in endless mode. Tournament and fresh runs start wave generation
    /// from the beginning; a saved run restores score, time, ship, power and items, then resumes
    /// from the saved wave.
    /// </summary>
    void StartEndless()
    {
        difficultLevelCampaign = 0; if (isTournament)
        {
            relifeInlevel = false;
            LevelManager.Instance.StartEndless();
        }
        else
        {
            if (PlayerPrefs.GetInt("SaveGame") == 0)
            {
                // A saved ship type of 9 sets the GUN10 endless flag before a fresh run.
                if(PlayerPrefs.GetInt("SaveTypeShip",0) == 9){
                   PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1);
                }
                LevelManager.Instance.StartEndless();
            }
            else
            {
                endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
                groupLife.UpdateLife(endlessLife);
                // Uses AddPoint, so the restored score lands on top of whatever the score already
                // holds.
                Score.Instance.AddPoint(PlayerPrefs.GetInt("SaveScore", 0));
                TimeController.Instance.timebonus = PlayerPrefs.GetInt("SaveTime", 0);
                Player.Instance.SetShip(PlayerPrefs.GetInt("SaveTypeShip", 0), PlayerPrefs.GetInt("SavePower", 0));
                // The save is cleared right after it is read, so it can be resumed only once.
                // Another SaveEndless call is needed to write it again.
                PlayerPrefs.SetInt("SaveGame", 0);
                if (PowerController.Instance != null)
                {
                    PowerController.Instance.UpdateText();
                }
                if (PlayerPrefs.GetInt("ActiveItemBoom", 0) == 1)
                {
                    ItemManager.activeBoom = true;
                }
                if (PlayerPrefs.GetInt("ActiveItemInvi", 0) == 1)
                {
                    ItemManager.activeInvi = true;
                }
                if (PlayerPrefs.GetInt("ActiveLife", 0) == 1)
                {
                    ItemManager.life = true;
                }
                LevelManager.Instance.StartFromSaveWave();
            }
        }
    }
    /// <summary>
    /// Returns 1 when no Player exists, otherwise the player's current power.
    /// </summary>
    public int GetLevelBullPlayer()
    {
        if (FindObjectOfType<Player>() == null)
        {
            return 1;
        }
        else
        {
            return Player.Instance.GetPower();
        }
    }

    /// <summary>
    /// Resumes play after a revive. It clears checkDelay and checkGameOver so the next death can
    /// run GameOver again. In endless mode the run continues with a single life.
    /// </summary>
    public void Relife()
    {
        uiGameplayController.ShowUiObj();
        uiGameplayController.PlayMusicBackground();
        GameManager.state = GameManager.State.Playing;
        player.SetActive(true);
        Player.Instance.Relife();
        if (endless)
        {
            endlessLife = 1;
            groupLife.UpdateLife(endlessLife);
        }
        // Marks the run as revived, so the event win/lose formulas and the campaign lose payout
        // take their relife branches.
        relifeInlevel = true;
        UbhTimer.Instance.Resume();
        checkDelay = false;
        checkGameOver = false;
    }

    public void EndRelife()
    {
    }

    /// <summary>
    /// Writes the endless snapshot that Start and StartEndless read back. It writes only when
    /// GetGameMode returns Endless, so tournament, event and PvP runs are never saved. If no Player
    /// exists, it returns without writing.
    /// </summary>
    public void SaveEndless()
    {
        if (FindObjectOfType<Player>() == null)
        {
            return;
        }

        if (GetGameMode() == GamePlayMode.Endless)
        {
            PlayerPrefs.SetInt("SaveScore", Score.Instance.score);
            PlayerPrefs.SetInt("SaveTime", TimeController.Instance.timebonus);
            PlayerPrefs.SetInt("SaveWave", LevelManager.Instance.GetWave());
            PlayerPrefs.SetInt("SaveNumOfWave", LevelManager.Instance.GetNumOfWave());
            PlayerPrefs.SetInt("SavePower", Player.Instance.GetPower());
            // SaveLife also refreshes the life display and stores the revive count.
            SaveLife();
            PlayerPrefs.SetInt("SaveTypeShip", Player.Instance.GetTypeShip());
            PlayerPrefs.SetInt("SaveGame", 1);
            PlayerPrefs.SetInt("ActiveItemBoom", ItemManager.activeBoom ? 1 : 0);
            PlayerPrefs.SetInt("ActiveItemInvi", ItemManager.activeInvi ? 1 : 0);
            PlayerPrefs.SetInt("ActiveLife", ItemManager.life ? 1 : 0);
        }
    }

    /// <summary>
    /// Decrements with no lower bound, so the counter can go below zero if it is called at 0.
    /// </summary>
    public void LoseLife()
    {
        endlessLife--;
    }

    /// <summary>
    /// Checks the flags in a fixed order and returns on the first match. For example, endless with
    /// isTournament returns Tournament. Campaign is the fallback when no flag matches, whatever
    /// isCampaign is.
    /// </summary>
    public GamePlayMode GetGameMode()
    {
        if (fourPvP || multiPlayer)
        {
            return GamePlayMode.PVP;
        }
        else if (bossCampaign)
        {
            return GamePlayMode.BossCampaign;
        }
        else if (isEvent)
        {
            return GamePlayMode.Event;
        }
        else if (isTournament)
        {
            return GamePlayMode.Tournament;
        }
        else if (isBossWorld)
        {
            return GamePlayMode.BossWorld;
        }
        else if (endless && !fourPvP && !multiPlayer && !bossCampaign && !isEvent && !isTournament)
        {
            return GamePlayMode.Endless;
        }
        else
            return GamePlayMode.Campaign;
    }

    /// <summary>
    /// Updates the life display when one is assigned, then stores lives and the revive count under
    /// the keys Start reads back.
    /// </summary>
    public void SaveLife()
    {
        if (groupLife != null)
            groupLife.UpdateLife(endlessLife);
        PlayerPrefs.SetInt("SaveLife", endlessLife);
        PlayerPrefs.SetInt("CountSaveMe", countSave);
    }

   

    public void HideHand()
    {
        if (hand != null)
        {
            hand.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Polling state machine. GameOver, WinMulti, LoseMulti and OutOfTime are called again on every
    /// frame their condition holds; their checkDelay guard makes only the first call act.
    /// </summary>
    public virtual void Update()
    {
        if (checkGameOver)
            timeGameOver += Time.deltaTime;

        if (state == State.StartGame)
        {
            state = State.Playing;
        }

        // Win is delayed 4.2 seconds after WaitWin begins. At 2.8 seconds, a countMove of 2 moves
        // to 3. At 4.2 seconds, state becomes Win so this block stops, and sec resets.
        if (state == State.WaitWin)
        {
            sec += Time.deltaTime;
            if(sec >= 2.8f && countMove==2)
            {
                countMove = 3;
            }
            if (sec >= 4.2f)
            {
                state = State.Win;
                Win();
                sec = 0;
            }
        }

        if (state == State.GameOver)
        {
            GameOver();
        }

        if (state == State.WinMulti)
        {
            WinMulti();
        }

        if (state == State.LoseMulti)
        {
            LoseMulti();
        }

        // Boss-world runs end once timebonus reaches 600. The check runs every frame after that,
        // and OutOfTime's guard keeps it to one action.
        if (isBossWorld && timeController.timebonus >= 600)
        {
            OutOfTime();
        }
    }

    /// <summary>
    /// Hides the pause button and tweens the player up to local Y 1500 over 2 seconds with an
    /// InQuad ease. The out-of-time dialog opens when the tween completes.
    /// </summary>
    void OutOfTime()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1;
            uiGameplayController.btnPause.gameObject.SetActive(false);
            checkDelay = true;
            Player.Instance.gameObject.transform.DOLocalMoveY(1500, 2).SetEase(Ease.InQuad).OnComplete(ShowOutOfTime);
        }
    }

    /// <summary>
    /// Opens the out-of-time dialog only if it is not already showing.
    /// </summary>
    void ShowOutOfTime()
    {
        if (!uiGameplayController.dialogOutOfTime.activeInHierarchy)
        {
            Time.timeScale = 1;
            uiGameplayController.HideUiObj();
            uiGameplayController.dialogOutOfTime.SetActive(true);
        }
    }
   
    /// <summary>
    /// Runs once per checkDelay cycle: it restores normal time, hides the pause button and shows
    /// the win result.
    /// </summary>
    void Win()
    {

        if (!checkDelay)
        {
            Time.timeScale = 1;
            uiGameplayController.btnPause.gameObject.SetActive(false);


            {
                ShowWin();
            }
            checkDelay = true;

        }



    }

    /// <summary>
    /// Works out and pays the win reward for the current mode, then shows the win dialog. Special
    /// mode only opens its own result panel. If dialogWin is already active, nothing happens. Boss
    /// campaign wins skip every reward branch and go straight to the dialog.
    /// </summary>
    void ShowWin()
    {

        // One-time analytics for the first campaign win of level 10. The eventFire key stops it
        // from firing again.
        if (levelScene == 10 && !bossCampaign && !isEvent && !isTournament && !endless && !fourPvP && !multiPlayer
            && PlayerPrefs.GetInt("eventFire",0) == 0 && !isBossWorld)
        {
            PlayerPrefs.SetInt("eventFire", 1);
            FirebaseAnalytics.LogEvent("Campaign_PassLevel_10");
        }

        if (ItemManager.isSpecialMode)
        {
            isWinSpecialMode = true;
            UIGameplay.instance.dialogSpecialResult.SetActive(true);
        }
        else if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            Time.timeScale = 1;
            uiGameplayController.HideUiObj();
            if (!bossCampaign)
            {


                if (isEvent)
                {
                    if (GameManager.levelScene != 20)
                    {
                        // The stored event level is the highest reached plus one; Mathf.Max keeps
                        // a replay of an older level from lowering it. This branch only records
                        // the amount in goldMake and does not call ShowGold.
                        goldMake = 10 * eventCoinPerWave[GameManager.levelScene - 1];
                        PlayerPrefs.SetInt("Level" + GAMESTATE.nameEvent, Mathf.Max(PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent, 0), GameManager.levelScene + 1));
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("PassAll" + GAMESTATE.nameEvent, 0) == 0)
                        {
                            PlayerPrefs.SetInt("PassAll" + GAMESTATE.nameEvent, 1);
                        }

                        if (!relifeInlevel)
                        {
                            goldMake = 10 * eventCoinPerWave[GameManager.levelScene - 1];
                        }
                        else
                        {
                            // After a revive, the amount already in goldMake is subtracted. For
                            // example, 10 × 5 = 50 with goldMake at 15 leaves 35.
                            goldMake = 10 * eventCoinPerWave[GameManager.levelScene - 1] - goldMake;
                        }
                    }
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isBossWorld)
                {
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else
                {
                    // A first clear means winning the level equal to the stored Level progress,
                    // below MAX_LEVEL. It unlocks the next level and pays 1000 + 100 per prior
                    // level.
                    if (GameManager.levelScene == PlayerPrefs.GetInt("Level", 1) && GameManager.levelScene < SyncDataUtil.MAX_LEVEL)
                    {
                        PlayerPrefs.SetInt("PassCampaign" + GameManager.levelScene, 1);
                        PlayerPrefs.SetInt("Level", GameManager.levelScene + 1);
                        Singleton<AnalysticManager>.Instance.SetLevelProperties();
                        ItemManager.statusFirstGame = true;
                        // Example for level 8 at VIP 3 or lower: 1000 + 700 = 1700, plus 20
                        // because 8 is a boss level, gives 1720. With the golden subscription this
                        // becomes 2064, and x2Gold doubles that to 4128.
                        goldMake = 1000 + 100 * (GameManager.levelScene - 1);
                        // Every fourth level is a boss level. Clearing one records it as the
                        // latest boss level and refreshes ItemManager's boss values.
                        if (GameManager.levelScene % 4 == 0)
                        {
                            PlayerPrefs.SetInt("LevelBoss", GameManager.levelScene);
                            PlayerPrefs.SetInt("LevelBossSee", GameManager.levelScene);
                            Singleton<ItemManager>.Instance.UpdateValueBoss();
                            if (ItemManager.vip > 3)
                            {
                                goldMake += 100;
                            }
                            else
                            {
                                goldMake += 20;
                            }
                        }



                        if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
                        {
                            goldMake = (int)(goldMake * 1.2f);
                        }

                        if (PlayerPrefs.GetInt("x2Gold") == 1)
                        {
                            goldMake = 2 * goldMake;
                        }


                        StartCoroutine(ShowGold(goldMake));

                        // Achievement, analytics and Facebook level events are skipped during the
                        // tutorial.
                        if (levelScene < SyncDataUtil.MAX_LEVEL && !bossCampaign && !TSingleton<GameContext>.Instance.isTutorial)
                        {
                            AchivermentManager.levelPassCampaignMode++;
                            Singleton<AchivermentManager>.Instance.UpdateData();
                            if (levelScene == 10)
                            {
                                FirebaseAnalytics.LogEvent("Campaign_WIN_LV_" + GameManager.levelScene + "_" + difficultLevelCampaign, "Android:" +
                                    GameManager.levelScene, null);
                            }
                            Singleton<AnalysticManager>.Instance.WinCamPaign((LevelCaimpaign)difficultLevelCampaign, GameManager.levelScene, PlayerController.Instance.typeBull);
                            // LevelStuck holds the first level not yet cleared. ShowLose adds to
                            // TotalTurn for each loss on it. The first win reports that count,
                            // resets it and moves LevelStuck on.
                            if (PlayerPrefs.GetInt("LevelStuck", 1) == GameManager.levelScene)
                            {
                                int totalTurn = PlayerPrefs.GetInt("TotalTurn", 0);
                                PlayerPrefs.SetInt("TotalTurn", 0);
                                Singleton<AnalysticManager>.Instance.FirstTimeLevelWin(GameManager.levelScene, totalTurn);
                                PlayerPrefs.SetInt("LevelStuck", PlayerPrefs.GetInt("LevelStuck", 1) + 1);

                                if (levelScene % 4 == 0)
                                {
                                    Debug.Log("vào đấy không");
                                    firstWinLevelBoss = true;
                                }
                            }
                            GAMESTATE.lastLoseLevel = 0;
                            var parameters = new Dictionary<string, object>();
                            parameters["fb_content_id"] = "Campaign";
                            parameters["fb_level"] = AchivermentManager.levelPassCampaignMode;
                            SingletonGame<FBManager>.Instance.PutEventFB("fb_mobile_level_achieved", 1, parameters);

                        }
                        ItemManager.isPassCampaign = true;
                    }
                    else
                    {
                        // Replay of an already unlocked level. If the difficulty stored in
                        // PassCampaign equals the one just played, it advances by one, capped at
                        // 3, and pays the larger reward. Otherwise the base amount is ten times
                        // smaller.
                        if (PlayerPrefs.GetInt("PassCampaign" + GameManager.levelScene, 1) == difficultLevelCampaign)
                        {
                            int capNext = difficultLevelCampaign + 1;
                            if (capNext > 3)
                            {
                                capNext = 3;
                            }
                            PlayerPrefs.SetInt("PassCampaign" + GameManager.levelScene, capNext);
                            if (GameManager.levelScene < 41)
                            {
                                // Example: level 12, wave 10, difficulty 1 gives 2100 + 21 × 10 =
                                // 2310. Multiplied by 1.25 this is 2887, plus 20 for a boss level,
                                // so 2907 before x2Gold and the subscription.
                                goldMake = (levelScene + 9) * 100;
                            }
                            else
                            {
                                // From level 41 on, the base grows with half the level, using
                                // integer division. For example, level 50 gives (25 + 30) × 100 =
                                // 5500.
                                goldMake = (GameManager.levelScene / 2 + 30) * 100;
                            }
                            goldMake += (9 + GameManager.levelScene) * LevelManager.Instance.GetWave();
                            goldMake = (int)(goldMake * (1f + difficultLevelCampaign * 0.25f));
                            if (GameManager.levelScene % 4 == 0)
                            {
                                if (ItemManager.vip > 3)
                                {
                                    goldMake += 100;
                                }
                                else
                                {
                                    goldMake += 20;
                                }
                            }
                            
                            if (PlayerPrefs.GetInt("x2Gold") == 1)
                            {
                                goldMake = 2 * goldMake;
                            }

                            if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
                            {
                                goldMake = (int)(goldMake * 1.2f);
                            }

                            StartCoroutine(ShowGold(goldMake));
                        }
                        else
                        {
                            if (GameManager.levelScene < 41)
                            {
                                // Example: level 3, wave 5, difficulty 0 gives 120 + 12 × 5 = 180.
                                goldMake = (levelScene + 9) * 10;
                            }
                            else
                            {
                                goldMake = (GameManager.levelScene / 2 + 30) * 10;
                            }
                            goldMake += (9 + GameManager.levelScene) * LevelManager.Instance.GetWave();
                            goldMake = (int)(goldMake * (1f + difficultLevelCampaign * 0.25f));
                            if (GameManager.levelScene % 4 == 0)
                            {
                                if (ItemManager.vip > 3)
                                {
                                    goldMake += 100;
                                }
                                else
                                {
                                    goldMake += 20;
                                }
                            }
                            if (PlayerPrefs.GetInt("x2Gold") == 1)
                            {
                                goldMake = 2 * goldMake;
                            }
                            // Level 0 is the trial level. It goes to EndTrial and returns before
                            // the item reset and the win dialog.
                            if (GameManager.levelScene == 0)
                            {
                                StartCoroutine(EndTrial());
                                ItemManager.startShip = 0;
                                return;
                            }

                            if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
                            {
                                goldMake = (int)(goldMake * 1.2f);
                            }

                            StartCoroutine(ShowGold(goldMake));
                        }
                        if (levelScene == 10)
                        {
                            FirebaseAnalytics.LogEvent("Campaign_WIN_LV_" + GameManager.levelScene + "_" + difficultLevelCampaign, "Android:" +
                                    GameManager.levelScene, null);
                        }
                        Singleton<AnalysticManager>.Instance.WinCamPaign((LevelCaimpaign)difficultLevelCampaign, GameManager.levelScene, PlayerController.Instance.typeBull);
                        GAMESTATE.lastLoseLevel = 0;
                    }
                    // Run-only boosts are cleared after any campaign win, so the next level starts
                    // without them.
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                    DailyTaskManager.UpdateData(goldMake, 0, 0, 0);
                }

            }
            uiGameplayController.fxWin.SetActive(true);
            uiGameplayController.dialogWin.SetActive(true);
        }
    }

    /// <summary>
    /// Credits the gold at once. The 1-second wait afterwards does nothing more.
    /// </summary>
    IEnumerator ShowGold(int goldUp)
    {
        Singleton<GoldInapp>.Instance.UpdateGold(goldUp, CollectGold.Campaign);
        yield return new WaitForSeconds(1f);

    }
    /// <summary>
    /// After a 1.5-second wait in scaled time, it reloads spaceship skins 1 to 8 from their
    /// SkinActive keys, hides float ads and loads the Upgrade scene.
    /// </summary>
    IEnumerator EndTrial()
    {
        yield return new WaitForSeconds(1.5f);
        ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
        ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
        ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
        ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
        ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
        ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
        ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
        ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);

        ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds();

        Singleton<WaitScene>.Instance.LoadScene("Upgrade");
    }

    /// <summary>
    /// Shows the gold-up animation 0.1 seconds later. Whether it also credits gold depends on
    /// ShowGoldUp.
    /// </summary>
    IEnumerator GoldUp(int gold)
    {
        yield return new WaitForSeconds(.1f);
        Singleton<GoldInapp>.Instance.ShowGoldUp(gold);
    }

    /// <summary>
    /// Recursive triangular number: n + (n - 1) + … + 1, and 0 for n ≤ 0. For example, 4 gives 10.
    /// The recursion depth equals n.
    /// </summary>
    int GetSumDown(int n)
    {
        if (n <= 0)
            return 0;
        return GetSumDown(n - 1) + n;
    }

    void SendEndGameTournament()
    {
        // Formats timebonus as zero-padded minutes and seconds. For example, 125 gives "02:05";
        // 100 minutes or more gives three minute digits.
        string time = ((TimeController.Instance.timebonus/60 < 10) ? (0+"" + TimeController.Instance.timebonus/60) : (TimeController.Instance.timebonus/60 + "")) + ":" +
            ((TimeController.Instance.timebonus%60 < 10 ? (0+"" + TimeController.Instance.timebonus%60) : (TimeController.Instance.timebonus%60 + "")));

        // The wave result is sent to the server only if HackChecker does not flag the player.
        // Either way checkUpdate ends up true: on the server callback, or at once when flagged.
        HackChecker.instance.CheckTournamentResult(LevelManager.Instance.GetWave());
          
        if(!HackChecker.isHacker)
        {
            TSingleton<TournamentHandler>.Instance.SendUserMatchInfo(LevelManager.Instance.GetWave(), time, () =>
            {
                TSingleton<TournamentHandler>.Instance.checkUpdate = true;
            });
        }
        else
        {
            TSingleton<TournamentHandler>.Instance.checkUpdate = true;
        }
        

        // Keeps the best tournament wave reached on this device.
        if (LevelManager.Instance.GetWave() > PlayerPrefs.GetInt("HighWaveTournament", 0))
        {
            PlayerPrefs.SetInt("HighWaveTournament", LevelManager.Instance.GetWave());
        }
    }
    /// <summary>
    /// Set when the tournament end dialog replaces the death flow. GameOver checks it so
    /// ShowEndLess is not reached afterwards.
    /// </summary>
    bool showEndTournament = false;
    /// <summary>
    /// Shows the endless or tournament result. Tournament runs send their result unless the end
    /// event already did. Plain endless runs clear the save, pay wave gold, and update
    /// achievements, daily tasks and analytics.
    /// </summary>
    public void ShowEndLess()
    {
        if (isTournament && endEvent) return;

        if (!uiGameplayController.dialogEndless.activeInHierarchy)
        {
            Time.timeScale = 1;
            checkGameOver = true;
            TSingleton<TournamentHandler>.Instance.checkUpdate = false;
            if (isTournament)
            {
                if (!endEvent)
                {
                    SendEndGameTournament();
                }
                uiGameplayController.dialogEndless.SetActive(true);
                uiGameplayController.HideUiObj();
            }
            else
            {
                uiGameplayController.HideUiObj();
                PlayerPrefs.SetInt("SaveGame", 0);
                // Example: wave 12 gives 10 × 12 + 2 × GetSumDown(11) = 120 + 132 = 252. A VIP
                // tier of 3 or lower adds 20 × (12 / 10) = 20, for 272.
                goldMake = 10 * LevelManager.Instance.GetWave() + 2 * GetSumDown(LevelManager.Instance.GetWave() - 1);
                if (ItemManager.vip > 3)
                {
                    goldMake += 100 * (LevelManager.Instance.GetWave() / 10);
                }
                else
                {
                    goldMake += 20 * (LevelManager.Instance.GetWave() / 10);
                }
                if (PlayerPrefs.GetInt("x2Gold") == 1)
                {
                    goldMake = 2 * goldMake;
                }

                StartCoroutine(ShowGold(goldMake));
                AchivermentManager.timesPlayEndless++;
                if (AchivermentManager.maxWavePassEndless < LevelManager.Instance.GetWave())
                {
                    AchivermentManager.maxWavePassEndless = LevelManager.Instance.GetWave();
                    Singleton<AchivermentManager>.Instance.UpdateData();
                }
                DailyTaskManager.UpdateData(0, goldMake, 0, 0);
                Singleton<AnalysticManager>.Instance.EndLess(LevelManager.Instance.GetWave());
                uiGameplayController.dialogEndless.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows the lose result. Special mode only opens its result panel. Otherwise the body runs
    /// only if dialogLose is not active: it pays per-mode consolation gold, clears boosts, records
    /// analytics, and opens the lose dialog unless the trial level returns early.
    /// </summary>
    public void ShowLose()
    {
        if (ItemManager.isSpecialMode)
        {
            isWinSpecialMode = false;
            UIGameplay.instance.dialogSpecialResult.SetActive(true);
        }
        else if (!UIGameplay.instance.dialogLose.activeInHierarchy)
        {
            goldMake = 0;
            Time.timeScale = 1;
            checkGameOver = true;
            UIGameplay.instance.HideUiObj();
            if (!bossCampaign)
            {
                if (isEvent)
                {
                    if (!relifeInlevel)
                    {
                        // Example: event level 5 lost at wave 7 gives (7 - 1) × 2 = 12. This
                        // branch stores the amount in goldMake without calling ShowGold.
                        goldMake = (LevelManager.Instance.GetWave() - 1) * eventCoinPerWave[GameManager.levelScene - 1];
                    }
                    else
                    {
                        goldMake = (LevelManager.Instance.GetWave() - 1) * eventCoinPerWave[GameManager.levelScene - 1] - goldMake;
                    }
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else if (isBossWorld)
                {
                    ItemManager.statusFirstGame = true;
                    ItemManager.startShip = 0;
                    ItemManager.activeBoom = false;
                    ItemManager.activeInvi = false;
                    ItemManager.life = false;
                }
                else
                {
                    // On a boss level, reaching the boss wave (wave 10, or wave 9 on level 4)
                    // records the boss as seen if the player's boss level is still lower.
                    if (GameManager.levelScene % 4 == 0)
                    {
                        if (LevelManager.Instance.GetWave() == 10 || (LevelManager.Instance.GetWave() == 9 && GameManager.levelScene == 4))
                        {
                            if (ItemManager.lvBoss < GameManager.levelScene)
                            {
                                PlayerPrefs.SetInt("LevelBossSee", GameManager.levelScene);
                                Singleton<ItemManager>.Instance.UpdateValueBoss();
                            }
                        }

                    }

                    ItemManager.powerUp = false;
                    ItemManager.superPower = false;
                    ItemManager.life = false;
                    ItemManager.startShip = 0;

                    if (GameManager.levelScene == 0)
                    {
                        StartCoroutine(EndTrial());
                        ItemManager.startShip = 0;
                        return;
                    }

                    // Campaign loss gold is paid per cleared wave. Example: level 5 lost at wave 7
                    // gives (10 + 5) * 6 = 90, and 108 under the golden subscription.
                    int toGive = (10 + levelScene) * (LevelManager.Instance.GetWave() - 1);
                    if (PlayerPrefs.GetInt("x2Gold") == 1)
                    {
                        toGive = 2 * toGive;
                    }
                    if (PlayerPrefs.GetInt("Golden_Subscription") == 1)
                    {
                        toGive = (int)(toGive * 1.2f);
                    }
                    if (!relifeInlevel)
                    {
                        StartCoroutine(ShowGold(toGive));
                    }
                    else
                    {
                        StartCoroutine(ShowGold(toGive - goldMake));
                    }

                    goldMake = toGive;


                    DailyTaskManager.UpdateData(goldMake, 0, 0, 0);
                    Singleton<AnalysticManager>.Instance.LoseCamPaign((LevelCaimpaign)difficultLevelCampaign, GameManager.levelScene);
                    // Losses count towards TotalTurn only on the level the player has not yet
                    // cleared.
                    int stuckLevel = PlayerPrefs.GetInt("LevelStuck", 1);
                    if (stuckLevel == GameManager.levelScene)
                    {
                        PlayerPrefs.SetInt("TotalTurn", PlayerPrefs.GetInt("TotalTurn", 0) + 1);
                    }
                    // Remembers which level was lost; the win paths reset it to 0.
                    GAMESTATE.lastLoseLevel = GameManager.levelScene;
                }
            }
            uiGameplayController.fxLose.SetActive(true);
            UIGameplay.instance.dialogLose.SetActive(true);
        }
    }

    /// <summary>
    /// Runs once per death. It increments countSave and compares it with a revive limit based on
    /// VIP tier: 4 at VIP 12+, 3 at VIP 5+, otherwise 2, plus 1 while a campaign boss is active.
    /// Within the limit, the save-me dialog opens. Otherwise the endless or lose result is shown.
    /// </summary>
    void GameOver()
    {
        if (!checkDelay)
        {
            Time.timeScale = 1;
            UbhTimer.Instance.Pause();
            int reviveLimit = 0;
            countSave++;
            if (ItemManager.vip >= 12)
            {
                reviveLimit = 4;
            }
            else if (ItemManager.vip >= 5)
            {
                reviveLimit = 3;
            }
            else
            {
                reviveLimit = 2;
            }
            if (isCampaign && NameBossView.Instance.levelBossNow != 0)
            {
                reviveLimit++;
            }
            Debug.Log(countSave);
            Debug.Log(reviveLimit);
            // Example for VIP 0 outside a boss: deaths 1 and 2 offer a revive, and death 3 ends
            // the run. Level 0 and boss-world runs never offer one.
            if (countSave <= reviveLimit && levelScene != 0 && !isBossWorld)
            {
                // On the last allowed revive against a campaign boss, the boss level is recorded
                // and the boss revive flag is set once.
                if (!uiGameplayController.isShowReviveBoss && isCampaign && NameBossView.Instance.levelBossNow != 0 && countSave == reviveLimit)
                {
                    dieByBossCampaign = NameBossView.Instance.levelBossNow;
                    Debug.Log("dieByBossCampaign:" + dieByBossCampaign);
                    uiGameplayController.isShowReviveBoss = true;
                }
                UIGameplay.instance.ShowSaveMe();
            }
            else
            {
                if (endless)
                {
                    // If the tournament end dialog already took over, the endless result screen is
                    // not shown.
                    if (isTournament && showEndTournament) return;
                    ShowEndLess();
                }
                else
                {
                    ShowLose();
                }
            }
            UIGameplay.instance.btnPause.gameObject.SetActive(false);
            checkDelay = true;
        }
    }

    /// <summary>
    /// Grants one crystal when CheckDropCrystal passes and counts the drop under a mode-specific
    /// PlayerPrefs key, which the check later compares with its cap. The tutorial and level 0
    /// return early. Otherwise percentDrop is re-rolled whether or not a crystal dropped.
    /// </summary>
    public void DropCrystal()
    {
        if (TSingleton<GameContext>.Instance.isTutorial) return;
        if (GameManager.levelScene == 0) return;
        if (CheckDropCrystal())
        {
            DropCrystalView.Instance.Show();
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.BossMode);
            if (bossCampaign)
            {
                // The key joins boss difficulty and level without a separator. For example,
                // difficulty 2 on level 8 gives "CrystalDrop28".
                PlayerPrefs.SetInt("CrystalDrop" + difficultLevelBoss + "" + levelScene, PlayerPrefs.GetInt("CrystalDrop" + difficultLevelBoss + "" + levelScene, 0) + 1);
            }
            else
            {
                if (multiPlayer)
                {
                    // For example, boss type 1 at wave 10 gives 10 / 5 × 4 = 8, so the key is
                    // "CrystalDrop18".
                    PlayerPrefs.SetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + LevelManager.Instance.GetWave() / 5 * 4, PlayerPrefs.GetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + LevelManager.Instance.GetWave() / 5 * 4, 0) + 1);

                }
                else
                {
                    if (endless)
                    {

                        // For example, wave 25 gives 25 / 10 × 4 = 8, so the key is
                        // "CrystalDrop18". Campaign difficulty 0 on level 8 builds the same
                        // string, so the two share one counter.
                        PlayerPrefs.SetInt("CrystalDrop1" + LevelManager.Instance.GetWave() / 10 * 4, PlayerPrefs.GetInt("CrystalDrop1" + LevelManager.Instance.GetWave() / 10 * 4, 0) + 1);
                    }
                    else
                    {
                        if (fourPvP)
                        {
                            PlayerPrefs.SetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + NameBossView.Instance.levelBossNow * 4, PlayerPrefs.GetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + NameBossView.Instance.levelBossNow * 4, 0) + 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("CrystalDrop" + (difficultLevelCampaign + 1) + "" + levelScene, PlayerPrefs.GetInt("CrystalDrop" + (difficultLevelCampaign + 1) + "" + levelScene, 0) + 1);
                        }

                    }
                }
            }
        }
        percentDrop = UnityEngine.Random.Range(0, 100);
    }

    /// <summary>
    /// Decides a crystal drop in two steps: a percentage gate on percentDrop, then a cap from
    /// SyncDataUtil.maxValueCr on the stored drop count for the current key. The
    /// Crystal_Subcription ×1.5 factor applies only to boss campaign thresholds.
    /// </summary>
    public bool CheckDropCrystal()
    {
        float plus = 1;
        if (PlayerPrefs.GetInt("Crystal_Subcription", 0) == 1)
        {
            plus = 1.5f;
        }
        if (bossCampaign)
        {
            // For example, boss difficulty 1 with the subscription has a threshold of 30, so rolls
            // 0 to 29 pass.
            if (GameManager.difficultLevelBoss == 1 && percentDrop >= 20*plus)
            {
                return false;
            }
            if (GameManager.difficultLevelBoss == 2 && percentDrop >= 30*plus)
            {
                return false;
            }
            if (GameManager.difficultLevelBoss == 3 && percentDrop >= 40 * plus)
            {
                return false;
            }
            // The cap index is levelScene / 4 - 1; for example, level 8 reads entry 1.
            if (PlayerPrefs.GetInt("CrystalDrop" + GameManager.difficultLevelBoss + "" + GameManager.levelScene, 0) >= SyncDataUtil.maxValueCr[GameManager.levelScene / 4 - 1])
            {
                return false;
            }
            return true;
        }
        else
        {
            if (multiPlayer)
            {
                if (NameBossView.Instance.typeBossNow == 1 && percentDrop >= 20)
                {
                    return false;
                }
                if (NameBossView.Instance.typeBossNow == 2 && percentDrop >= 30)
                {
                    return false;
                }
                if (NameBossView.Instance.typeBossNow == 3 && percentDrop >= 40)
                {
                    return false;
                }
                // Multiplayer uses one cap entry per 5 waves; for example, wave 10 reads entry 1.
                if (PlayerPrefs.GetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + LevelManager.Instance.GetWave() / 5 * 4, 0) >= SyncDataUtil.maxValueCr[LevelManager.Instance.GetWave() / 5 - 1])
                {
                    return false;
                }
                return true;
            }
            else
            {
                if (endless)
                {
                    // Only a difficultLevelCampaign of 1 applies the 30% roll. Any other value
                    // skips the percentage gate.
                    if (difficultLevelCampaign == 1 && percentDrop >= 30)
                    {
                        return false;
                    }
                    // Waves below 10 give index -1. That falls outside the bounds check, so no
                    // crystal drops. For example, wave 25 reads entry 1.
                    int indexMaxCr = LevelManager.Instance.GetWave() / 10 - 1;

                    if ((SyncDataUtil.maxValueCr.Length > indexMaxCr) && indexMaxCr >= 0)
                    {
                        if (PlayerPrefs.GetInt("CrystalDrop1" + LevelManager.Instance.GetWave() / 10 * 4, 0) >= SyncDataUtil.maxValueCr[indexMaxCr])
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (fourPvP)
                    {
                        if (NameBossView.Instance.typeBossNow == 1 && percentDrop >= 20)
                        {
                            return false;
                        }
                        if (NameBossView.Instance.typeBossNow == 2 && percentDrop >= 30)
                        {
                            return false;
                        }
                        if (NameBossView.Instance.typeBossNow == 3 && percentDrop >= 40)
                        {
                            return false;
                        }
                        // For 4-player games, the cap is indexed by the current boss level minus
                        // 1.
                        if (PlayerPrefs.GetInt("CrystalDrop" + NameBossView.Instance.typeBossNow + "" + NameBossView.Instance.levelBossNow * 4, 0) >= SyncDataUtil.maxValueCr[NameBossView.Instance.levelBossNow - 1])
                        {
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        // Campaign difficulties 0, 1 and 2 pass on rolls below 20, 30 and 40; for
                        // example, difficulty 1 passes on 0 to 29. Other values skip the roll.
                        if (difficultLevelCampaign == 0 && percentDrop >= 20)
                        {
                            return false;
                        }
                        if (difficultLevelCampaign == 1 && percentDrop >= 30)
                        {
                            return false;
                        }
                        if (difficultLevelCampaign == 2 && percentDrop >= 40)
                        {
                            return false;
                        }
                        if (PlayerPrefs.GetInt("CrystalDrop" + (difficultLevelCampaign + 1) + "" + GameManager.levelScene, 0) >= SyncDataUtil.maxValueCr[GameManager.levelScene / 4 - 1])
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
        }
    }





    /// <summary>
    /// Moves to WinMulti only if no multiplayer result is set yet, so the first of win or lose
    /// sticks. Update then calls WinMulti.
    /// </summary>
    public void ShowWinMulti()
    {
        if (state == State.WinMulti || state == State.LoseMulti || state == State.DontLoadMulti)
        {
            return;
        }
        else
        {
            state = State.WinMulti;
        }

    }

    /// <summary>
    /// Same first-result-wins guard as ShowWinMulti, for a loss.
    /// </summary>
    public void ShowLoseMulti()
    {
        if (state == State.WinMulti || state == State.LoseMulti || state == State.DontLoadMulti)
        {
            return;
        }
        else
        {
            state = State.LoseMulti;
        }
    }

    /// <summary>
    /// Opens the victory screen 2 seconds later through Invoke by method name. checkDelay keeps the
    /// per-frame Update calls from scheduling it twice.
    /// </summary>
    public void WinMulti()
    {
        if (!checkDelay)
        {
            Invoke("ShowVictoryMulti", 2f);
            checkDelay = true;
        }
    }

    /// <summary>
    /// Pays double the bet, in crystals or gold depending on the bet type of the given config.
    /// </summary>
    void UpdateWinGoldOrCrystal(PvPGameConfig config)
    {
        if (config.betType == BetType.Crystal)
            Singleton<GoldInapp>.Instance.UpdateCrystal(2 * config.bet, CollectCrystal.PvP);
        else
            Singleton<GoldInapp>.Instance.UpdateGold(2 * config.bet, CollectGold.PvP);
    }

    /// <summary>
    /// Two-player victory. It pays wave gold plus the doubled bet, adds rank points, and updates
    /// win counters and the win percentage, then sends the updated player data to the PvP flow
    /// handler.
    /// </summary>
    public void ShowVictoryMulti()
    {
        checkDelay = true;
        if (!uiGameplayController.dialogWin.activeInHierarchy)
        {
            uiGameplayController.fxWin.SetActive(true);
            uiGameplayController.dialogWin.SetActive(true);
            // Example: wave 11 gives 10 × 10 + 3 × GetSumDown(10) = 100 + 165 = 265. A VIP tier of
            // 3 or lower adds 20 × (11 / 10) = 20, for 285. A gold bet of 50 then adds 100, for
            // 385.
            int toGive = 10 * (LevelManager.Instance.GetWave() - 1) + 3 * GetSumDown(LevelManager.Instance.GetWave() - 1);
            if (ItemManager.vip > 3)
            {
                toGive += 100 * (LevelManager.Instance.GetWave() / 10);
            }
            else
            {
                toGive += 20 * (LevelManager.Instance.GetWave() / 10);
            }
            // Only wave 0 makes the sum negative (10 × -1 = -10), which is raised to 0.
            if (toGive < 0)
            {
                toGive = 0;
            }
            goldAddMulti = toGive;

            PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;

            // A crystal bet is paid directly as crystals; a gold bet is folded into the shown gold
            // total.
            if (config.betType == BetType.Crystal)
            {
                Singleton<GoldInapp>.Instance.UpdateCrystal(2 * config.bet, CollectCrystal.PvP);
            }
            else
                toGive += config.bet * 2;

            int rankPoint = PlayerPrefs.GetInt("RankPoint", 0);
            rankPoint += RoomManager.winPointEnd;
            PlayerPrefs.SetInt("RankPoint", rankPoint);
            DailyTaskManager.UpdateData(0, 0, 0, toGive);
            StartCoroutine(GoldUp(toGive));
            uiGameplayController.HideUiObj();
            if (player != null)
            {
                player.SetActive(false);
            }
            PlayerPrefs.SetInt("WinMulti2", PlayerPrefs.GetInt("WinMulti2", 0) + 1);
            PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(MAX_PLAYER.PVP2);
            
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
            DailyQuestManager.UpdateData(rankPoint, TypeDailyQuest.PVP, (int)TypeTaskDaily.RANK_POINT);
            ItemManager.loadSuccess = false;
            ItemManager.peerLoadSuccess = false;
            Singleton<AnalysticManager>.Instance.WinPVP(TypePvP.PVP2, config.bet);
        }
    }

    /// <summary>
    /// Pauses UbhTimer and opens the defeat screen 2 seconds later. checkDelay makes it schedule
    /// once.
    /// </summary>
    public void LoseMulti()
    {
        if (!checkDelay)
        {
            UbhTimer.Instance.Pause();
            Invoke("ShowFailMulti", 2f);
            checkDelay = true;
        }
    }

    /// <summary>
    /// Two-player defeat. It pays the same wave gold formula as a win but no bet, and subtracts
    /// rank points, never going below zero.
    /// </summary>
    public void ShowFailMulti()
    {
        checkDelay = true;
        if (!uiGameplayController.dialogLose.activeInHierarchy)
        {
            uiGameplayController.fxLose.SetActive(true);
            uiGameplayController.dialogLose.SetActive(true);
            int toGive = 10 * (LevelManager.Instance.GetWave() - 1) + 3 * GetSumDown(LevelManager.Instance.GetWave() - 1);
            if (ItemManager.vip > 3)
            {
                toGive += 100 * (LevelManager.Instance.GetWave() / 10);
            }
            else
            {
                toGive += 20 * (LevelManager.Instance.GetWave() / 10);
            }
            if (toGive < 0)
            {
                toGive = 0;
            }

            int rankPoint = PlayerPrefs.GetInt("RankPoint", 0);
            rankPoint -= RoomManager.losePointEnd;

            if (rankPoint < 0)
            {
                rankPoint = 0;
            }
            PlayerPrefs.SetInt("RankPoint", rankPoint);
            DailyTaskManager.UpdateData(0, 0, 0, toGive);
            StartCoroutine(GoldUp(toGive));
            uiGameplayController.HideUiObj();
            ItemManager.loadSuccess = false;
            ItemManager.peerLoadSuccess = false;
            PlayerPrefs.SetInt("LoseMulti2", PlayerPrefs.GetInt("LoseMulti2", 0) + 1);
            
            PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(MAX_PLAYER.PVP2);
            Singleton<AnalysticManager>.Instance.LosePVP(TypePvP.PVP2, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
        }
    }

    /// <summary>
    /// Four-player defeat. It runs once, guarded by the result state and checkDelay. The VIP bonus
    /// counts per 5 waves instead of 10; for example, wave 11 adds 20 × 2 = 40.
    /// </summary>
    public void ShowLosePvP4Player()
    {
        if (state != State.Win4Pvp && state != State.Lose4PvP)
        {
            if (!checkDelay)
            {
                checkDelay = true;
                state = State.Lose4PvP;
                uiGameplayController.fxLose.SetActive(true);
                uiGameplayController.dialogLose.SetActive(true);
                int toGive = 10 * (LevelManager.Instance.GetWave() - 1) + 3 * GetSumDown(LevelManager.Instance.GetWave() - 1);
                if (ItemManager.vip > 3)
                {
                    toGive += 100 * (LevelManager.Instance.GetWave() / 5);
                }
                else
                {
                    toGive += 20 * (LevelManager.Instance.GetWave() / 5);
                }
                if (toGive < 0)
                {
                    toGive = 0;
                }
                goldAddMulti = toGive;
                int rankPoint = PlayerPrefs.GetInt("RankPoint", 0);
                rankPoint -= RoomManager.losePointEnd;
                if (rankPoint < 0)
                {
                    rankPoint = 0;
                }
                PlayerPrefs.SetInt("RankPoint", rankPoint);
                StartCoroutine(GoldUp(toGive));
                uiGameplayController.HideUiObj();
                ItemManager.loadSuccess = false;
                PlayerPrefs.SetInt("LoseMulti4", PlayerPrefs.GetInt("LoseMulti4", 0) + 1);
                PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(MAX_PLAYER.PVP4);
                Singleton<AnalysticManager>.Instance.LosePVP(TypePvP.PVP4, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
            }
        }
    }
    /// <summary>
    /// Four-player victory. The bet is multiplied by maxPlayer; for example, a bet of 100 with 4
    /// players pays 400. With a crystal bet, wave gold is stored in goldAddMulti but GoldUp is not
    /// called.
    /// </summary>
    public void ShowWinPvP4Player()
    {
        if (state != State.Win4Pvp && state != State.Lose4PvP)
        {
            if (!checkDelay)
            {
                checkDelay = true;
                state = State.Win4Pvp;
                uiGameplayController.fxWin.SetActive(true);
                uiGameplayController.dialogWin.SetActive(true);
                int toGive = 10 * (LevelManager.Instance.GetWave() - 1) + 3 * GetSumDown(LevelManager.Instance.GetWave() - 1);
                if (ItemManager.vip > 3)
                {
                    toGive += 100 * (LevelManager.Instance.GetWave() / 5);
                }
                else
                {
                    toGive += 20 * (LevelManager.Instance.GetWave() / 5);
                }
                goldAddMulti = toGive;

                PvPGameConfig config = TSingleton<PvPGameFlowHandler>.Instance.Config;

                if (config.betType == BetType.Crystal)
                {
                    Singleton<GoldInapp>.Instance.UpdateCrystal((config.bet * config.maxPlayer), CollectCrystal.PvP);
                }
                else
                {
                    toGive += config.bet * config.maxPlayer;
                    if (toGive < 0)
                    {
                        toGive = 0;
                    }
                    StartCoroutine(GoldUp(toGive));
                    DailyTaskManager.UpdateData(0, 0, 0, toGive);
                }
                int rankPoint = PlayerPrefs.GetInt("RankPoint", 0);
                rankPoint += RoomManager.winPointEnd;
                // The quest gets the new rank total before it is saved; both use the same local
                // value.
                DailyQuestManager.UpdateData(rankPoint, TypeDailyQuest.PVP, (int)TypeTaskDaily.RANK_POINT);

                PlayerPrefs.SetInt("RankPoint", rankPoint);
                uiGameplayController.HideUiObj();
                ItemManager.loadSuccess = false;
                PlayerPrefs.SetInt("WinMulti4", PlayerPrefs.GetInt("WinMulti4", 0) + 1);
                PvPGameManager.playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(MAX_PLAYER.PVP4);
                Singleton<AnalysticManager>.Instance.WinPVP(TypePvP.PVP4, TSingleton<PvPGameFlowHandler>.Instance.Config.bet);
            }
        }
    }
}
