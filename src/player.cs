/*
 * Moves the player one grid step per arrow key press, within xMin..xMax and yMin..yMax and
 * MoveCoolDown apart, and asks any grandma to follow after each step. A car hit ends the round
 * unless a helmet absorbs it. The helmet then gives unhurtableTime seconds of immunity, shown by a
 * yellow-to-white tint. Touching a police object sets the policed state for policedTime seconds
 * with a Canvas indicator, which cars read through getpoliced.
 */
using UnityEngine;
using UnityEngine.UI;
public class player : MonoBehaviour
{
    // Start is called before the first frame update
    public float xMin, yMin, xMax, yMax, xStep, yStep;
    public float MoveCoolDown;
    float lastMove;
    public GameManager gameManager;
    bool hurtable = true, wearHelmet = false;
    public float unhurtableTime;
    float unhurtableStart;
    bool policed = false;
    float policedStart;
    public float policedTime;
    GameObject grandma;

    public Image policeCoolDownInd_prefab;
    Image policeCoolDownInd, insideInd;
    void Start()
    {
        GetComponent<Animator>().SetInteger("skin_index", playergold.skin);
    }

    void Update()
    {
        // Moves are blocked while W is held. Each arrow is tested in turn, so several arrows
        // pressed in the same frame can all step.
        if (Time.timeSinceLevelLoad - lastMove > MoveCoolDown && !Input.GetKey(KeyCode.W))
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // The 0.001 margin absorbs float drift at the boundary, so a player sitting at
                // yMax within rounding error takes no further step.
                if (transform.position.y < yMax - 0.001f)
                {
                    transform.position += new Vector3(0, yStep);
                    lastMove = Time.timeSinceLevelLoad;
                    // The grandma is told to follow only after a step that actually happened, so
                    // she receives the position the player just left.
                    checkGrandma();
                }
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (transform.position.y > yMin + 0.001f)
                {
                    transform.position += new Vector3(0, -yStep);
                    lastMove = Time.timeSinceLevelLoad;
                    checkGrandma();
                }
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (transform.position.x > xMin + 0.001f)
                {
                    transform.position += new Vector3(-xStep, 0);
                    lastMove = Time.timeSinceLevelLoad;
                    checkGrandma();
                }
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (transform.position.x < xMax - 0.001f)
                {
                    transform.position += new Vector3(xStep, 0);
                    lastMove = Time.timeSinceLevelLoad;
                    checkGrandma();
                }
            }
        }
        checkUnhurtable();
        checkPoliceTime();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "car" && hurtable)
        {
            // The helmet is used up on the hit, and immunity starts so that overlapping cars in
            // the next moments do no harm.
            if (wearHelmet)
            {
                wearHelmet = false;
                hurtable = false;
                unhurtableStart = Time.timeSinceLevelLoad;
            }
            else
            {
                // Destroy takes effect at the end of the frame, so GameOver still runs.
                Destroy(gameObject);
                gameManager.GameOver();
            }
        }
        if (collision.gameObject.tag == "helmet")
        {
            wearHelmet = true;
            Destroy(collision.gameObject);
        }
        if(collision.gameObject.tag == "police")
        {
            policedStart = Time.timeSinceLevelLoad;
            policed = true;
            // Touching police again while policed replaces the indicator and restarts the timer.
            if (policeCoolDownInd)
                Destroy(policeCoolDownInd.gameObject);
            policeCoolDownInd = Instantiate(policeCoolDownInd_prefab);
            policeCoolDownInd.rectTransform.SetParent(GameObject.Find("Canvas").GetComponent<RectTransform>());
            policeCoolDownInd.rectTransform.localPosition = new Vector3(800, 240);
            Destroy(collision.gameObject);
        }
    }

    void checkUnhurtable()
    {
        if(!hurtable)
        {
            // Blue rises from 0 to 1 across the immunity; halfway through, the colour is (1, 1,
            // 0.5).
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, (Time.timeSinceLevelLoad - unhurtableStart) / unhurtableTime);
            if (Time.timeSinceLevelLoad - unhurtableStart > unhurtableTime)
                hurtable = true;
        }
    }
    void checkPoliceTime()
    {
        if(policed)
        {
            // The indicator is created in the same branch that sets policed, so it exists whenever
            // this runs.
            insideInd = policeCoolDownInd.rectTransform.GetChild(0).gameObject.GetComponent<Image>();
            insideInd.fillAmount = (Time.timeSinceLevelLoad - policedStart) / policedTime;
            if (Time.timeSinceLevelLoad - policedStart > policedTime)
            {
                policed = false;
                Destroy(policeCoolDownInd.gameObject);
            }
        }
    }

    void checkGrandma()
    {
        // The grandma is looked up by tag on every move. If there is none, nothing happens.
        grandma = GameObject.FindGameObjectWithTag("grandma");
        if(grandma)
        {
            grandma.GetComponent<grandma>().Follow();
        }
    }
    public bool getpoliced()
    {
        return policed;
    }
}
