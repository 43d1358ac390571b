/*
 * Gives the player a slow-down skill on Space. When the cooldown has passed and no slow is active,
 * it divides the velocity of every car-tagged object and the spawner's car_speed by breakScale.
 * Once slowTime seconds have passed, it multiplies them back. An indicator on the Canvas refills
 * each frame from the last activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slower : MonoBehaviour
{
    GameObject spawn;
    public Image slowInd_prefab;
    Image slowInd, insideInd;
    public float slowerCoolDown;
    public float slowTime, breakScale;
    bool slowing = false;
    float lastslow;
    spawner spw;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.Find("player");
        animator = player.GetComponent<Animator>();
        spawn = GameObject.Find("spawner");
        spw = spawn.GetComponent<spawner>();
        lastslow = -1 * slowerCoolDown;
        slowInd = Instantiate(slowInd_prefab);
        slowInd.rectTransform.SetParent(GameObject.Find("Canvas").GetComponent<RectTransform>());
        slowInd.rectTransform.localPosition = new Vector3(800, 10);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            // The !slowing check stops the division from stacking if slowerCoolDown is shorter
            // than slowTime.
            if (Time.timeSinceLevelLoad - lastslow > slowerCoolDown && !slowing)
            {
                animator.SetTrigger("slow");
                slowing = true;
                var cars = GameObject.FindGameObjectsWithTag("car");
                foreach (var c in cars)
                {
                    // Example: breakScale 2 turns a car speed of 4 into 2. Cars spawned during the
                    // slow start at the reduced car_speed and are also multiplied back on restore.
                    c.GetComponent<Rigidbody2D>().velocity /= breakScale;
                }
                spw.car_speed /= breakScale;
                lastslow = Time.timeSinceLevelLoad;
            }
        }
        // Restoring by multiplying undoes the division exactly for every car present, whether it
        // existed before the slow or was spawned during it.
        if (slowing && Time.timeSinceLevelLoad - lastslow > slowTime)
        {
            var cars = GameObject.FindGameObjectsWithTag("car");
            foreach (var c in cars)
            {
                c.GetComponent<Rigidbody2D>().velocity *= breakScale;
            }
            spw.car_speed *= breakScale;
            slowing = false;
        }
        insideInd = slowInd.rectTransform.GetChild(0).gameObject.GetComponent<Image>();
        insideInd.fillAmount = (Time.timeSinceLevelLoad-lastslow) / slowerCoolDown;
    }
}
