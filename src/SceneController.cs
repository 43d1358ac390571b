using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Scene indices follow the build order: 0 home, 1 game, 2 skins, 3 ranking.
    /// </summary>
    public void Start_Scene()
    {
        SceneManager.LoadScene(1);
    }
    public void Skin_Scene()
    {
        SceneManager.LoadScene(2);
    }
    public void Rank_Scene()
    {
        SceneManager.LoadScene(3);
    }
    public void Back_To_Home()
    {
        SceneManager.LoadScene(0);
    }
}
