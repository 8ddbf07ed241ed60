/*
 * Keeps 20 knife icons, made once in Awake, and shows some of them stacked in a column.
 * ActiveKnifeOnUI moves icons under UiParent and records them in usedPoolUi, and DisAciveKnife
 * returns them and resets the stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIKnifePool : MonoBehaviour
{
    public GameObject UiKnifePrefab;
    private List<GameObject> PoolUi;

    [SerializeField]
    private GameObject UiParent;
    public List<GameObject> usedPoolUi;

    private int maxUiPool = 20;
    private int y = -650;

    private void Awake()
    {
        PoolUi = new List<GameObject>();
        usedPoolUi = new List<GameObject>();
        CreatePool();
    }
    private void CreatePool()
    {
        for (int i = 0; i < maxUiPool; i++)
        {
            GameObject g = Instantiate(UiKnifePrefab, new Vector3(-100, -100, -100), Quaternion.identity);
            g.transform.SetParent(transform, false);
            g.SetActive(false);
            PoolUi.Add(g);
        }
    }

    public void DisAciveKnife(int num)
    {
        // Resets the stacking height and returns used icons to the pool parent, hidden as CreatePool
        // leaves them; ActiveKnifeOnUI shows the ones the next stage needs. Tints are reset too.
        y = -650;
        for (int i = 0; i < usedPoolUi.Count; i++)
        {
            usedPoolUi[i].transform.SetParent(transform, false);
            usedPoolUi[i].SetActive(false);
        }
        usedPoolUi.Clear();

        for (int i = 0; i < PoolUi.Count; i++)
        {
            PoolUi[i].GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }
    }
    public void ActiveKnifeOnUI(int num)
    {

        // Icons are taken from the front of the pool, so num must not exceed 20; each sits 70
        // units above the last, giving y = -650, -580 and -510 for three icons.
        for (int i = 0; i < num; i++)
        {
            PoolUi[i].SetActive(true);
            PoolUi[i].transform.SetParent(UiParent.transform, false);
            PoolUi[i].transform.localPosition = new Vector3(-480, y, 0);
            y += 70;
            usedPoolUi.Add(PoolUi[i]);
        }
    }
}
