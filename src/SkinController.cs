/*
 * Holds the sprite sets for the target, the knife skins and a broken target, and applies them on
 * request. Awake gathers the six win arrays into listWin so that later calls can pick a set by
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinController : MonoBehaviour
{
    //Target sprites
    public GameObject target;
    public Sprite[] target_sprites;

    //Knife sprites

    public Sprite[] knife_skins;

    public GameObject winObject;
    private int indexKnife=-1;
    //WinSprite
    public List<Sprite[]> listWin;
    [SerializeField]
    private Sprite[] win1, win2, win3, win4,win5,win6;
    public void setImageForTarget(int index)
    {
        target.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = target_sprites[index];
    }
    public void setSkinforKnife(List<GameObject> listskin)
    {
        // Every knife in the list gets the skin at KeyPre's current index.
        indexKnife = GetComponentInParent<KeyPre>().current_skin_knife;
        for (int i = 0; i < listskin.Count; i++)
        {
            listskin[i].GetComponent<SpriteRenderer>().sprite = knife_skins[indexKnife];
        }
    }
    public void setImageForDestroyTarget(int index)
    {

        // Only the first three children of winObject and the first three sprites of the chosen set
        // are used; index runs from 0 to 5.
        for (int i = 0; i < 3; i++)
        {
            winObject.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sprite =listWin[index][i];
        }
    }
    private void Awake()
    {
        listWin = new List<Sprite[]>();
        listWin.Add(win1);
        listWin.Add(win2);
        listWin.Add(win3);
        listWin.Add(win4);
        listWin.Add(win5);
        listWin.Add(win6);
    }
}
