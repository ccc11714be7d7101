/*
 * Sets up the Blue pirate: it starts moving right with its arrow level to the right, and bullets
 * it picks up go on the Blue Bullet layer so they can hit Red.
 */
using UnityEngine;

public class Blue : Pirate
{
    public override void Init(int id)
    {
        base.Init(id);

        move = moveAbs;
        // init arrow
        arrow.transform.eulerAngles = new Vector3(0, 0, 0);
        arrow.transform.position = new Vector3(transform.position.x + 1, transform.position.y);
        // Marks bullet 2, the one that id 2 selects in Pirate.Attack, as Blue's own.
        bullet2.gameObject.layer = LayerMask.NameToLayer("Blue Bullet");
        gameObject.layer = LayerMask.NameToLayer("Blue Have Bullet");
    }

    public override void CheckCollisionBullet(Collider2D collision)
    {
        base.CheckCollisionBullet(collision);
        if (collision.gameObject.name == "Bullet 1")
        {
            // A bullet can be taken only while it lies loose on the "Bullet" layer. Taking it
            // hides it, gives it Blue's bullet layer, shows the arrow and records which bullet
            // Attack must fire.
            if (bullet1.gameObject.layer == LayerMask.NameToLayer("Bullet"))
            {
                anim.SetBool("HaveBullet", true);
                haveBullet = true;
                collision.gameObject.SetActive(false);
                collision.gameObject.layer = LayerMask.NameToLayer("Blue Bullet");
                gameObject.layer = LayerMask.NameToLayer("Blue Have Bullet");
                arrow.gameObject.SetActive(true);
                iBullet = 1;
            }
        }
        if(collision.gameObject.name == "Bullet 2")
        {
            if (bullet2.gameObject.layer == LayerMask.NameToLayer("Bullet"))
            {
                anim.SetBool("HaveBullet", true);
                haveBullet = true;
                collision.gameObject.SetActive(false);
                collision.gameObject.layer = LayerMask.NameToLayer("Blue Bullet");
                gameObject.layer = LayerMask.NameToLayer("Blue Have Bullet");
                arrow.gameObject.SetActive(true);
                iBullet = 2;
            }
        }
    }

    public override void ChangeLayerBeforeAttack()
    {
        base.ChangeLayerBeforeAttack();

        // After firing, Blue drops from the Have Bullet layer back to plain Blue.
        gameObject.layer = LayerMask.NameToLayer("Blue");

    } 

}
