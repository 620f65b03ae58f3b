/*
 * Destroys its own object when it enters a trigger whose object is tagged "Romover".
 */
using UnityEngine;

public class fruitTriggered : MonoBehaviour {

  

    private void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == "Romover")
        {

            Destroy(gameObject);
        }
    }
}
