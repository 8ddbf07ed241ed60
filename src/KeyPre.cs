/*
 * Holds the PlayerPrefs key names and reads the saved knife skin index on Awake;
 * PlayerPrefs.GetInt gives 0 when nothing has been saved yet.
 */
using UnityEngine;

public class KeyPre : MonoBehaviour
{
    public string total_apple = "total_apple";
    public string key_buy_skin = "buy_Skin";
    public string key_current_skin = "key_current_skin";
    public string key_game_stage = "key_game_stage";
    public string highscore = "highscore";
    public int current_skin_knife;


    private void Awake()
    {
        SetSkinForKnife();
    }
    public void SetSkinForKnife()
    {
        current_skin_knife = PlayerPrefs.GetInt(key_current_skin);
    }
}
