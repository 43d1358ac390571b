using UnityEngine;

public class feet : MonoBehaviour
{
    // Start is called before the first frame update
    private bool kicked = false;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Called each frame, but the earliest scheduled destroy wins, so each kick hitbox goes about
        // 0.3 seconds after its first frame.
        Destroy(gameObject, 0.3f);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The flag limits one hitbox to a single kick, even if it overlaps several cars.
        if (collision.gameObject.tag == "car" && !kicked)
        {
            // Pushes the car straight away from the foot at a fixed speed of 10, whatever its old
            // speed.
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = (collision.gameObject.transform.position - transform.position).normalized * 10;
            kicked = true;
        }
    }
}
