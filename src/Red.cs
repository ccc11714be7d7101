/*
 * Sets up the Red pirate as the mirror of Blue: it starts moving left with its arrow pointing
 * left, and bullets it collects go on the Red Bullet layer so they can hit Blue.
 */
using UnityEngine;

public class Red : Pirate
{

    public override void Init(int id)
    {
        base.Init(id);
        move = -moveAbs;
        arrow.transform.eulerAngles = new Vector3(0, 0, 180);
        arrow.transform.position = new Vector3(transform.position.x - 1, transform.position.y);
        // Bullet 1 is Red's own, the one that id 1 selects in Pirate.Attack.
        bullet1.gameObject.layer = LayerMask.NameToLayer("Red Bullet");
        gameObject.layer = LayerMask.NameToLayer("Red Have Bullet");
    }

    public override void CheckCollisionBullet(Collider2D collision)
    {
        base.CheckCollisionBullet(collision);
        if(collision.gameObject.name == "Bullet 1")
        {
            // Only a loose bullet on the "Bullet" layer can be taken. It is hidden, given Red's
            // bullet layer and recorded for Attack, and the arrow reappears.
            if (bullet1.gameObject.layer == LayerMask.NameToLayer("Bullet"))
            {
                anim.SetBool("HaveBullet", true);
                haveBullet = true;
                collision.gameObject.SetActive(false);
                collision.gameObject.layer = LayerMask.NameToLayer("Red Bullet");
                gameObject.layer = LayerMask.NameToLayer("Red Have Bullet");
                iBullet = 1;
                arrow.gameObject.SetActive(true);
            }
        }
        
        if(collision.gameObject.name == "Bullet 2")
        {
            if (bullet2.gameObject.layer == LayerMask.NameToLayer("Bullet"))
            {
                anim.SetBool("HaveBullet", true);
                haveBullet = true;
                collision.gameObject.SetActive(false);
                collision.gameObject.layer = LayerMask.NameToLayer("Red Bullet");
                gameObject.layer = LayerMask.NameToLayer("Red Have Bullet");
                iBullet = 2;
                arrow.gameObject.SetActive(true);
            }
        }
    }

    public override void ChangeLayerBeforeAttack()
    {
        base.ChangeLayerBeforeAttack();

        // After the throw, Red returns from its Have Bullet layer to plain Red.
        gameObject.layer = LayerMask.NameToLayer("Red");

    } 

}
