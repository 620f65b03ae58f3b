/*
 * Launches waves of fruit and bombs from this object's height at random x positions between -7 and
 * 7. A manager's NewGame calls InvokeFruitSpawner, and one second later StartSpawning schedules
 * StartSpawnFruit after another second and then every four seconds. Each wave starts the
 * SpawnFruit coroutine, which throws ten fruits half a second apart, and rolls for zero, one or
 * two bombs. StopSpawning cancels the repeat and the running coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitSpawner : MonoBehaviour {

    public GameObject fruit;
    public GameObject bomb;
    public GameObject[] fruitList;
    /// <summary>
    /// Horizontal half-width of the spawn range.
    /// </summary>
    private float maxX = 7f;

    /// <summary>
    /// Set in Awake; the game managers call it from NewGame and Death.
    /// </summary>
    public static FruitSpawner instance{ get; set;}

    private void Awake()
    {
        instance = this;
    }

    private void Start () {

        
	}


    //invok spawn
    public void InvokeFruitSpawner()
    {
        Invoke("StartSpawning", 1f);
    }

    //start spawn
    public void StartSpawning()
    {
        InvokeRepeating("StartSpawnFruit", 1f, 4f);
    }

    //stop spawn
    public void StopSpawning()
    {
        CancelInvoke("StartSpawnFruit");
        // Stopping by name works because StartSpawnFruit starts the coroutine with the same
        // string.
        StopCoroutine("SpawnFruit");
    }

    //start coroutine
    public void StartSpawnFruit()
    {
        StartCoroutine("SpawnFruit");
        // Integer Range excludes 10, so values run from 0 to 9: 0-2 gives no bomb (30%), 3-6 one
        // bomb (40%) and 7-9 two bombs (30%).
        int nbr = Random.Range(0, 10);
        if (nbr > 2 && nbr < 7)
        {
            SpawnSingleBomb();
        }
        else if (nbr > 6)
        {
            SpawnDoubleBomb();
        }
    }

    //spawn fruits
    IEnumerator SpawnFruit()
    {
        // Ten fruits take 4.5 seconds, longer than the 4-second repeat, so a new wave starts
        // before the previous one has thrown its last fruit.
        for (int i = 0; i < 10; i++)
        {
            //generate random X position
            float random = Random.Range(-maxX, maxX);

            //fruit random position
            Vector3 pos = new Vector3(random, transform.position.y, 0);

            //spawn single random fruit
            int randomListIndex = Random.Range(0, 10);
            // fruitList must hold at least ten prefabs, since indices 0 to 9 are drawn.
            GameObject f = Instantiate(fruitList[randomListIndex], pos, Quaternion.identity);
            // An upward impulse of 14 launches it, and a torque in the default force mode spins it
            // by a random amount between -20 and 20.
            f.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 14f),ForceMode2D.Impulse);
            f.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-20f, 20f));

            yield return new WaitForSeconds(0.5f);

        }
    }

    void SpawnSingleBomb()
    {
        //generate random X position
        float random = Random.Range(-maxX, maxX);

        //fruit random position
        Vector3 pos = new Vector3(random, transform.position.y, 0);

        GameObject b = Instantiate(bomb, pos, Quaternion.identity);
        b.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 14f), ForceMode2D.Impulse);
        b.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-20f, 20f));
    }

    void SpawnDoubleBomb()
    {
        //generate random X position
        float randomDouble1 = Random.Range(-maxX, maxX);
        // The two positions are drawn independently, so the bombs may land close together.
        float randomDouble2 = Random.Range(-maxX, maxX);

        //fruit random position
        Vector3 pos1 = new Vector3(randomDouble1, transform.position.y, 0);
        Vector3 pos2 = new Vector3(randomDouble2, transform.position.y, 0);

        GameObject db1 = Instantiate(bomb, pos1, Quaternion.identity);
        GameObject db2 = Instantiate(bomb, pos2, Quaternion.identity);

        db1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 14f), ForceMode2D.Impulse);
        db1.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-20f, 20f));

        db2.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 14f), ForceMode2D.Impulse);
        db2.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-20f, 20f));
    }

}
