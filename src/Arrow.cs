/*
 * Swings the aiming arrow up and down around its pirate, keeping it on the side the pirate faces.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    private Pirate pirate;
    [SerializeField]
    private float speed, angleMax;
    private float speedAbs;
    // Start is called before the first frame update
    void Start()
    {
        speedAbs = Mathf.Abs(speed);
    }

    // Update is called once per frame
    void Update()
    {
        Rotate();
    }

    void Rotate()
    {
        transform.RotateAround(pirate.transform.position, Vector3.forward
            , speed * Time.deltaTime);
        // check rotate
        CheckRotation();
        
    }

    public void Flip()
    {
        CheckRotation();
    }

    /// <summary>
    /// Reverses the swing at its limits. Facing right, the arrow sweeps between level and angleMax;
    /// facing left, between 180 - angleMax and 180. With angleMax 60 that is 0 to 60 and 120 to 180
    /// degrees. Dropping to or below the pirate's height turns it back upward.
    /// </summary>
    void CheckRotation()
    {
        if (pirate.move > 0)
        {
            if (transform.position.y <= pirate.transform.position.y)
            {
                speed = speedAbs;
            }
            else
            {
                if (transform.eulerAngles.z > angleMax)
                {
                    speed = -speedAbs;
                }
            }
        }
        else
        {
            if (transform.position.y <= pirate.transform.position.y)
            {
                speed = -speedAbs;
            }
            else
            {
                if (transform.eulerAngles.z < 180 - angleMax)
                {
                    speed = speedAbs;
                }
            }
        }
    }
}
