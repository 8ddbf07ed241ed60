using UnityEngine;

/// <summary>
/// The rate prompt on the persistent ads canvas: shown at each start of the game scene until the
/// player has rated; RateBtn opens the game's store page.
/// </summary>
public class RateMeNow : MonoBehaviour
{
    public string storeUrl;
    public string appStoreID;
    private string key_rated = "key_rated";

    public void ActiveRate()
    {
        gameObject.SetActive(PlayerPrefs.GetInt(key_rated) == 0);
    }

    public void RateBtn()
    {
#if UNITY_IOS || UNITY_TVOS
        GetComponent<AppstoreHandler>().openAppInStore(appStoreID);
#else
        Application.OpenURL(storeUrl);
#endif
        // Remembered, so the prompt stays hidden on later starts too.
        PlayerPrefs.SetInt(key_rated, 1);
        gameObject.SetActive(false);
    }
}
