/*
 * Shared behaviour of both pirates. While started, each walks sideways at move units per second
 * and turns at ChangeDirection triggers. It jumps when empty-handed and otherwise fires its held
 * bullet along the arrow. Blue and Red override Init, CheckCollisionBullet and
 * ChangeLayerBeforeAttack to set their direction and layers. GameplayController calls Init to
 * begin each round and OffStart to freeze them.
 */
using UnityEngine;

public class Pirate : MonoBehaviour
{
    [SerializeField]
    protected Rigidbody2D rg;
    [SerializeField]
    protected Animator anim;
    [SerializeField]
    protected SpriteRenderer spr;

    [SerializeField]
    protected AudioSource audioSource;

    [SerializeField]
    protected AudioClip jumpClip, attackClip;

    [SerializeField]
    protected Transform bulletPosLeft, bulletPosRight;
    [SerializeField]
    protected Bullet bullet1, bullet2;
    [SerializeField]
    protected Arrow arrow;
    [SerializeField]
    protected float jumpSpeed, speedBullet;
    protected float moveAbs;
    /// <summary>
    /// The sign of move is the walking direction, positive to the right; moveAbs keeps the size
    /// captured in Start.
    /// </summary>
    public float move;

    protected float angle;

    public bool haveBullet, onGround;
    /// <summary>
    /// Which bullet Attack fires: 1 or 2, and 0 once it has been thrown.
    /// </summary>
    protected int iBullet;
    protected Vector2 vecBullet;
    bool isStart = false;
    // Start is called before the first frame update
    void Start()
    {
        moveAbs = Mathf.Abs(move);
    }

    public virtual void Init(int id)
    {
        gameObject.SetActive(true);
        haveBullet = true;
        onGround = true;
        isStart = true;
        anim.enabled = true;

        anim.SetBool("HaveBullet", true);
        arrow.gameObject.SetActive(true);

        iBullet = id;

        // Both bullets are hidden at round start, since the pirate holds one.
        bullet1.gameObject.SetActive(false);
        bullet2.gameObject.SetActive(false);
        OnStart();
    }

    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
            // Moves by transform rather than by velocity; the new position also resets z to 0.
            transform.position = new Vector3(transform.position.x + move * Time.deltaTime, transform.position.y);
        }
    }

    public void OnStart()
    {
        isStart = true;
    }

    public void OffStart()
    {
        isStart = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Ground 0")
        {
            onGround = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "ChangeDirection")
        {
            Flip();
        }

        // Pickup is checked only while empty-handed, and the subclass decides which bullet was
        // touched.
        if(collision.gameObject.tag == "Bullet" && !haveBullet)
        {
            CheckCollisionBullet(collision);
        }
    }

    public virtual void CheckCollisionBullet(Collider2D collision)
    {

    }

    public void JumpOrAttack()
    {
        if (haveBullet)
        {
            Attack();
        }
        else{
            Jump();
        }
    }

    public void Jump()
    {
        if (onGround)
        {
            audioSource.PlayOneShot(jumpClip);
            // Only the vertical speed is set; ground contact in OnCollisionEnter2D re-enables
            // jumping.
            rg.velocity = new Vector2(rg.velocity.x, jumpSpeed);
            onGround = false;
        }
    }

    public void Attack()
    {
        audioSource.PlayOneShot(attackClip);
        anim.SetBool("HaveBullet", false);
        // The arrow's world angle sets the launch: speedBullet 10 at 30 degrees gives a velocity
        // of about (8.66, 5).
        angle = arrow.transform.eulerAngles.z;

        // convert to rad
        angle *= Mathf.Deg2Rad;

        // calculate velocity of bullet
        vecBullet.x = speedBullet * Mathf.Cos(angle);
        vecBullet.y = speedBullet * Mathf.Sin(angle);

        // bullet 1
        if(iBullet == 1)
        {
            // Facing right, the bullet starts at bulletPosLeft; facing left, at bulletPosRight.
            if(move > 0)
            {
                bullet1.transform.position = bulletPosLeft.position;
            }
            else
            {
                bullet1.transform.position = bulletPosRight.position;
            }
            bullet1.Fire(vecBullet);
        }

        // bullet 2
        if(iBullet == 2)
        {
            if (move > 0)
            {
                bullet2.transform.position = bulletPosLeft.position;
            }
            else
            {
                bullet2.transform.position = bulletPosRight.position;
            }
            bullet2.Fire(vecBullet);
        }
        iBullet = 0;
        haveBullet = false;
        arrow.gameObject.SetActive(false);

        // Runs after the state is cleared, so subclasses move the pirate off its Have Bullet
        // layer.
        ChangeLayerBeforeAttack();
    }

    public virtual void ChangeLayerBeforeAttack()
    {

    }

    void Flip()
    {
        // Reverses direction and sprite, then lets the arrow choose its swing for the new side.
        move *= -1;
        if (move > 0)
        {
            spr.flipX = false;
        }
        else
        {
            spr.flipX = true;
        }
        arrow.Flip();
    }

    public void FlipX(bool flip)
    {
        spr.flipX = flip;
    }
}
