using UnityEngine;

public class car : MonoBehaviour
{
    // Start is called before the first frame update
    RaycastHit2D[] hits;
    Rigidbody2D rb;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // The larger velocity component picks the facing, so a car sets its animation once from
        // the velocity the spawner gave it.
        if(Mathf.Abs(rb.velocity.x) > Mathf.Abs(rb.velocity.y))
        {
            if(rb.velocity.x > 0)
            {
                GetComponent<Animator>().SetInteger("direction", 0);
            }
            else
            {
                // Leftward travel reuses the rightward animation mirrored by a negative x scale.
                transform.localScale = new Vector3(-0.75f, 1f, 0f);
                GetComponent<Animator>().SetInteger("direction", 0);
            }
        }
        else
        {
            if(rb.velocity.y > 0)
            {
                GetComponent<Animator>().SetInteger("direction", 2);
            }
            else
            {
                GetComponent<Animator>().SetInteger("direction", 1);

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Casts along the travel direction, so a policed player anywhere ahead reverses the car
        // before contact.
        hits = Physics2D.RaycastAll(transform.position, rb.velocity);
        foreach(RaycastHit2D r in hits)
        {
            var col = r.collider.gameObject;
            if (col.tag == "Player" && col.GetComponent<player>().getpoliced())
            {
                rb.velocity *= -1;
            }
        }
        // Called each frame, but the earliest scheduled destroy wins, so the car goes 20 seconds after
        // its first frame.
        Destroy(gameObject, 20);
    }
}
