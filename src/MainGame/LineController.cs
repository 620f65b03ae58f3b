/*
 * Reacts to objects colliding with this one according to their tag. Each of the four fruit tags
 * leaves its own splash prefab at the object's position, removed after six seconds, and a "Bomb"
 * makes a blast and is destroyed. In classic mode a bomb costs a life through GameManager.LoseLP.
 * In arcade mode it costs five points through DecrementScore and also floats a minesFive object
 * upward for two seconds. The classic manager is checked first, as in FruitController, and other
 * tags do nothing.
 */
using UnityEngine;

public class LineController : MonoBehaviour {

    public GameObject blast;
    public GameObject splash1;
    public GameObject splash2;
    public GameObject splash3;
    public GameObject splash4;

    /// <summary>
    /// Arcade-only; it needs a Rigidbody2D because the bomb branch pushes it upward.
    /// </summary>
    public GameObject minesFive;

    //instantiate splash when fruit destroyed
    private void OnCollisionEnter2D(Collision2D col)
    {
       
        // Fruits are not destroyed here; this only leaves a splash where the fruit was.
        if(GameManager.instance != null)
        {
            if (col.gameObject.tag == "Fruit")
            {
                GameObject fruitInstance = Instantiate(splash1, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);

            }
            else if (col.gameObject.tag == "YellowFruits")
            {
                GameObject fruitInstance = Instantiate(splash2, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);

            }
            else if(col.gameObject.tag == "GreenFruits")
            {
                GameObject fruitInstance = Instantiate(splash3, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);
            }

            else if (col.gameObject.tag == "PurpleFruit")
            {
                GameObject fruitInstance = Instantiate(splash4, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);
            }
            else if (col.gameObject.tag == "Bomb")
            {
                GameObject blastInstance = Instantiate(blast, col.transform.position, Quaternion.identity);
                //make blastInstance sound

                if (MManager.instance.soundPlaying)
                {
                    // The blast's AudioSource is enabled only when sound is on.
                    blastInstance.GetComponent<AudioSource>().enabled = true;
                }

                Destroy(blastInstance.gameObject, 6f);

                Destroy(col.gameObject);

                // LoseLP ignores calls once lives reach zero, so bombs that hit after the last
                // life change nothing.
                GameManager.instance.LoseLP();
            }
        }
        else if(GameManagerArcade.instance != null)
        {
            if (col.gameObject.tag == "Fruit")
            {
                GameObject fruitInstance = Instantiate(splash1, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);

            }
            else if (col.gameObject.tag == "YellowFruits")
            {
                GameObject fruitInstance = Instantiate(splash2, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);

            }
            else if (col.gameObject.tag == "GreenFruits")
            {
                GameObject fruitInstance = Instantiate(splash3, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);
            }

            else if (col.gameObject.tag == "PurpleFruit")
            {
                GameObject fruitInstance = Instantiate(splash4, col.transform.position, Quaternion.identity);
                Destroy(fruitInstance.gameObject, 6f);
            }
            else if (col.gameObject.tag == "Bomb")
            {
                GameObject blastInstance = Instantiate(blast, col.transform.position, Quaternion.identity);
                GameObject mi = Instantiate(minesFive, col.transform.position, Quaternion.identity);
                //make blastInstance sound

                if (MManager.instance.soundPlaying)
                {
                    blastInstance.GetComponent<AudioSource>().enabled = true;
                }

                // A plain force of 5 in the default force mode nudges the marker up, and the
                // marker is gone after 2 seconds.
                mi.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f,5f));

                Destroy(mi.gameObject, 2f);

                Destroy(blastInstance.gameObject, 6f);

                Destroy(col.gameObject);

                // The arcade penalty is 5 points, which DecrementScore clamps at 0.
                GameManagerArcade.instance.DecrementScore(5);
            }
        }

        
    }
}
