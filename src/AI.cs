/*
 * Steers the Blue pirate in place of a player. Each frame it checks whether Blue holds a bullet.
 * If not, GetBullet waits out timeWaitJump, picks a collectable bullet and makes Blue jump when
 * that bullet lies inside the angle window. If so, CheckAttack waits out timeWaitAttack and fires
 * when the arrow points at Red within rangeAttack. Both paths share the bullet and timer fields
 * and act only through Blue's Jump and Attack.
 */
using UnityEngine;

public class AI : MonoBehaviour
{
    [SerializeField] // object in scene
    private Blue blue;
    [SerializeField]
    private Red red;
    [SerializeField]
    private Arrow arrow;
    [SerializeField]
    private Bullet bullet1, bullet2, bullet;

    [SerializeField] // variable
    private float timeWaitAttack, timeWaitJump, rangeAttack;
    private float timeAttack, timeJump;
    private int iBullet;
    /// <summary>
    /// Once a timer sets one of these flags, it stays true until an attack clears both.
    /// </summary>
    private bool canAttack, canJump;

    #region jump

    [SerializeField]
    private float angleJumpMin, angleJumpMax;

    #endregion

    void Start()
    {

    }

    void Update()
    {
        if (!blue.haveBullet)
        {
            GetBullet(); // jump
        }
        else
        {
            // attack
            CheckAttack();
        }
    }
    void CheckBulletNear()
    {
        // A bullet on the "Bullet" layer is lying loose and can be picked up; when both are loose,
        // the nearer one is chosen.
        if (bullet1.gameObject.layer == LayerMask.NameToLayer("Bullet") &&
            bullet2.gameObject.layer == LayerMask.NameToLayer("Bullet"))
        {
            BulletNear();
            return;
        }
        if (bullet1.gameObject.layer == LayerMask.NameToLayer("Bullet")) // bullet 1
        {
            iBullet = 1;
            bullet = bullet1;
            return;
        }

        // bullet 2
        if (bullet2.gameObject.layer == LayerMask.NameToLayer("Bullet"))
        {
            iBullet = 2;
            bullet = bullet2;
            return;
        }

    }

    void BulletNear()
    {
        // Only vertical distance is compared. With Blue at y 0 and bullets at y 2 and y -1, bullet
        // 2 is picked; a tie also picks bullet 2.
        if (Mathf.Abs(bullet1.transform.position.y - transform.position.y) <
            Mathf.Abs(bullet2.transform.position.y - transform.position.y))
        {
            iBullet = 1;
            bullet = bullet1;
        }
        else
        {
            iBullet = 2;
            bullet = bullet2;
        }
    }

    void WaitJump()
    {
        timeJump += Time.deltaTime;
        if(timeJump > timeWaitJump)
        {
            canJump = true;
            timeJump = 0;
        }
    }

    void GetBullet() // jump
    {
        WaitJump();
        if (canJump)
        {
            CheckBulletNear();

            // get the vector direction
            Vector2 vec;
            vec.x = bullet.transform.position.x - transform.position.x;
            vec.y = bullet.transform.position.y - transform.position.y;
            // get the rotate
            float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;

            // Leftward directions are mirrored into the right half so one window serves both
            // sides: a bullet up and to the left at 135 degrees becomes 45.
            if (bullet.transform.position.x < transform.position.x)
            {
                angle = 180 - angle;
            }

            if (angle > angleJumpMin && angle < angleJumpMax)
            {
                blue.Jump();
            }
        }

    }

    void WaitAttack()
    {
        timeAttack += Time.deltaTime;
        if(timeAttack > timeWaitAttack)
        {
            canAttack = true;
            timeAttack = 0;
        }
    }

    void CheckAttack()
    {
        WaitAttack();
        if (canAttack)
        {
            // get the vector direction
            Vector2 vec;
            vec.x = red.transform.position.x - transform.position.x;
            vec.y = red.transform.position.y - transform.position.y;
            // get the rotate
            float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;

            float arrowAngle = arrow.transform.eulerAngles.z;
            // Blue fires only when the direction to Red is within 5 degrees of the arrow and Red
            // is horizontally closer than rangeAttack. Clearing canJump as well restarts the jump
            // wait after the shot.
            if (angle > arrowAngle - 5 && angle < arrowAngle + 5 && canAttack && Mathf.Abs(vec.x) < rangeAttack)
            {
                blue.Attack();
                canAttack = false;
                canJump = false;
            }

        }
    }
}
