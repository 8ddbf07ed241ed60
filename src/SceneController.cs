/*
 * Drives one play session of the knife game: the menu, level setup, game over, the second-chance
 * offer, the shop toggle, sound and back-button quitting. Start finds the ad objects by name. If
 * the static replay flag is set, Start skips the menu and starts level 1 at once. LevelBegin and
 * NextLevel pick per-level values, with Level choosing the ranges and the rotation mode. They push
 * these values into the child GameManager, TargetRotate and UIKnifePool, then snapshot them in
 * lastGameStage. GameOver (also reached when the countdown in Update runs out) and
 * SkipSecondChance both end in GameOverNow, while RecieveSecondChance rolls play back to the
 * snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;


public class SceneController : MonoBehaviour
{

    /// <summary>
    /// Set true by GameOver and back to false when a level starts through NextLevel or a second
    /// chance is received.
    /// </summary>
    public bool isGameover = false;
    public Color[] color;
    
    public GameObject target, begin_Image, GameCanvas, btn_play, gameManager, knifeTotal,score,stage;

    //shop Object
    public GameObject shopObject;

    //configs
    public GameObject btnSound;
    public Sprite[] SoundSprite;

    //second chance

    public GameObject SeconChanceObj;
    private bool isOpenshop,isPause;
    /// <summary>
    /// Static, so it survives scene reloads: once NewGame has run, every later Start of this
    /// controller goes straight into a level.
    /// </summary>
    private static bool replay = false;
    /// <summary>
    /// Static as well, so the mute choice carries over reloads; Sound(true) in Start redraws the
    /// button from it.
    /// </summary>
    private static bool isMute = false;
    private int indexTarget;
    [HideInInspector]
    public int level;

    /// <summary>
    /// Per-level values handed to GameManager.SetGamePlayByLevel; LevelBegin and Level fill them.
    /// </summary>
    private int knifeOnPlay, knifeOntarget,appleOntarget;
    
    private GameObject adsCanvas, adsManager;
    private AdsManager adScript;
    private StreamVideo streamScr;
    private RateMeNow rateScrp;
    //for seconChance

    private bool usedSecondChance = false;
    /// <summary>
    /// True while the second-chance panel is counting down; Update only ticks the timer in this
    /// state.
    /// </summary>
    private bool isActiveSecondChance = false;

    /// <summary>
    /// Taken at the start of each level in LevelBegin and NextLevel, holding the score as it was
    /// then; RecieveSecondChance rolls back to it.
    /// </summary>
    private GameStage lastGameStage;
    public class GameStage
    {
        public int level { get; set; }
        public int indexTarget { get; set; }
        public int knifeOnPlay { get; set; }
        public int appleOntarget { get; set; }
        public int knifeOntarget { get; set; }
        public int score { get; set; }
        public GameStage(int level, int indexTarget, int knifeOnPlay, int appleOntarget, int knifeOntarget, int score)
        {
            this.level = level;
            this.indexTarget = indexTarget;
            this.knifeOnPlay = knifeOnPlay;
            this.appleOntarget = appleOntarget;
            this.knifeOntarget = knifeOntarget;
            this.score = score;
        }
    }
    /// <summary>
    /// Seconds left on the second-chance panel; ActiveSecondChance resets it to 10.
    /// </summary>
    private float lifeTimeSecondChance = 10;

    /// <summary>
    /// Set once a second chance is received; from then on showInter skips interstitials for this
    /// instance.
    /// </summary>
    private bool isWatchSecondChance = false;

    public AudioClip[] auclip;

    /// <summary>
    /// Filled in Start from this object's AudioSource components, in the order GetComponents
    /// returns them; Playaudio indexes into it.
    /// </summary>
    private AudioSource[] au;

    private void Start()
    {
        Resources.UnloadUnusedAssets();
        RemoveOldScene();
        au = GetComponents<AudioSource>();
        SetObjectAds();

        // Only set after NewGame has run once, so the first load shows the menu and waits for the
        // play button.
        if (replay)
        {
            gameManager.SetActive(true);
            btn_play.SetActive(false);
            begin_Image.SetActive(false);
            GameCanvas.SetActive(false);
            LevelBegin();
            knifeTotal.SetActive(true);
            score.SetActive(true);
        }
        Sound(true);

    }
    private void Update()
    {
        // isSkip stops the countdown for good once the player has skipped.
        if (isActiveSecondChance && !isSkip)
        {
            lifeTimeSecondChance -= Time.deltaTime;
            if (lifeTimeSecondChance > 0)
            {
                // The fill runs from 1 down to 0 over the 10 seconds; after 2.5 s it is 7.5 / 10 =
                // 0.75. Time.deltaTime is scaled, so PauseGame also freezes this countdown.
                SeconChanceObj.transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = lifeTimeSecondChance / 10;
            }
            else
            {
                // Timing out goes through GameOver, with vibration, animation and a 0.8 s delay,
                // whereas SkipSecondChance calls GameOverNow at once.
                SeconChanceObj.SetActive(false);
                GameOver();
                isActiveSecondChance = false;
            }
        }
        // QuitGame runs every frame, so the "press again" window counts down; it uses GetKeyDown
        // itself to count a press only once.
        QuitGame();
        
    }
    private void RemoveOldScene()
    {
        // With more than two scenes loaded, asks Unity to unload the scene with build index 1; the
        // unload is asynchronous and completes in later frames.
        if (SceneManager.sceneCount > 2)
        {
            SceneManager.UnloadSceneAsync(1);
        }
    }

    private void SetObjectAds()
    {
        
        // GameObject.Find searches loaded scenes by name and returns null when nothing matches, so
        // these objects must already exist when Start runs; the ad canvas's first two children
        // supply the video and rate scripts.
        adsCanvas = GameObject.Find("adsCanvas");
        adsManager = GameObject.Find("AdsManager");
        adScript = adsManager.GetComponent<AdsManager>();
        streamScr = adsCanvas.transform.GetChild(0).GetComponent<StreamVideo>();
        rateScrp = adsCanvas.transform.GetChild(1).GetComponent<RateMeNow>();
        rateScrp.ActiveRate();
        streamScr.StopVideo();
    }

    public bool DetectSecondChance()
    {
        // A second chance is offered at most once per instance, and only while a rewarded ad is
        // reported loaded.
        if (!usedSecondChance && adScript.admobRewardLoaded)
        {
            return true;
        }
        return false;
    }
    public void ActiveSecondChance()
    {
        // Blocks reopening after a skip and stops a repeat call from resetting the timer while the
        // panel is up.
        if (isSkip || isActiveSecondChance)
            return;

        isActiveSecondChance = true;
        SeconChanceObj.SetActive(true);
        // The panel's children 2 and 3 show the current score and the stored best from
        // ScoreManager.
        SeconChanceObj.transform.GetChild(2).GetComponent<Text>().text = GetComponent<ScoreManager>().score.ToString();
        SeconChanceObj.transform.GetChild(3).GetComponent<Text>().text = "Best score: " + GetComponent<ScoreManager>().highscore.ToString();
        lifeTimeSecondChance = 10;
    }
    public void SkipSecondChance()
    {
        SeconChanceObj.SetActive(false);
        // isSkip is only ever set true in this class, so after a skip this instance offers no
        // further second chances and Update's countdown stays off.
        isSkip = true;
        isActiveSecondChance = false;
        GameOverNow();
    }
    public void RecieveSecondChance()
    {
        // Restore score and stage
        SeconChanceObj.SetActive(false);
        // Score rolls back to its value at the start of the level, so points from the failed
        // attempt are dropped: 12 at the level start and 15 at failure gives 12 again.
        GetComponent<ScoreManager>().score = lastGameStage.score;
        GetComponent<ScoreManager>().SetScoreUI();
        isWatchSecondChance = true;
        // Level re-rolls the rotation settings and resets the rotation timer; the knife and apple
        // counts it picks are replaced by the saved ones below.
        SetStage(level);
        Level(level);
        level = lastGameStage.level;
        knifeOnPlay = lastGameStage.knifeOnPlay;
        knifeOntarget = lastGameStage.knifeOntarget;
        appleOntarget = lastGameStage.appleOntarget;
        indexTarget = lastGameStage.indexTarget;
        target.transform.GetChild(0).gameObject.SetActive(true);
        GetComponentInChildren<UIKnifePool>().DisAciveKnife(knifeOnPlay);

        // Same hand-off as NextLevel but fed with the restored values; isGameover is cleared last
        // so the level is playable again.
        GetComponentInChildren<GameManager>().knifeCount = knifeOnPlay - 1;
        GetComponentInChildren<GameManager>().SetGamePlayByLevel(level, knifeOnPlay, knifeOntarget, appleOntarget, indexTarget);
        GetComponentInChildren<GameManager>().isWin = false;
        GetComponentInChildren<TargetRotate>().enabled = true;
        GetComponentInChildren<GameManager>().TimeTouch = 0.3f;
        isGameover = false;
    }
    public void ShowReward()
    {
        // Admob Reward
        adScript.ShowReward();
        isActiveSecondChance = false;
        // After this, DetectSecondChance returns false for the rest of this instance.
        usedSecondChance = true;
    }

    private void showInter()
    {
        if (!isWatchSecondChance)
            adScript.ShowInter();
    }
    public void PauseGame()
    {
        if (!isPause)
        {
            // A time scale of 0 stops scaled time, so TargetRotate's spin and this class's
            // countdowns halt; a second call resumes at normal speed.
            Time.timeScale = 0;
            isPause = true;
        }
        else
        {
            Time.timeScale = 1;
            isPause = false;
        }
    }
    private bool quitBool = false;
    private bool isSkip = false;
    /// <summary>
    /// Seconds left in which a second back press quits; starts at 2 and keeps counting below zero
    /// between presses.
    /// </summary>
    private float delayShowMss=2;

    private void ActiveAdsScene()
    {
        // Without a network connection nothing is enabled, requested or shown.
        if(Application.internetReachability!=NetworkReachability.NotReachable)
        {
            if(!adScript.isActiveAndEnabled)
            {
                // When the ad component is disabled, this call only enables it; a reward request
                // and an interstitial come on later calls.
                adScript.enabled = true;
            }
            else
            {
                adScript.RewairdRequest();
                showInter();
            }
        }

    }
    public void NewGame()
    {
        if (replay)
        {
            // Replay path: ads first, then the scene with build index 1 is unloaded and loaded
            // again additively, so a fresh copy of it starts.
            ActiveAdsScene();
            SceneManager.UnloadSceneAsync(1);
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
        }
        else
        {
            // First play: reveals the game objects, hides the menu and sets replay so that later
            // presses reload the scene instead.
            print("new Game");
            gameManager.SetActive(true);
            btn_play.SetActive(false);
            begin_Image.SetActive(false);
            GameCanvas.SetActive(false);
            LevelBegin();
            knifeTotal.SetActive(true);
            score.SetActive(true);
            replay = true;
        }
    }

    private void QuitGame()
    {
        // Counts down every frame; once below zero, a pending first press expires.
        delayShowMss -= Time.deltaTime;
        if (delayShowMss < 0)
        {
            quitBool = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quitBool)
            {
                Application.Quit();
                print("App quit");
            }
            else
            {
                // The first press arms quitting for 2 seconds, and a second press inside that
                // window calls Application.Quit.
                ToastPlugin.ToastHelper.ShowToast("Press back again to quit", false);
                delayShowMss = 2;
                quitBool = true;
            }
        }
    }

    private void SetStage(int level)
    {
        stage.SetActive(true);
        // Every fifth level is a boss: level 10 shows BOSS FIGHT and level 7 shows STAGE 7.
        if (level % 5 != 0)
            stage.GetComponent<Text>().text = "STAGE " + level;
        else
            stage.GetComponent<Text>().text = "BOSS FIGHT";
    }
    public void Sound(bool onStart)
    {
        // With onStart true the button is only redrawn from the stored state; with false, isMute
        // flips and the sprite swaps. SoundSprite[0] means unmuted and SoundSprite[1] means muted.
        if (onStart)
        {
            if(!isMute)
                btnSound.GetComponent<Image>().sprite = SoundSprite[0];
            else
                btnSound.GetComponent<Image>().sprite = SoundSprite[1];

        }
        else
        {
            if (!isMute)
            {
                btnSound.GetComponent<Image>().sprite = SoundSprite[1];
                isMute = !isMute;
            }
            else
            {
                btnSound.GetComponent<Image>().sprite = SoundSprite[0];
                isMute = !isMute;
            }
        }
    }
    public void Rate()
    {
        rateScrp.RateBtn();
    }

    public void ShopController()
    {
        // Opening hides the menu, score and play button and stops the menu video; closing brings
        // them back but does not restart the video.
        if (!isOpenshop)
        {
            shopObject.SetActive(true);
            GameCanvas.SetActive(false);
            begin_Image.SetActive(false);
            btn_play.SetActive(false);
            score.SetActive(false);
            isOpenshop = true;
            streamScr.StopVideo();

        }
        else
        {
            GameCanvas.SetActive(true);
            score.SetActive(true);
            btn_play.SetActive(true);
            begin_Image.SetActive(true);
            shopObject.SetActive(false);
            isOpenshop = false;
        }
    }
    public void Playaudio(int index)
    {
        // When muted, returns without playing; index must be within the AudioSource count found in
        // Start.
        if (isMute)
            return;
        au[index].Play();
    }
    

    public void GameOver()
    {
        Vibration.Vibrate();
        // The animation trigger fires at once, while the results screen waits 0.8 s in deLayOver.
        GetComponent<Animator>().SetTrigger("gameover");
        isGameover = true;
        StartCoroutine(deLayOver(0.8f));
    }
    IEnumerator deLayOver(float t)
    {
        yield return new WaitForSeconds(t);
        GameOverNow();
    }
    private void GameOverNow()
    {
        knifeTotal.SetActive(false);
        GameCanvas.SetActive(true);
        // Child 0 of the game canvas is hidden and child 1 is shown, then passed to
        // ScoreManager.HighScore to fill in the scores.
        GameCanvas.transform.GetChild(0).gameObject.SetActive(false);
        GameCanvas.transform.GetChild(1).gameObject.SetActive(true);
        GetComponent<ScoreManager>().HighScore(GameCanvas.transform.GetChild(1).gameObject);
        // Every child of gameManager is deactivated so that play stops under the results screen.
        for (int i = 0; i < gameManager.transform.childCount; i++)
        {
            gameManager.transform.GetChild(i).gameObject.SetActive(false);
        }
        begin_Image.SetActive(true);
        btn_play.SetActive(true);
        score.SetActive(false);
        stage.SetActive(false);
        //post score to learderBoard
        LeaderBoard.AddScoreToLearderBoard(GetComponent<ScoreManager>().score);
        streamScr.PlayVideoOnReady();
    }

    private void LevelBegin()
    {
        
        level = 1;
        // Random.Range with ints excludes the maximum: 6 or 7 knives to throw, 0 to 2 knives
        // already on the target and 0 to 3 apples.
        knifeOnPlay = UnityEngine.Random.Range(6, 8);
        knifeOntarget = UnityEngine.Random.Range(0, 3);
        appleOntarget = UnityEngine.Random.Range(0, 4);
        indexTarget = 0;
        // GameManager gets one less than knifeOnPlay, so 6 knives give a knifeCount of 5.
        GetComponentInChildren<GameManager>().knifeCount = knifeOnPlay - 1;
        GetComponentInChildren<GameManager>().SetGamePlayByLevel(level, knifeOnPlay, knifeOntarget,appleOntarget,indexTarget);
        SetStage(level);
        // The snapshot follows the setup, so a second chance restores level 1 as it was dealt.
        lastGameStage = new GameStage(level, indexTarget, knifeOnPlay, appleOntarget, knifeOntarget, GetComponent<ScoreManager>().score);
    }

    public void NextLevel()
    {
        // The level does not advance while the game canvas (menu or results) is showing.
        if (GameCanvas.activeSelf)
            return;
        level++;
        SetStage(level);
        isGameover = false;
        Level(level);
        print(level + "," + GetComponentInChildren<TargetRotate>().RotateIndex);
        // indexTarget is rolled from 0 to 5, separately from the values Level picks.
        indexTarget = UnityEngine.Random.Range(0, 6);
        target.transform.GetChild(0).gameObject.SetActive(true);
        GetComponentInChildren<UIKnifePool>().DisAciveKnife(knifeOnPlay);

        GetComponentInChildren<GameManager>().knifeCount = knifeOnPlay - 1;
        GetComponentInChildren<GameManager>().SetGamePlayByLevel(level, knifeOnPlay, knifeOntarget,appleOntarget,indexTarget);
        GetComponentInChildren<GameManager>().isWin = false;
        GetComponentInChildren<TargetRotate>().enabled = true;
        // Taken after all values are set, with the score as of the start of this level.
        lastGameStage = new GameStage(level, indexTarget, knifeOnPlay, appleOntarget, knifeOntarget, GetComponent<ScoreManager>().score);

    }

    /// <summary>
    /// Branches are tested in order, multiples of 5 first, so levels such as 5 or 10 never reach
    /// the ranges below. Boss levels get equal counts of 9, 8 or 6 (r = 0, 1, 2) and rotation mode
    /// 3. Levels 1 to 4 use mode 0, and later levels pick modes 0 to 3 at random.
    /// </summary>
    private void Level(int level)
    {
        // Resetting time restarts the phase of the timed rotation modes in TargetRotate.
        GetComponentInChildren<TargetRotate>().time = 0;
        
        if (level % 5 == 0)
        {
            int r = UnityEngine.Random.Range(0, 3);
            if (r == 0)
            {
                knifeOnPlay = 9;
                knifeOntarget = 9;
                appleOntarget = 9;
                int d = UnityEngine.Random.Range(0, 2);
                if (d == 0)
                {
                    GetComponentInChildren<TargetRotate>().direct = 1;
                }
                else
                {
                    GetComponentInChildren<TargetRotate>().direct = 1;
                }
                // A period T between 16 and 32, Vmax between 2 and 3 and Vmin between 1 and 2 go
                // to StartValue, which also picks a fresh random direction.
                GetComponentInChildren<TargetRotate>().StartValue(UnityEngine.Random.Range(16f, 32f), UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(1f, 2f));
                GetComponentInChildren<TargetRotate>().RotateIndex = 3;
            }
            else if (r == 2)
            {
                knifeOnPlay = 6;
                knifeOntarget = 6;
                appleOntarget = 6;
                int d = UnityEngine.Random.Range(0, 2);
                if (d == 0)
                {
                    GetComponentInChildren<TargetRotate>().direct = 1;
                }
                else
                {
                    GetComponentInChildren<TargetRotate>().direct = 1;
                }
                GetComponentInChildren<TargetRotate>().StartValue(UnityEngine.Random.Range(16f, 32f), UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(1f, 2f));
                GetComponentInChildren<TargetRotate>().RotateIndex = 3;
            }
            else
            {
                knifeOnPlay = 8;
                knifeOntarget = 8;
                appleOntarget = 8;
                int d = UnityEngine.Random.Range(0, 2);
                if (d == 0)
                {
                    GetComponentInChildren<TargetRotate>().direct = 1;
                }
                else
                {
                    GetComponentInChildren<TargetRotate>().direct = 1;
                }
                GetComponentInChildren<TargetRotate>().StartValue(UnityEngine.Random.Range(16f, 32f), UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(1f, 2f));
                GetComponentInChildren<TargetRotate>().RotateIndex = 3;
            }
            
           
        }
        //init before 5
        else if (level <= 4)
        {
            // Int maximums are exclusive: 0 to 3 knives on the target, 6 to 9 to throw and 0 to 8
            // apples.
            knifeOntarget = UnityEngine.Random.Range(0, 4);
            knifeOnPlay = UnityEngine.Random.Range(6, 10);
            appleOntarget = UnityEngine.Random.Range(0, 9);
            GetComponentInChildren<TargetRotate>().StartValue(UnityEngine.Random.Range(16f, 32f), UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(1f, 2f));
            GetComponentInChildren<TargetRotate>().RotateIndex = 0;
        }
        //init from 6 to 7
        else if (level > 4 && level <8)
        {
            knifeOntarget = UnityEngine.Random.Range(0, 4);
            // Up to 14 knives to throw here, with a narrower 16 to 24 period.
            knifeOnPlay = UnityEngine.Random.Range(6, 15);
            appleOntarget = UnityEngine.Random.Range(0, 9);
            GetComponentInChildren<TargetRotate>().StartValue(UnityEngine.Random.Range(16f, 24f), UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(1f, 2f));
            GetComponentInChildren<TargetRotate>().RotateIndex = UnityEngine.Random.Range(0, 4);
        }
        else if (level >= 8)
        {
            // From level 8 on (boss levels aside), up to 8 knives can already sit on the target
            // and 7 to 14 must be thrown.
            knifeOntarget = UnityEngine.Random.Range(0, 9);
            knifeOnPlay = UnityEngine.Random.Range(7, 15);
            appleOntarget = UnityEngine.Random.Range(0, 9);

            GetComponentInChildren<TargetRotate>().StartValue(UnityEngine.Random.Range(16f, 24f), UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(1f, 2f));
            GetComponentInChildren<TargetRotate>().RotateIndex = UnityEngine.Random.Range(0, 4);
        }

    }

    
}
