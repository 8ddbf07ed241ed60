/*
 * Runs one level of knife throwing: Awake finds the pools, target and shard set by child position,
 * SetGamePlayByLevel skins and fills the level, and Update polls for throws after a short delay.
 * Each throw launches the waiting knife, dims one knife icon, moves the knife to the used pool and
 * readies another until knifeCount reaches -1. When every knife sticks, GameWin bursts the target
 * into shards and scatters knives and apples, and a coroutine changes gravity, resets the shards
 * and starts the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour {

    private KnifePool knifePoolScr;
    private ItemFullPool itemScript;
    private HalfApplePool halfAppleScr;
    private UIKnifePool UI_KnifePoolScr;
    private TargetRotate targetRotate;

    [HideInInspector]
    public GameObject target;
    public GameObject ui_knifeTotal;
    private GameObject currentKnife; 

    private int indexKnife;
    public int knifeCount;
    private int maxKnifeCount;
    [HideInInspector]
    public bool isWin;

    public Vector3[] originWin;
    public float TimeTouch = 0.3f;
    void Awake()
    {
        // Child 0 must hold the knife, UI knife, apple and half-apple pools in this sibling order;
        // child 1 is the target and child 2 the shard set used on a win.
        knifePoolScr = transform.GetChild(0).GetChild(0).GetComponent<KnifePool>();
        UI_KnifePoolScr = transform.GetChild(0).GetChild(1).GetComponent<UIKnifePool>();
        itemScript = transform.GetChild(0).GetChild(2).GetComponent<ItemFullPool>();
        halfAppleScr = transform.GetChild(0).GetChild(3).GetComponent<HalfApplePool>();

        target = transform.GetChild(1).gameObject;
        targetRotate = target.GetComponent<TargetRotate>();
    }

    public void SetGamePlayByLevel(int level, int knifeNumber, int knifeOntarget, int appleOntarget,int indexTarget)
    {
        //tach skin cho target
        GetComponentInParent<SkinController>().setImageForTarget(indexTarget); 
        GetComponentInParent<SkinController>().setImageForDestroyTarget(indexTarget);

        GetComponentInParent<SkinController>().setSkinforKnife(knifePoolScr.PoolPrefab);
        knifePoolScr.CreateKnifeOnTarget(knifeOntarget);
        itemScript.CreateAppleOnTargetItem(appleOntarget);
        halfAppleScr.CreateHalfApple(appleOntarget);
        //tao knife tren ui 
         UI_KnifePoolScr.ActiveKnifeOnUI(knifeNumber);

        // knifeCount counts down to -1, so the player throws knifeCount + 1 knives; adding the
        // knives already on the target gives the total that must stick, e.g. 5 + 1 + 2 = 8.
        // knifeCount must hold the level's value before this call.
        maxKnifeCount = knifeCount + 1 + knifeOntarget;
        knifePoolScr.getKnife(GetComponentInParent<SkinController>().knife_skins[GetComponentInParent<KeyPre>().current_skin_knife]);
    }
    void Update()
    {
        // Throws are polled only once TimeTouch drops below zero; PreNextLevel sets it back to
        // 0.3, so input is ignored briefly at each level start.
        TimeTouch -= Time.deltaTime;
        if (TimeTouch < 0)
        {
            Fire();
        }
    }

    void Fire()
    {
          // No throw while the game is over, the second-chance panel shows, the last knife is
          // gone, or the pointer is over a UI element.
          if (GetComponentInParent<SceneController>().isGameover || GetComponentInParent<SceneController>().SeconChanceObj.activeSelf ||knifeCount == -1 || EventSystem.current.IsPointerOverGameObject())
            return;
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)|| isTouchDown())
        {
            FireKnife();
        }
    }
    void FireKnife()
    {
        //dan dao
        currentKnife = knifePoolScr.PoolPrefab[indexKnife];
        // The waiting knife's animator is stopped and its alpha forced to 1 before it flies
        // straight up at 40 units per second.
        currentKnife.GetComponent<Animator>().enabled = false;
        currentKnife.GetComponent<SpriteRenderer>().color = new Color(currentKnife.GetComponent<SpriteRenderer>().color.r,
            currentKnife.GetComponent<SpriteRenderer>().color.g,
         currentKnife.GetComponent<SpriteRenderer>().color.b, 1);
        currentKnife.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 40);

        RemoveOldKnife();

        GetComponentInParent<SceneController>().Playaudio(0);

        // After the final throw knifeCount is -1, so no further knife is readied.
        if(knifeCount != -1)
        {
            knifePoolScr.getKnife(GetComponentInParent<SkinController>().knife_skins[GetComponentInParent<KeyPre>().current_skin_knife]);
        }
    }

    public void RemoveOldKnife()
    {
        DetectKnifeCount(knifeCount);
        currentKnife.GetComponent<BoxCollider2D>().enabled = true;

        //thay doi sang pool knife da dung 
        knifePoolScr.ChangeToPoolUse(currentKnife);
    }

    void DetectKnifeCount(int i)
    {
        if (knifeCount == -1)
            return;
        // The icon at the current count dims before the decrement, so icons darken from the
        // highest index down: with knifeCount 5, icon 5 dims and the count becomes 4.
        ui_knifeTotal.transform.GetChild(i).GetComponent<Image>().color = GetComponentInParent<SceneController>().color[0];
        knifeCount -= 1;
    }

    public void GameWin()
    {
        // Returns early only when a win is recorded and the game is over; either flag alone does
        // not stop it.
        if (isWin == true && GetComponentInParent<SceneController>().isGameover == true) return;
        //thang roi
        if (knifeCount == -1 && target.transform.GetChild(1).childCount == maxKnifeCount)
        {
            // Reached only when every knife is thrown and the target's child 1 holds exactly
            // maxKnifeCount objects.
            KnifeUsed();
            targetRotate.enabled = false;
            transform.GetChild(2).gameObject.SetActive(true);
            //phan manh khi win
            for (int i = 0; i < transform.GetChild(2).childCount; i++)
            {
                // Shards past index 2 get a random light colour and a drift of at most 2 per axis;
                // shards 0 and 2 fly right and shard 1 left, faster.
                if (i > 2)
                {
                    transform.GetChild(2).GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().color = new Color(Random.Range(0.5f, 1), Random.Range(0.5f, 1),
                            Random.Range(0.5f, 1), 1);
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().xVelo = Random.Range(-2f, 2f);
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().yVelo = Random.Range(-2f, 2f);
                }
                else if (i == 0)
                {
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().xVelo = Random.Range(10f, 20f);
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().yVelo = Random.Range(-2f, 5f);
                }
                else if(i == 1)
                {
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().xVelo = Random.Range(-20f, -10f);
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().yVelo = Random.Range(-2f, 5f);
                }
                else if (i == 2)
                {
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().xVelo = Random.Range(5f, 15f);
                    transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().yVelo = Random.Range(-2f, 5f);
                }
                transform.GetChild(2).GetChild(i).GetComponent<DesTroyTarget>().AddVelocity();
            }
          
            target.transform.GetChild(0).gameObject.SetActive(false); //textwin
            isWin = true;

            //trai tao roi
            itemScript.FlyingUsed();

            GetComponentInParent<SceneController>().Playaudio(2);

            StartCoroutine(PreNextLevel(0.3f));   
        }
    }

    bool isTouchDown()
    {
        // Only the first touch counts, and only in the frame it begins.
        return Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
    }

    void KnifeUsed()
    {
        // Each used knife gets a KnifeCollider if it lacks one, then receives the used-knife count
        // and its own index.
        for(int i = 0; i < knifePoolScr.poolUsed.Count; i++)
        {
            //chay animation
            if (knifePoolScr.poolUsed[i].GetComponent<KnifeCollider>() == null)
            {
                knifePoolScr.poolUsed[i].AddComponent<KnifeCollider>();
            }
            knifePoolScr.poolUsed[i].GetComponent<KnifeCollider>().AddVelocityWhenWin(knifePoolScr.poolUsed.Count,i);
        }
    }
    IEnumerator PreNextLevel(float t)
    {
        yield return new WaitForSeconds(t);
        // Gravity becomes -80 after 0.3 s so pieces fall fast, then -10 after another 1.5 s (t +
        // 1.2).
        Physics2D.gravity = new Vector2(0, -80);

        yield return new WaitForSeconds(t+1.2f);
        Physics2D.gravity = new Vector2(0, -10);
        //out manh roi quay lai vi tri ban dau
        transform.GetChild(2).gameObject.SetActive(false);
        for (int i = 0; i < transform.GetChild(2).childCount; i++)
        {
            // originWin needs one entry per shard, in sibling order, to put each back where it
            // started.
            transform.GetChild(2).GetChild(i).localPosition = originWin[i];
            transform.GetChild(2).GetChild(i).localRotation = Quaternion.Euler(Vector3.zero);
        }

        itemScript.ChangeToPoolWhenWin();
        GetComponentInParent<SceneController>().NextLevel();
        GetComponentInParent<SceneController>().isGameover = false;
        TimeTouch = 0.3f;
    }
}
