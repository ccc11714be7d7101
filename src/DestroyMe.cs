using UnityEngine;
using UnityEngine.UI;

public class DestroyMe : MonoBehaviour
{
    public float AliveTime;

    // Start is called before the first frame update
    void Start()
    {
        // Lets the spawned object, such as an explosion, remove itself after AliveTime seconds.
        Destroy(gameObject, AliveTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
