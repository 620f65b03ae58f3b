/*
 * Turns a fruit into two flying halves when it collides with anything while a round is running,
 * and adds one point to the active game mode. The classic GameManager is checked first and the
 * arcade one only if that is null, so both branches do the same work against different managers.
 * Entering a trigger tagged "Romover" removes the fruit without scoring.
 */
using UnityEngine;

public class FruitController : MonoBehaviour {

    /// <summary>
    /// Prefab for the right half. It needs a Rigidbody2D and an AudioSource, and the AudioSource is
    /// enabled only when sound is on.
    /// </summary>
    public GameObject cut1;
    /// <summary>
    /// Prefab for the left half, spawned 2 units to the left with the prefab's own rotation; it
    /// needs a Rigidbody2D.
    /// </summary>
    public GameObject cut2;
    

    private void OnTriggerEnter2D(Collider2D col)
    {

        if(col.gameObject.tag == "Romover" && gameObject != null)
        {

            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
       
        if(GameManager.instance != null)
        {
            // While the game-over panel is up, collisions are ignored and the fruit is neither cut
            // nor scored.
            if ( !GameManager.instance.GameOverMenu.activeSelf)
            {
                //fruit cut
                GameObject cutInstance = Instantiate(cut1, transform.position, Quaternion.identity);
                //change position
                GameObject newCutInstance = Instantiate(cut2, new Vector3(transform.position.x - 2f, transform.position.y, 0), cut2.transform.rotation);
                if (MManager.instance.soundPlaying)
                {
                    cutInstance.GetComponent<AudioSource>().enabled = true;
                }

                // Impulses of (3, 3) and (-3, 3) throw the halves up and apart, each with a random
                // spin between -3 and 3.
                cutInstance.GetComponent<Rigidbody2D>().AddForce(new Vector2(3f, 3f), ForceMode2D.Impulse);
                cutInstance.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-3f, 3f), ForceMode2D.Impulse);

                newCutInstance.GetComponent<Rigidbody2D>().AddForce(new Vector2(-3f, 3f), ForceMode2D.Impulse);
                newCutInstance.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-3f, 3f), ForceMode2D.Impulse);

                // Destroy takes effect at the end of the frame, so the score call below still
                // runs.
                Destroy(gameObject);

                GameManager.instance.IncrementScore(1);
            }


        }
        else if(GameManagerArcade.instance != null)
        {
            if (!GameManagerArcade.instance.GameOverMenu.activeSelf)
            {
                //fruit cut
                GameObject cutInstance = Instantiate(cut1, transform.position, Quaternion.identity);
                //change position
                GameObject newCutInstance = Instantiate(cut2, new Vector3(transform.position.x - 2f, transform.position.y, 0), cut2.transform.rotation);
                if (MManager.instance.soundPlaying)
                {
                    cutInstance.GetComponent<AudioSource>().enabled = true;
                }

                cutInstance.GetComponent<Rigidbody2D>().AddForce(new Vector2(3f, 3f), ForceMode2D.Impulse);
                cutInstance.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-3f, 3f), ForceMode2D.Impulse);

                newCutInstance.GetComponent<Rigidbody2D>().AddForce(new Vector2(-3f, 3f), ForceMode2D.Impulse);
                newCutInstance.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-3f, 3f), ForceMode2D.Impulse);

                Destroy(gameObject);

                GameManagerArcade.instance.IncrementScore(1);
            }
        }

        
      

    }

   
}
