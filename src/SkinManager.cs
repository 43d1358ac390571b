/*
 * Runs the skin shop. It shows the shared gold each frame, and a skin button press either selects
 * an owned skin or buys it at its SkinGold price, enabling the apply button only in those two
 * cases. Apply stores the selection as the active skin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SkinManager : MonoBehaviour
{
    // Start is called before the first frame update
    public Text goldText;
    public Button apply;
    /// <summary>
    /// Starts at the active skin, so Apply with no button pressed keeps it.
    /// </summary>
    int currentChosenSkin = playergold.skin;
    public int[] SkinGold;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        goldText.text = playergold.gold.ToString();
    }

    public void SkinButtonClicked(int skinId)
    {
        if(playergold.SkinAvailable[skinId])
        {
            apply.enabled = true;
            currentChosenSkin = skinId;
        }
        else
        {
            // The test is strictly greater: with a price of 20, exactly 20 gold is not enough.
            if (playergold.gold > SkinGold[skinId])
            {
                playergold.gold -= SkinGold[skinId];
                playergold.SkinAvailable[skinId] = true;
                apply.enabled = true;
                currentChosenSkin = skinId;
            }
            else
                apply.enabled = false;
        }
    }
    public void Return()
    {
        SceneManager.LoadScene(0);
    }
    public void Apply()
    {
        playergold.skin = currentChosenSkin;
    }
}
