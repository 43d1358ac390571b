/*
 * Runs one round's score display and end screen. Until the round ends, each frame shows the
 * seconds survived, rounded to hundredths, and raises the shared gold total with elapsed time.
 * GameOver freezes those counters, shows the panel and both buttons at zero alpha, and records the
 * rounded time in the ranking. Update then fades them in. Restart reloads the current scene, and
 * Return loads scene index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    public Text surviveTime, goldText;
    public GameObject panel;
    public Button restartButton, returnButton;
    public float GoldTimeRatio;
    int initialGold;
    // Start is called before the first frame update
    float survive;
    bool gameover = false, restart = false;
    void Start()
    {
        goldText.text = playergold.gold.ToString();
        initialGold = playergold.gold;
        panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameover)
        {
            surviveTime.text = (Mathf.Round(Time.timeSinceLevelLoad * 100) / 100).ToString();
            // Gold is recomputed from the base each frame, not added to. Example: initialGold 10
            // and GoldTimeRatio 2 give 10 + (int)3.75 = 13 at 7.5 seconds.
            playergold.gold = initialGold + (int)(Time.timeSinceLevelLoad / GoldTimeRatio);
            goldText.text = playergold.gold.ToString();
        }
        else if (panel.GetComponent<Image>().color.a < 0.8f)
        {
            // Alpha rises 0.01 per frame until the panel reaches 0.8, so the fade takes about 80
            // frames, with the buttons keeping the panel's pace.
            panel.GetComponent<Image>().color += new Color(0, 0, 0, 0.01f);
            restartButton.GetComponent<Image>().color += new Color(0, 0, 0, 0.01f);
            returnButton.GetComponent<Image>().color += new Color(0, 0, 0, 0.01f);
        }
    }
    public void GameOver()
    {
        gameover = true;
        panel.SetActive(true);
        panel.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        restartButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        returnButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        playergold.sort(Mathf.Round(Time.timeSinceLevelLoad * 100) / 100);
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    public void Return()
    {
        SceneManager.LoadScene(0);
    }
    public void setInitialGold(int num)
    {
        // Changing the base rather than the current gold makes the change survive Update's
        // per-frame recompute.
        initialGold += num;
    }
}
