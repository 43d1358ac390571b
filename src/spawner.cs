/*
 * Spawns cars at shrinking intervals. spawnCoolDown is recomputed each frame as spawnCoolDownStart
 * divided by elapsed time times spawnCoolDownHard, until it is no longer above
 * spawnCoolDownBottom, after which it stays fixed. Each car enters one step outside a random lane
 * of the 6 by 6 grid and moves at car_speed along that lane.
 */
using UnityEngine;

public class spawner : MonoBehaviour
{
    // Start is called before the first frame update
    public float xStart;
    public float xStep;
    public float yStart;
    public float yStep;
    public float car_speed;
    public GameObject car_prefab;
    public float spawnCoolDownStart;
    public float spawnCoolDownHard;
    public float spawnCoolDown;
    public float spawnCoolDownBottom;
    float lastspawn;
    void Start()
    {
        spawnCoolDown = spawnCoolDownStart;
    }

    // Update is called once per frame
    void Update()
    {
        if(spawnCoolDown > spawnCoolDownBottom)
        {
            // Example: start 3 and hard 0.5 give 3 / 5 = 0.6 at 10 seconds.
            spawnCoolDown = spawnCoolDownStart / (Time.timeSinceLevelLoad * spawnCoolDownHard);
        }

        if (Time.timeSinceLevelLoad - lastspawn > spawnCoolDown)
        {      
            bool isHorizontal = Random.Range(0,2)==1;
            if (isHorizontal)
            {
                int startLane = 2 * Random.Range(0, 2) - 1;
                float xPos = xStart + Random.Range(0, 6) * xStep;
                // startLane -1 puts the car at row 6 with velocity -car_speed, and 1 puts it at
                // row -1 with +car_speed, so with a positive yStep the car heads into the grid.
                float yPos = yStart + (2.5f - startLane * 3.5f) * yStep;
                var obj = Instantiate(car_prefab);
                obj.transform.position = new Vector3(xPos, yPos, 0);
                obj.GetComponent<Rigidbody2D>().velocity = new Vector3(0, startLane * car_speed, 0);
            }
            else
            {
                int startLane = 2 * Random.Range(0, 2) - 1;
                // This uses the same lane choice on the x axis: column 6 moving left or column -1
                // moving right.
                float xPos =  xStart + (2.5f - startLane * 3.5f) * xStep;
                float yPos = yStart + Random.Range(0, 6) * yStep;
                var obj = Instantiate(car_prefab);
                obj.transform.position = new Vector3(xPos, yPos, 0);
                obj.GetComponent<Rigidbody2D>().velocity = new Vector3(startLane * car_speed, 0, 0);
            }
            lastspawn = Time.timeSinceLevelLoad;
        }

    }

}
