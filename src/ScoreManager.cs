/*
 * Keeps the run's score, the stored best score and the stored apple total, and writes each to its
 * Text. Stored values live in PlayerPrefs under keys read from a KeyPre on the same object, and
 * the SceneController there decides how much a point is worth.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public GameObject scoreText,appleText;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public int highscore;
    private int totalApple;

    private void Start()
    {
        totalApple = PlayerPrefs.GetInt(GetComponent<KeyPre>().total_apple);
        appleText.GetComponent<Text>().text = totalApple.ToString();

        highscore = PlayerPrefs.GetInt(GetComponent<KeyPre>().highscore);
    }
    public void AddScore()
    {
        // Boss levels (every fifth) add 2 per call and others add 1.
        if (GetComponent<SceneController>().level % 5 == 0)
        {
            score += 2;
        }
        else
        {
            score++;
        }
        SetScoreUI();
    }
    public void SetScoreUI()
    {

        scoreText.GetComponent<Text>().text = score.ToString();
    }

    public void AddApple()
    {
        // Adds to the stored total rather than to totalApple, then refreshes both the field and
        // the text.
        PlayerPrefs.SetInt(GetComponent<KeyPre>().total_apple, PlayerPrefs.GetInt(GetComponent<KeyPre>().total_apple) + 1);
        UpdateAppleOnUI();
    }
    public void UpdateAppleOnUI()
    {
        totalApple = PlayerPrefs.GetInt(GetComponent<KeyPre>().total_apple);
        appleText.GetComponent<Text>().text = totalApple.ToString();
    }
    public void HighScore(GameObject g)
    {
        // The best score is saved only when beaten; both texts are written either way.
        if(highscore< score)
        {
            highscore = score;
            PlayerPrefs.SetInt(GetComponent<KeyPre>().highscore, highscore);
        }
        g.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = score.ToString();
        g.transform.GetChild(1).GetComponent<Text>().text = "Best Score: " + highscore;
    }
}
