/*
 * Drives a grandma who waits until the player steps next to her. From then on, each time the
 * player calls Follow after a move, she trails one step behind. Status goes 0 waiting, 1
 * following, 2 delivered. Once the player comes within a step of the goal, she jumps to the goal
 * and both are removed two seconds later. A car hitting her while she follows removes both and
 * lowers the gold base by 5 when gold is above 5.
 */
using UnityEngine;

public class grandma : MonoBehaviour
{
    // Start is called before the first frame update
    public float xStep;
    public float yStep;
    private float leastDist;
    private Vector3 nextPos;
    private GameObject player;
    private GameObject goal;
    private int status;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        goal = GameObject.FindGameObjectWithTag("goal");
        // This is one diagonal step less 0.05. With both steps 1 it is 1.364, so orthogonal
        // neighbours at 1 count but diagonal ones at 1.414 do not.
        leastDist = (new Vector3(xStep, yStep)).magnitude - 0.05f;
    }

    // Update is called once per frame
    void Update()
    {
        if((Vector3.Distance(transform.position, player.transform.position) < leastDist) && status == 0)
        {
            status = 1;
            nextPos = player.transform.position;
        }
        if (Vector3.Distance(player.transform.position, goal.transform.position) < leastDist && status == 1)
        {
            status = 2;
            transform.position = goal.transform.position;
            Destroy(gameObject, 2);
            Destroy(goal, 2);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (status == 1 && collision.gameObject.tag =="car")
        {
            if(playergold.gold > 5)
            {
                GameObject.Find("GameManager").GetComponent<GameManager>().setInitialGold(-5);
            }
            Destroy(gameObject);
            Destroy(goal);
        }
    }
    public void Follow()
    {
        if(status == 1)
        {
            // She takes the position recorded on the previous call, which keeps her one step
            // behind the player.
            transform.position = nextPos;
            nextPos = player.transform.position;
        }
    }
}
