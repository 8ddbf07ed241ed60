/*
 * Sends this button's skin index to the nearest parent ShopController for preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnifeBuy : MonoBehaviour
{
    public int price;
    public int index;

    public void PreviewSkin()
    {      
        GetComponentInParent<ShopController>().PreviewSkin(index);     
    }
}
