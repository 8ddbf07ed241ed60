/*
 * Keeps ten half-apple objects and hands some out per level. Awake builds them inactive under this
 * pool; CreateHalfApple returns them all to the free list, then moves the requested number into a
 * holder, adding DestroyHalfItem to each child. ActiveItem then shows the holder's children one
 * per call, starting each child's throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class HalfApplePool : MonoBehaviour {

    public GameObject Half_ApplePrefab;
    public List<GameObject> Pool_half_apple;
    public List<GameObject> HalfPoolUsed;
    private List<GameObject> AllHalfApple;

    private int index = 0;

    /// <summary>
    /// Create makes exactly this many, so CreateHalfApple can place at most 10; with the free list
    /// empty, Pool_half_apple[0] throws.
    /// </summary>
    private int maxApple = 10; // max la 10 roi
    
	// Use this for initialization
	void Awake () {
        Pool_half_apple = new List<GameObject>();
         HalfPoolUsed = new List<GameObject>();
        AllHalfApple = new List<GameObject>();

        Create();
	}

    private void Create()
    {
        for (int i = 0; i < maxApple; i++)
        {
            GameObject apple = Instantiate(Half_ApplePrefab, new Vector3(-1, -1, -1000), Quaternion.identity);

            apple.transform.SetParent(transform, false);
            apple.SetActive(false);
            Pool_half_apple.Add(apple);
            AllHalfApple.Add(apple);
        }
    }

    public void CreateHalfApple(int max)
    {
        index = 0;
        DisActive();
        //tao mui kiem cho object trai tao khi pool
        GameObject halfAppleHolder = transform.parent.parent.GetChild(4).gameObject;
        for (int i = 0; i < max; i++)
        {
            // Always takes the head of the free list and removes it, so half apples leave in pool
            // order.
            GameObject apple = Pool_half_apple[0];
            
            apple.transform.localPosition = new Vector3(0, 1, 0);
            for(int j = 0; j < apple.transform.childCount; j++)
            {
                apple.transform.GetChild(j).gameObject.AddComponent<DestroyHalfItem>();
            }
            apple.transform.SetParent(halfAppleHolder.transform, false);
            // change to pool use
            HalfPoolUsed.Add(apple);
            Pool_half_apple.Remove(apple);
        }
    }
    private void DisActive()
    {
        HalfPoolUsed.Clear();
        Pool_half_apple.Clear();

        for (int i = 0; i < AllHalfApple.Count; i++)
        {
            GameObject apple = AllHalfApple[i];
            // An object named TempParent must exist, or Find returns null and this line throws.
            apple.transform.SetParent(GameObject.Find("TempParent").transform, false);
            apple.transform.localPosition = new Vector3(-1, -1, -1000);
            apple.SetActive(false);
            Pool_half_apple.Add(apple);
        }
    
        // Strips the DestroyHalfItem components from the previous level so each child holds only
        // the one added in CreateHalfApple.
        for(int i = 0; i < Pool_half_apple.Count; i++)
        {
            GameObject halfItem = Pool_half_apple[i];
            for (int j = 0; j < halfItem.transform.childCount; j++)
            {
                // xoa scrip trong child
                if (halfItem.transform.GetChild(j).GetComponent<DestroyHalfItem>() != null)
                {
                   Destroy(halfItem.transform.GetChild(j).GetComponent<DestroyHalfItem>());
                }
            }
            halfItem.transform.localPosition = new Vector3(-1, -1, -1000);
            halfItem.transform.SetParent(transform, false);
        }
    }

    public void ActiveItem()
    {
        GameObject halfAppleHolder = transform.parent.parent.GetChild(4).gameObject;
        // index starts at 0 and rises each call, resetting only in CreateHalfApple, so calls
        // reveal the holder's children in sibling order; getStart receives child indices 0 and 1,
        // so halves fly apart.
        halfAppleHolder.transform.GetChild(index).gameObject.SetActive(true);
        for(int i = 0; i < halfAppleHolder.transform.GetChild(index).childCount; i++)
        {
            halfAppleHolder.transform.GetChild(index).GetChild(i).GetComponent<DestroyHalfItem>().getStart(i);
        }
        index++;
    }
}
