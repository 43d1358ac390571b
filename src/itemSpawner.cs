/*
 * Spawns three kinds of objects on their own timers: a helmet and a police object at random map
 * points, and a grandma with her goal. Each kind needs its minimum interval to pass, then a
 * per-frame random roll under its probability, and at most one of each exists at a time. Its timer
 * restarts when it is placed. The grandma starts one row or column outside the 0..5 grid, on a
 * random side and lane.
 */
using UnityEngine;

public class itemSpawner : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject helmet_prefab;
    GameObject helmet;
    public Transform[] map;
    public float leastHelmetInt, helmetProb;
    float lastHelmet;
    public GameObject police_prefab;
    GameObject police;
    public float leastPoliceInt, policeProb;
    float lastPolice;
    public GameObject grandma_prefab, goal_prefab;
    GameObject grandma, goal;
    public float leastGrandmaInt, grandmaProb;
    float lastGrandma;
    public float xStart, xStep, yStart, yStep;
    void Start()
    {
        // Backdating each timer by its interval lets the spawn rolls begin right after level load.
        lastHelmet = -1 * leastHelmetInt;
        lastPolice = -1 * leastPoliceInt;
        lastGrandma = -1 * leastGrandmaInt;
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.timeSinceLevelLoad-lastHelmet > leastHelmetInt)
        {
            // The roll repeats every frame once the interval has passed, so the chance per second
            // grows with frame rate.
            if(Random.value < helmetProb)
            {
                // A destroyed object compares as false, so a new helmet can spawn once the
                // previous one is picked up.
                if(!helmet)
                {
                    helmet = Instantiate(helmet_prefab);
                    helmet.transform.position = map[Random.Range(0, map.Length)].position;
                    lastHelmet = Time.timeSinceLevelLoad;
                }
            }
        }
        if (Time.timeSinceLevelLoad - lastPolice > leastPoliceInt)
        {
            if (Random.value < policeProb)
            {
                if(!police)
                {
                    police = Instantiate(police_prefab);
                    police.transform.position = map[Random.Range(0, map.Length)].position;
                    lastPolice = Time.timeSinceLevelLoad;
                }
            }
        }
        if (Time.timeSinceLevelLoad - lastGrandma > leastGrandmaInt)
        {
            if (Random.value < grandmaProb)
            {
                if (!grandma)
                {
                    bool isHorizontal = Random.value < 0.5f;
                    // This is either -1 or 1 and picks the edge the grandma enters from.
                    int startLane = Random.Range(0, 2) * 2 - 1;
                    grandma = Instantiate(grandma_prefab);
                    goal = Instantiate(goal_prefab);
                    float xPos, yPos;
                    if (isHorizontal)
                    {
                        xPos = xStart + Random.Range(0, 6) * xStep;
                        // Gives row 6 for startLane = -1 and row -1 for startLane = 1, one step
                        // outside the 0..5 grid.
                        yPos = yStart + (2.5f - 3.5f * startLane) * yStep;
                    }
                    else
                    {
                        // This mirrors the horizontal case on the x axis: column 6 for -1 and
                        // column -1 for 1.
                        xPos = xStart + (2.5f - 3.5f * startLane) * xStep;
                        yPos = yStart + Random.Range(0, 6) * yStep;
                    }
                    grandma.transform.position = new Vector3(xPos, yPos);
                    // Negating both coordinates puts the goal at the grandma's position mirrored
                    // through the world origin.
                    goal.transform.position = new Vector3(-xPos, -yPos);
                    lastGrandma = Time.timeSinceLevelLoad;
                }
            }
        }
    }
}
