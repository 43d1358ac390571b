/*
 * Gives the player a teleport skill on the left mouse button. When the cooldown has passed, it
 * moves the player to the map transform nearest the cursor's world position. The candidates are
 * every Transform under the object named map, and an indicator on the Canvas refills from the last
 * teleport time.
 */
using UnityEngine;
using UnityEngine.UI;
public class Teleporter : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject player;
    public Image teleportInd_prefab;
    Image teleportInd, insideInd;
    public Transform[] map;
    public float teleportCoolDown;
    float lastTeleport;
    Camera c;
    Animator animator;
    void Start()
    {
        c = Camera.main;
        lastTeleport = -1 * teleportCoolDown;
        player = GameObject.Find("player");
        animator = player.GetComponent<Animator>();
        // GetComponentsInChildren also returns the map object's own Transform, not only its
        // descendants.
        map = GameObject.Find("map").GetComponentsInChildren<Transform>();
        teleportInd = Instantiate(teleportInd_prefab);
        teleportInd.rectTransform.SetParent(GameObject.Find("Canvas").GetComponent<RectTransform>());
        teleportInd.rectTransform.localPosition = new Vector3(800, 10);
    }

    // Update is called once per frame
    void Update()
    {
        // GetMouseButton stays true while the button is held, so holding it teleports again each
        // time the cooldown lapses.
        if (Input.GetMouseButton(0) )
        {
            if (Time.timeSinceLevelLoad - lastTeleport > teleportCoolDown)
            {
                animator.SetTrigger("teleport");
                float min_dis = float.PositiveInfinity;
                Vector3 targetPos = new Vector3();
                foreach(var t in map)
                {
                    float dis = Vector3.Distance(t.position, c.ScreenToWorldPoint(Input.mousePosition));
                    // Points exactly at the world origin are skipped. If every point is skipped,
                    // targetPos stays at the origin and the player is moved there.
                    if(dis<min_dis && t.position!= new Vector3(0,0,0))
                    {
                        targetPos = t.position;
                        min_dis = dis;
                    } 
                }
                player.GetComponent<Transform>().position = targetPos;
                lastTeleport = Time.timeSinceLevelLoad;
            }
        }
        insideInd = teleportInd.rectTransform.GetChild(0).gameObject.GetComponent<Image>();
        insideInd.fillAmount = (Time.timeSinceLevelLoad - lastTeleport) / teleportCoolDown;
    }
}
