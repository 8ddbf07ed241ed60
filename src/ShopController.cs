/*
 * Builds the knife shop grid, tracks which skins are owned and lets the player preview, equip or
 * buy them with apples. Start loads the owned list, creates one grid item per skin, then previews
 * the stored current skin. Ownership and the equipped skin are saved in PlayerPrefs under KeyPre
 * keys, and equipping goes through KeyPre.SetSkinForKnife.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public GameObject knifePrefab;
    public Sprite[] knifeSprite;
    public int[] price;
    /// <summary>
    /// i is shared: Create uses it as the running skin index from 0, and HighLightChooseAtIndex
    /// reuses it as a loop counter, so Create must run first.
    /// </summary>
    private int i, indexPriceApple;
    public GameObject knifePreview;
    /// <summary>
    /// Stays -1 until PreviewSkin runs, and BuyAtPreview does nothing while it is -1.
    /// </summary>
    private int knifeId = -1;
    public GameObject buyObject;
    private List<int> listbought;
    private List<GameObject> listKnifeItem;
    private void Start()
    {
        listKnifeItem = new List<GameObject>();
        CheckSkinhasBought();
        Create();
        PreviewSkin(PlayerPrefs.GetInt(GetComponentInParent<KeyPre>().key_current_skin));
    }

    private void CheckSkinhasBought()
    {
        listbought = new List<int>();
        var a = PlayerPrefsX.GetIntArray(GetComponentInParent<KeyPre>().key_buy_skin);
        for (int i = 0; i < a.Length; i++)
        {
            listbought.Add(a[i]);
        }
        // Skin 0 always counts as owned, even when nothing is saved.
        if (!listbought.Contains(0))
            listbought.Add(0);
    }

    private void Create()
    {
        GameObject parent = transform.GetChild(3).GetChild(0).gameObject;
        // Four columns (x = -370, -120, 130, 380) by five rows (y = 500 down to -500) give 20
        // items, filled column by column, so item 6 sits in column 1, row 1. knifeSprite needs at
        // least 20 entries.
        for (int k = -370; k < 381; k += 250)
        {
            for (int h = 500; h > -501; h -= 250)
            {
                GameObject temp = Instantiate(knifePrefab, new Vector3(k, h), Quaternion.identity);
                // SetParent below is called with false, so this local position is kept under the
                // grid parent.
                temp.transform.localPosition = new Vector3(k, h);
                temp.transform.GetChild(1).GetComponent<Image>().sprite = knifeSprite[i];
                if (listbought.Contains(i))
                {
                    temp.transform.GetChild(3).gameObject.SetActive(true);
                }
                temp.GetComponent<KnifeBuy>().index = i;
                temp.transform.SetParent(parent.transform,false);
                listKnifeItem.Add(temp);
                i++;
            }
        }
    }

    public void PreviewSkin(int index)
    {
        knifeId = index;
        HighLightChooseAtIndex(index);
        
        indexPriceApple = price[index];
        knifePreview.transform.GetChild(1).GetComponent<Image>().sprite = knifeSprite[index];
        // An owned skin is equipped and saved as soon as it is previewed; any other skin shows the
        // buy button with its price.
        if(listbought.Contains(index))
        {
            // Setting button
            buyObject.SetActive(false);
            PlayerPrefs.SetInt(GetComponentInParent<KeyPre>().key_current_skin, knifeId);
            GetComponentInParent<KeyPre>().SetSkinForKnife();
        }
        else
        {
            buyObject.SetActive(true);
            buyObject.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = price[index].ToString();
        }
    }

    private void HighLightChooseAtIndex(int index)
    {
        
        for (i = 0; i < listKnifeItem.Count; i++)
        {
            var g = listKnifeItem[i];
            if(i== index)
            {
                g.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                g.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void BuyAtPreview()
    {
        int tolalApple =PlayerPrefs.GetInt(GetComponentInParent<KeyPre>().total_apple);
        if (knifeId == -1)
            return;
        // With 50 apples and a price of 30, the skin is equipped and saved as owned, and 20 apples
        // remain.
        if (tolalApple >= indexPriceApple)
        {
            PlayerPrefs.SetInt(GetComponentInParent<KeyPre>().key_current_skin, knifeId);
            GetComponentInParent<KeyPre>().SetSkinForKnife();
            
            if (!listbought.Contains(knifeId))
                listbought.Add(knifeId);

            int[] arrayId = listbought.ToArray();
            PlayerPrefsX.SetIntArray(GetComponentInParent<KeyPre>().key_buy_skin, arrayId);

            // listKnifeItem is in skin-index order from Create, so knifeId selects that skin's own
            // grid item.
            listKnifeItem[knifeId].transform.GetChild(3).gameObject.SetActive(true);
            PlayerPrefs.SetInt(GetComponentInParent<KeyPre>().total_apple, tolalApple - indexPriceApple);
            GetComponentInParent<ScoreManager>().UpdateAppleOnUI();
            buyObject.SetActive(false);
        }
        else
        {
            ToastPlugin.ToastHelper.ShowToast("Sorry, you do not have enough apples!", false);
        }
    }


}
