// The example: does the engine's part for the game's scripts on the engine stand-in. It builds the
// persistent scene (0) and registers the builder of the game scene (1) as Unity's scene loader
// would, runs frames of 1/60 s of game time paced in real time, and turns each line of standard
// input into what the engine would hand over: a button click, a touch, a key, a contact its physics
// found, or time passing. After each line it prints what the screen shows.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using ToastPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Plays the engine's role from a console: static state holds the real-time pacing, and every
/// command and screen read looks the scene up afresh through GameObject.Find.
/// </summary>
public static class Example
{
    /// <summary>
    /// Real time since launch; it only paces frames and never feeds game time.
    /// </summary>
    static readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Real-time second, on clock, at which the frame just run should end; Frames sleeps until
    /// then.
    /// </summary>
    static double due;

    public static void Main()
    {
        // Every thread defaults to the invariant culture, so numbers the scripts and the screen
        // line format or parse use '.' whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Start();
        Console.WriteLine(Screen());
        string line;
        // Stops at the end of input or once a script has asked to quit; a blank line still prints
        // the screen.
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Null means the command was applied; otherwise it is the reason it was refused,
            // printed ahead of the screen line.
            string said = Run(line);
            if (said != null)
                Console.WriteLine(said);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Loads the persistent scene and the game scene, as Unity does at launch.</summary>
    public static void Start()
    {
        // Builders are only registered here; Host.Frame runs one when it loads that build index,
        // and objects made while it runs belong to that scene.
        Host.RegisterScene(0, BuildPersistentScene);
        Host.RegisterScene(1, BuildGameScene);
        SceneManager.LoadScene(0);
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
        // One frame lets both scenes be built and their scripts get Awake and Start before the
        // first screen line is printed.
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.quitRequested; i++)
        {
            // This frame's deadline is one step after the later of the last deadline and now, so a
            // late frame is not made up by rushing the next ones: with a last deadline of 1.000 s
            // and now at 1.005 s, the new one is 1.005 + 0.0167 ≈ 1.022 s.
            due = Math.Max(due, clock.Elapsed.TotalSeconds) + Host.frameStep;
            // Game time moves by frameStep times Time.timeScale, however much real time the frame
            // takes.
            Host.Frame();
            // Sleeps away what is left, so frames run at about real speed; a slow frame simply
            // doesn't sleep.
            double ahead = due - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    /// <summary>
    /// Looked up by name on each use; Find only sees active objects of loaded scenes, so this
    /// throws if the controller's object is gone or hidden.
    /// </summary>
    static SceneController Scene => GameObject.Find("SceneController").GetComponent<SceneController>();

    /// <summary>Hands one command's event to the scripts; says why when it can't apply.</summary>
    public static string Run(string command)
    {
        // Split on spaces with empties dropped, so "  wait   2 " gives wait and 2, and a blank
        // line gives no words and falls to case null.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Null when there is no second word, which every parser below refuses.
        string arg = words.ElementAtOrDefault(1);
        SceneController scene = Scene;
        ShopController shop = scene.shopObject.GetComponent<ShopController>();
        // These lookups run for every command, even unknown ones; the grid is the shop's child 3,
        // scroll, then its child 0, as BuildGameScene lays them out.
        Transform grid = scene.shopObject.transform.GetChild(3).GetChild(0);
        switch (words.FirstOrDefault())
        {
            case null:
                return null;
            case "play":
                // Each click is refused unless its button would be on screen; play needs btn_play
                // active along with all its parents.
                return Click(scene.btn_play.activeInHierarchy, scene.NewGame);
            case "shop":
                // The shop button is also accepted while the shop panel itself is open.
                return Click(scene.btn_play.activeInHierarchy || scene.shopObject.activeSelf, scene.ShopController);
            case "sound":
                // These buttons are taken as always on screen.
                return Click(true, () => scene.Sound(false));
            case "pause":
                return Click(true, scene.PauseGame);
            case "rate":
                return Click(true, scene.Rate);
            case "leaderboard":
                return Click(true, GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().ShowLeaderBoard);
            case "buy":
                return Click(shop.buyObject.activeInHierarchy, shop.BuyAtPreview);
            case "watch":
                return Click(scene.SeconChanceObj.activeSelf, scene.ShowReward);
            case "skip":
                return Click(scene.SeconChanceObj.activeSelf, scene.SkipSecondChance);
            case "skin":
                // The item number must lie in 0 to childCount - 1: with 20 items, skin 19 is the
                // last, while skin 20 or skin x is refused.
                if (!int.TryParse(arg, out int n) || n < 0 || n >= grid.childCount)
                    return "skin takes the number of an item in the open shop";
                // The grid is only active in the hierarchy while the shop object is active.
                return Click(grid.gameObject.activeInHierarchy, grid.GetChild(n).GetComponent<KnifeBuy>().PreviewSkin);
            case "tap":
                // A touch not over UI, like a tap on the playfield; Host.Frame clears it at the
                // end of the frame, so it lasts exactly one frame.
                Host.Touch(false);
                Frames(1);
                return null;
            case "back":
                // Escape counts as down for just this frame; Host.Frame clears it afterwards.
                Host.PressKey(KeyCode.Escape);
                Frames(1);
                return null;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    return "wait takes seconds";
                // Seconds become frames by rounding: wait 2 at 1/60 s runs 120 frames, while wait
                // 0.005 or a negative value runs none. Frames still pass in real time when
                // Time.timeScale is 0, but game time then stands still.
                Frames((int)Math.Round(seconds / Host.frameStep));
                return null;
            case "hit":
                return Hit(scene, arg);
            case "fps":
                // The overlay text is not part of the screen line, so it is printed only on
                // request.
                return "overlay: " + Host.guiText;
            default:
                return "unknown command: " + command;
        }
    }

    /// <summary>A click on a button that is on screen; the touch it makes is over UI.</summary>
    static string Click(bool onScreen, Action onClick)
    {
        // A refused click makes no touch and runs no frame.
        if (!onScreen)
            return "that button is not on screen";
        // Set before the handler runs and marked as over UI, so scripts reading input in Update
        // during the next frame can tell it from a tap on the playfield.
        Host.Touch(true);
        // The handler runs at once, outside any frame, then one frame follows so its effects
        // settle before the screen is read.
        onClick();
        Frames(1);
        return null;
    }

    /// <summary>What the physics reports for the oldest knife in flight.</summary>
    static string Hit(SceneController scene, string what)
    {
        if (what != "target" && what != "apple" && what != "knife")
            return "hit takes target, apple or knife";
        // With Time.timeScale at 0 nothing moves, so no contact is reported.
        if (Time.timeScale == 0)
            return "the game is paused: nothing moves";
        // The knife pool sits at GameManager child 0, Pool, then its child 0, as BuildGameScene
        // lays them out.
        KnifePool pool = scene.gameManager.transform.GetChild(0).GetChild(0).GetComponent<KnifePool>();
        // A knife counts as in flight when it is tagged knife, active, has its box collider
        // enabled and moves upward; a null poolUsed gives no knife.
        GameObject knife = pool.poolUsed?.FirstOrDefault(k => k.tag == "knife" && k.activeInHierarchy
            && k.GetComponent<BoxCollider2D>().enabled && k.GetComponent<Rigidbody2D>().velocity.y > 0);
        if (knife == null)
            return "no knife in flight";
        Transform target = scene.target.transform;
        if (what == "knife")
        {
            // Stuck knives are the children of KnifeParent, the target's child 1, tagged used; the
            // first one found is the one struck.
            GameObject stuck = Children(target.GetChild(1)).FirstOrDefault(k => k.tag == "used");
            if (stuck == null)
                return "no knife in the target";
            // SendMessage hands the collider to each script on the knife that has a one-parameter
            // method of that name.
            knife.SendMessage("OnTriggerEnter2D", stuck.GetComponent<Collider2D>());
        }
        else
        {
            if (what == "apple")
            {
                // Apples are the children of the apple holder, the target's child 2; the first
                // active one is hit.
                GameObject apple = Children(target.GetChild(2)).FirstOrDefault(a => a.activeSelf);
                if (apple == null)
                    return "no apple on the target";
                // The knife meets the apple first and then goes on to the board, so the board's
                // messages follow.
                knife.SendMessage("OnTriggerEnter2D", apple.GetComponent<Collider2D>());
            }
            Transform board = target.GetChild(0);
            // The board is reported as its trigger, child 0, being entered and then as a collision
            // with the board's own collider, in that order.
            knife.SendMessage("OnTriggerEnter2D", board.GetChild(0).GetComponent<Collider2D>());
            knife.SendMessage("OnCollisionEnter2D", new Collision2D(board.GetComponent<Collider2D>()));
        }
        // One frame lets Update and coroutines act on the contact before the screen is read.
        Frames(1);
        return null;
    }

    /// <summary>
    /// A snapshot, so later reparenting doesn't change the array.
    /// </summary>
    static GameObject[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).ToArray();

    /// <summary>One line of what the screen shows, then what was played since the last line.</summary>
    public static string Screen()
    {
        SceneController scene = Scene;
        ScoreManager score = scene.GetComponent<ScoreManager>();
        Transform target = scene.target.transform;
        Transform adsCanvas = GameObject.Find("adsCanvas").transform;
        // The countdown fill is SeconChanceObj child 4, countdown, then ring, then fill.
        float fill = scene.SeconChanceObj.transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount;
        // The first panel that matches wins: shop, then second chance, then game over while
        // GameCanvas shows result (child 1), then playing while GameManager is active, else menu.
        // The countdown reads ceil(fill × 10) seconds, so a fill of 0.45 reads 5s.
        string panel = scene.shopObject.activeSelf ? "shop"
            : scene.SeconChanceObj.activeSelf ? "second chance " + Math.Ceiling(fill * 10) + "s"
            : scene.GameCanvas.activeSelf && scene.GameCanvas.transform.GetChild(1).gameObject.activeSelf ? "game over"
            : scene.gameManager.activeSelf ? "playing" : "menu";
        // Stuck knives and apples are only counted while the target is on screen; otherwise both
        // read 0.
        bool onTarget = target.gameObject.activeInHierarchy;
        // Knife icons on screen and not greyed: the panel's, and any left shown by the icon pool.
        int knives = scene.knifeTotal.activeInHierarchy
            ? Children(scene.knifeTotal.transform).Concat(Children(scene.gameManager.transform.GetChild(0).GetChild(1)))
                .Count(k => k.activeInHierarchy && !k.GetComponent<Image>().color.Equals(scene.color[0])) : 0;
        KnifePool pool = scene.gameManager.transform.GetChild(0).GetChild(0).GetComponent<KnifePool>();
        GameObject buy = scene.shopObject.GetComponent<ShopController>().buyObject;
        StreamVideo video = adsCanvas.GetChild(0).GetComponent<StreamVideo>();
        // stuck counts every child of KnifeParent, active or not; ready names the sprite of the
        // pool's first knife while it is active, else '-'; video reads shown when visible but not
        // playing; halves counts active children of GameManager child 4; price is the buy button's
        // text while it shows.
        string line = string.Format(CultureInfo.InvariantCulture,
            "[screen] stage=\"{0}\" score={1} apples={2} best={3} knives={4} stuck={5} fruit={6} panel=\"{7}\" skin={8} ready={9} sound={10} video={11} rate={12} time={13} target={14:0.0} halves={15} price={16} toast=\"{17}\" fx={18}",
            scene.stage.activeInHierarchy ? scene.stage.GetComponent<Text>().text : "",
            score.scoreText.GetComponent<Text>().text, score.appleText.GetComponent<Text>().text, score.highscore, knives,
            onTarget ? target.GetChild(1).childCount : 0, onTarget ? Children(target.GetChild(2)).Count(a => a.activeSelf) : 0,
            panel, scene.GetComponent<KeyPre>().current_skin_knife,
            onTarget && pool.PoolPrefab.Count > 0 && pool.PoolPrefab[0].activeSelf ? pool.PoolPrefab[0].GetComponent<SpriteRenderer>().sprite?.name : "-",
            scene.btnSound.GetComponent<Image>().sprite == scene.SoundSprite[0] ? "on" : "off",
            video.videoPlayer.isPlaying ? "playing" : video.gameObject.activeSelf ? "shown" : "off",
            adsCanvas.GetChild(1).gameObject.activeSelf ? "shown" : "hidden", Time.timeScale,
            target.localRotation.eulerAngles.z,
            Children(scene.gameManager.transform.GetChild(4)).Count(h => h.activeInHierarchy),
            buy.activeInHierarchy ? buy.transform.GetChild(1).GetChild(1).GetComponent<Text>().text : "-",
            ToastHelper.lastToast, string.Join(",", Host.played));
        // Emptied here, so each sound or effect appears on exactly one screen line.
        Host.played.Clear();
        return line;
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        // While a scene is being built, SetActive(true) wakes nothing, because the object's root
        // belongs to that scene; Awake comes when Host.Frame wakes the finished scene's roots.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// When called from a builder, the component gets Awake only after its scene has been built.
    /// </summary>
    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new() =>
        Child(parent, name, active).AddComponent<T>();

    /// <summary>Blank placeholder art.</summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

    static void BuildPersistentScene()
    {
        // Disabled, so the player loop gives it no Start, Update or OnGUI; its Awake still runs
        // when the scene wakes, as Host.Wake doesn't check enabled.
        new GameObject("AdsManager").AddComponent<AdsManager>().enabled = false;
        GameObject adsCanvas = new GameObject("adsCanvas");
        GameObject video = Child(adsCanvas, "video");
        // Screen reads this object as adsCanvas child 0 and the rate prompt as child 1.
        video.AddComponent<StreamVideo>().videoPlayer = video.AddComponent<VideoPlayer>();
        GameObject rate = Child(adsCanvas, "rate");
        rate.AddComponent<RateMeNow>().storeUrl = "market://details?id=com.example.knifegame";
        rate.AddComponent<AppstoreHandler>();
    }

    static void BuildGameScene()
    {
        // Prefabs, in no scene.
        GameObject knifePrefab = new GameObject("knife") { tag = "knife" };
        knifePrefab.AddComponent<SpriteRenderer>();
        knifePrefab.AddComponent<Rigidbody2D>();
        // A trigger; Hit only picks knives whose box collider is enabled.
        knifePrefab.AddComponent<BoxCollider2D>().isTrigger = true;
        knifePrefab.AddComponent<Animator>();
        GameObject applePrefab = new GameObject("apple") { tag = "item" };
        applePrefab.AddComponent<SpriteRenderer>();
        applePrefab.AddComponent<BoxCollider2D>().isTrigger = true;
        GameObject halfPrefab = new GameObject("half apples");
        for (int i = 0; i < 2; i++)
        {
            Add<Rigidbody2D>(halfPrefab, "half" + i);
            halfPrefab.transform.GetChild(i).gameObject.AddComponent<SpriteRenderer>();
        }
        GameObject iconPrefab = new GameObject("knife icon");
        iconPrefab.AddComponent<Image>();
        GameObject itemPrefab = new GameObject("shop item");
        itemPrefab.AddComponent<KnifeBuy>();
        Child(Child(itemPrefab, "frame"), "highlight", false);
        Add<Image>(itemPrefab, "image");
        Child(itemPrefab, "border");
        Child(itemPrefab, "owned", false);
        // Marked roots are neither found, messaged nor woken; their clones are ordinary objects,
        // as Clone doesn't copy the mark.
        foreach (GameObject prefab in new[] { knifePrefab, applePrefab, halfPrefab, iconPrefab, itemPrefab })
            Host.Prefab(prefab);

        // Run and Screen find this root by the name SceneController.
        GameObject root = new GameObject("SceneController");
        SceneController scene = root.AddComponent<SceneController>();
        ScoreManager score = root.AddComponent<ScoreManager>();
        root.AddComponent<KeyPre>();
        SkinController skin = root.AddComponent<SkinController>();
        root.AddComponent<Animator>();
        // Five sources; GetComponents returns them in the order they were added.
        foreach (string clip in new[] { "throw", "enter", "win", "gameover", "apple" })
            root.AddComponent<AudioSource>().clip = new AudioClip(clip);

        // Inactive at first, so its scripts get Awake only when it is first activated. Its
        // children are, in order, Pool, target, fragments, particles and half-apple holder; Run
        // and Screen reach them by index.
        GameObject gameManager = Child(root, "GameManager", false);
        GameManager manager = gameManager.AddComponent<GameManager>();
        GameObject pool = Child(gameManager, "Pool");
        // Pool's children, in order: knives, knife icons, apples, half apples.
        KnifePool knifePool = Add<KnifePool>(pool, "knives");
        knifePool.OjbPrefab = knifePrefab;
        knifePool.defaultKnifeOntarget = new Sprite("knife on target");
        UIKnifePool iconPool = Add<UIKnifePool>(pool, "knife icons");
        iconPool.UiKnifePrefab = iconPrefab;
        Add<ItemFullPool>(pool, "apples").ItemFullPrefab = applePrefab;
        Add<HalfApplePool>(pool, "half apples").Half_ApplePrefab = halfPrefab;
        // The target's children, in order: board, KnifeParent, apple holder.
        GameObject target = Child(gameManager, "target");
        target.AddComponent<TargetRotate>();
        target.AddComponent<Animator>();
        GameObject board = Child(target, "board");
        board.tag = "target";
        board.AddComponent<SpriteRenderer>();
        board.AddComponent<BoxCollider2D>();
        // The board's child 0, its trigger, tagged targettrigger below.
        Add<BoxCollider2D>(board, "trigger").isTrigger = true;
        board.transform.GetChild(0).tag = "targettrigger";
        Child(target, "KnifeParent");
        Child(target, "apple holder");
        // Four fragments, each with a body and a sprite child, hidden until activated.
        GameObject fragments = Child(gameManager, "fragments", false);
        for (int i = 0; i < 4; i++)
        {
            Add<DesTroyTarget>(fragments, "fragment" + i).gameObject.AddComponent<Rigidbody2D>();
            Add<SpriteRenderer>(fragments.transform.GetChild(i).gameObject, "sprite");
        }
        // Four entries, as many as the fragments built above.
        manager.originWin = new Vector3[4];
        Add<ParticleSystem>(gameManager, "particles");
        Child(gameManager, "half-apple holder");

        GameObject knifeTotal = Child(root, "knifeTotal", false);
        // Set by reflection, which reaches non-public fields; a wrong name makes GetField return
        // null and the call throw.
        Host.Set(iconPool, "UiParent", knifeTotal);
        manager.ui_knifeTotal = knifeTotal;
        scene.gameManager = gameManager;
        scene.target = target;
        scene.knifeTotal = knifeTotal;
        scene.begin_Image = Child(root, "begin_Image");
        scene.btn_play = Child(root, "btn_play");
        scene.score = Child(root, "score");
        score.scoreText = Add<Text>(scene.score, "score text").gameObject;
        score.scoreText.GetComponent<Text>().text = "0";
        score.appleText = Add<Text>(root, "apple text").gameObject;
        scene.stage = Add<Text>(root, "stage", false).gameObject;
        scene.btnSound = Add<Image>(root, "btnSound").gameObject;
        // Index 0 is the sound-on sprite; Screen reports sound on only while the button shows it.
        scene.SoundSprite = new[] { new Sprite("sound on"), new Sprite("sound off") };
        // Screen treats an icon of exactly this colour as greyed out and doesn't count it.
        scene.color = new[] { new Color(0.3f, 0.3f, 0.3f, 1) };
        scene.GameCanvas = Child(root, "GameCanvas");
        Child(scene.GameCanvas, "menu");
        // result is GameCanvas child 1; Screen shows game over while it is active.
        GameObject result = Child(scene.GameCanvas, "result", false);
        Add<Text>(Child(result, "score"), "text");
        Add<Text>(result, "best");
        // Its children, in order: title, watch, score, best, countdown; Screen reads the
        // countdown's fill image.
        scene.SeconChanceObj = Child(root, "SeconChanceObj", false);
        Child(scene.SeconChanceObj, "title");
        Child(scene.SeconChanceObj, "watch");
        Add<Text>(scene.SeconChanceObj, "score");
        Add<Text>(scene.SeconChanceObj, "best");
        Add<Image>(Child(Child(scene.SeconChanceObj, "countdown"), "ring"), "fill");

        // Its children, in order: preview, buy, close, scroll; Run takes the grid from scroll,
        // child 3.
        scene.shopObject = Child(root, "shopObject", false);
        ShopController shop = scene.shopObject.AddComponent<ShopController>();
        shop.knifePrefab = itemPrefab;
        shop.knifeSprite = Sprites("skin", 20);
        // Item i costs i × 10, so item 0 is free and item 19 costs 190.
        shop.price = Enumerable.Range(0, 20).Select(i => i * 10).ToArray();
        shop.knifePreview = Child(scene.shopObject, "preview");
        Child(shop.knifePreview, "frame");
        Add<Image>(shop.knifePreview, "image");
        shop.buyObject = Child(scene.shopObject, "buy");
        Child(shop.buyObject, "label");
        // The price is buy's child 1, and its text is the price's child 1, which Screen reads.
        GameObject price = Child(shop.buyObject, "price");
        Child(price, "apple icon");
        Add<Text>(price, "text");
        Child(scene.shopObject, "close");
        Child(Child(scene.shopObject, "scroll"), "grid");

        skin.target = target;
        skin.target_sprites = Sprites("target", 6);
        // Twenty skins, as many as the shop sells.
        skin.knife_skins = Sprites("skin", 20);
        skin.winObject = fragments;
        // Fields win1 to win6 get three sprites each, named win1-0 to win6-2.
        for (int i = 1; i <= 6; i++)
            Host.Set(skin, "win" + i, Sprites("win" + i + "-", 3));

        new GameObject("TempParent");
        // Run's leaderboard command finds this object by name.
        GameObject services = new GameObject("LeaderBoard");
        services.AddComponent<LeaderBoard>();
        services.AddComponent<Fps>();
    }
}
