using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RankManager : MonoBehaviour
{
    // Start is called before the first frame update
    public Text[] RankText;
    void Start()
    {
        ShowRank();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void ShowRank()
    {
        for(int i=0;i<5;i++)
        {
            // The 0.01 cutoff hides empty slots that still hold Epsilon.
            if(playergold.rank[i] > 0.01f)
                RankText[i].text = playergold.rank[i].ToString();
        }
    }
}
