using UnityEngine;

public class Sword : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rg;
    [SerializeField]
    private float speedRotate;

    [SerializeField]
    private EdgeCollider2D edgeCollider;

    bool isFalling;
    public bool isStanding;

    /// <summary>
    /// The edge collider starts as a trigger so the sword passes through surfaces while rising.
    /// Spin direction follows the throw, so it turns the same way it travels.
    /// </summary>
    public void Fire(Vector2 vec)
    {
        gameObject.SetActive(true);
        isStanding = false;
        edgeCollider.isTrigger = true;
        rg.velocity = vec;
        
        if(vec.x > 0)
        {
            speedRotate = Mathf.Abs(speedRotate);
        }
        else
        {
            speedRotate = -Mathf.Abs(speedRotate);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Becomes solid while falling or standing, so it can land on platforms from above and
        // rest there, but not hit them from below.
        if(rg.velocity.y < 0 || isStanding)
        {
            isFalling = true;
            edgeCollider.isTrigger = false;
        }
        else
        {
            isFalling = false;
            edgeCollider.isTrigger = true;
        }

        // Turns the way it was thrown until it stands.
        if (!isStanding)
        {
            transform.Rotate(0, 0, speedRotate * Time.deltaTime);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            if (isFalling)
            {
                rg.velocity = Vector2.zero;
                isStanding = true;
            }
        }

        if(collision.gameObject.tag == "ChangeDirection")
        {
            // Walls send it back at half its current horizontal speed, so each bounce gets slower.
            rg.velocity = new Vector2(rg.velocity.x * -0.5f, rg.velocity.y);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "ChangeDirection")
        {
            rg.velocity = new Vector2(rg.velocity.x * -0.5f, rg.velocity.y);
        }
        if (collision.gameObject.tag == "Ground" && isFalling)
        {
            rg.velocity = Vector2.zero;
        }
    }
}
