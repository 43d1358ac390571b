/*
 * Gives the player a kick skill on the Space key. When the cooldown has passed, it triggers the
 * player's burst animation and spawns four foot hitboxes half a unit above, below, right and left
 * of the player, with the vertical pair rotated 90 degrees. It also puts a cooldown indicator on
 * the Canvas and refills the indicator's first child image each frame from the time since the last
 * kick.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kicker : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject player;
    public GameObject feet_prefab;
    public Image kickInd_prefab;
    Image kickInd, insideInd;
    public float kickCoolDown;
    float lastKick;
    Animator animator;
    void Start()
    {
        player = GameObject.Find("player");
        animator = player.GetComponent<Animator>();
        kickInd = Instantiate(kickInd_prefab);
        kickInd.rectTransform.SetParent(GameObject.Find("Canvas").GetComponent<RectTransform>());
        kickInd.rectTransform.localPosition = new Vector3(800, 10);
        // Backdating by one cooldown makes the kick ready as soon as the level clock passes zero,
        // and the indicator starts full.
        lastKick = -1 * kickCoolDown;
    }
    void Update()
    {
        if(Input.GetKey(KeyCode.Space))
        {
            // GetKey stays true while Space is held, so holding it kicks again each time the
            // cooldown lapses.
            if (Time.timeSinceLevelLoad - lastKick > kickCoolDown)
            {
                animator.SetTrigger("burst");
                GameObject foot;
                foot = Instantiate(feet_prefab);
                foot.transform.position = player.transform.position + new Vector3(0.0f, 0.5f);
                foot.transform.rotation = Quaternion.Euler(0, 0, 90);

                foot = Instantiate(feet_prefab);
                foot.transform.position = player.transform.position + new Vector3(0.0f, -0.5f);
                foot.transform.rotation = Quaternion.Euler(0, 0, 90);

                foot = Instantiate(feet_prefab);
                foot.transform.position = player.transform.position + new Vector3(0.5f, 0.0f);
                foot.transform.rotation = Quaternion.Euler(0, 0, 0);

                foot = Instantiate(feet_prefab);
                foot.transform.position = player.transform.position + new Vector3(-0.5f, 0.0f);
                foot.transform.rotation = Quaternion.Euler(0, 0, 0);

                lastKick = Time.timeSinceLevelLoad;
            }
        }
        insideInd = kickInd.rectTransform.GetChild(0).gameObject.GetComponent<Image>();
        // Fill is elapsed time over cooldown. For example, 1 second after a kick with a 4 second
        // cooldown gives 0.25, and Image.fillAmount clamps anything past 1.
        insideInd.fillAmount = (Time.timeSinceLevelLoad - lastKick) / kickCoolDown;
    }
}
