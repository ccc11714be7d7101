using UnityEngine;

/// <summary>
/// Moves one fired bullet and settles it. While flying it carries its shooter's layer and can kill
/// the other pirate. Once it comes to rest it switches to the neutral "Bullet" layer, where either
/// pirate can pick it up.
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rg;
    [SerializeField]
    private CircleCollider2D collider;
    private float radius;
    private bool isFalling, onGround;
    private float vecX;
    // Start is called before the first frame update
    void Start()
    {
        radius = collider.radius;
    }

    // Update is called once per frame
    void Update()
    {
        if (rg.velocity.y < 0)
        {
            isFalling = true;
        }
        else
        {
            isFalling = false;
        }

        if(onGround && rg.velocity.y == 0)
        {
            // Catches bullets that landed and stopped without passing the contact test in
            // OnCollisionEnter2D.
            gameObject.layer = LayerMask.NameToLayer("Bullet");
        }
    }

    public void Fire(Vector2 vec)
    {
        gameObject.SetActive(true);
        rg.velocity = vec;
        vecX = vec.x;
        onGround = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "ChangeDirection")
        {
            // Bounces back at half the launch horizontal speed rather than the current one, so
            // repeated wall hits do not keep shrinking the speed; the next wall sends it back again.
            rg.velocity = new Vector2(vecX * -0.5f, rg.velocity.y);
            vecX = -vecX;
        }

        if (collision.gameObject.tag == "Ground")
        {
            // Ground only stops a falling bullet, and only when the contact lies under the
            // circle's bottom edge and within its width, so side hits let it keep moving.
            if (isFalling)
            {
                onGround = true;
                Vector3 contact = collision.contacts[0].point;
                Vector3 center = collider.bounds.center;
                if (contact.y <= center.y - radius && (contact.x < center.x + radius && contact.x > center.x - radius))
                {
                    rg.velocity = Vector2.zero;
                    gameObject.layer = LayerMask.NameToLayer("Bullet");
                }
            }
        }

        if(collision.gameObject.tag == "Ground 0")
        {
            // "Ground 0" stops the bullet on any contact, even while rising.
            onGround = true;
            gameObject.layer = LayerMask.NameToLayer("Bullet");
            rg.velocity = Vector2.zero;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Blue")
        {
            // A bullet kills only the opposite pirate, and only while it still carries its
            // shooter's layer; a neutral bullet harms no one.
            if (gameObject.layer == LayerMask.NameToLayer("Red Bullet"))
            {
                GameplayController.Instance.KillBlue();
            }
        }
        if (collision.gameObject.tag == "Red")
        {
            if(gameObject.layer == LayerMask.NameToLayer("Blue Bullet"))
            {
                GameplayController.Instance.KillRed();
            }
        }
    }
}
