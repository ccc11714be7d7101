/*
 * Rescales chosen objects once, from an 800 by 480 layout to the current screen.
 */
using UnityEngine;

public class CanvasScale : MonoBehaviour
{
    [SerializeField]
    private GameObject[] objects;
    private float ratioW, ratioH;

    // Start is called before the first frame update
    void Start()
    {
        ratioW = Screen.width / 800f;
        ratioH = Screen.height / 480f;

        for(int i = 0; i < objects.Length; i++)
        {
            // do on objects[i]
            objects[i].transform.localScale = new Vector3(objects[i].transform.localScale.x * ratioW,
                objects[i].transform.localScale.y * ratioW, objects[i].transform.localScale.z);
            objects[i].transform.position = new Vector3(objects[i].transform.position.x * ratioW,
                objects[i].transform.position.y * ratioH, objects[i].transform.position.z);
        }
        
    }
}
