using UnityEngine;

public class Actor : MonoBehaviour
{
    public GameObject Ground { get; protected set; }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Ground holds the last platform touched.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Platform")
        {
            Ground = coll.gameObject;
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Platform" && coll.gameObject == Ground)
        {
            // Only leaving the platform held as Ground clears it, so stepping onto the next one keeps it.
            Ground = null;
        }
    }
}
