using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a gold text reference and runs no logic.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    // Start is called before the first frame update
    public Text goldText;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
