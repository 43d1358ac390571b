using UnityEngine;
using UnityEngine.UI;
public class SkillManager : MonoBehaviour
{
    public GameObject slower, kicker, teleport;
    // Start is called before the first frame update
    void Start()
    {
        // Skin 0 has no ability; skins 1 to 3 get slow, kick and teleport.
        switch (playergold.skin)
        {
            case 1:
                Instantiate (slower);
                break;
            case 2:
                Instantiate(kicker);
                break;
            case 3:
                Instantiate(teleport);
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
