/*
 * Turns keys and touches into pirate actions. D and K press Blue's and Red's buttons through
 * GameplayController, and each new touch is tested against the button colliders under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
    [SerializeField]
    private Blue blue;
    [SerializeField]
    private Red red;
    Touch[] touches;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.D))
        {
            GameplayController.Instance.ClickBlueButton();
        }
        if(Input.GetKeyDown(KeyCode.K))
        {
            GameplayController.Instance.ClickRedButton();
        }
        // Touches: each finger that went down this frame presses the button under it.
        touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            if (touches[i].phase == TouchPhase.Began)
            {
                checkButton(touches[i].position);
            }
        }
    }
    void checkButton(Vector3 pos)
    {
        // Converts the touch to world space and finds the 2D collider there; the buttons are told
        // apart by object name.
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(pos);
        if (Physics2D.OverlapPoint(worldPoint))
        {
            GameObject go = Physics2D.OverlapPoint(worldPoint).gameObject;
            if (go.name == "Blue Button")
            {
                // While the win panel is up, either button asks for a new match instead of acting.
                // Touches call the pirate directly, so the button animation plays only on the
                // keyboard path.
                if (GameplayController.Instance.winGame)
                {
                    GameplayController.Instance.NewGame();
                }
                else
                {
                    blue.JumpOrAttack();
                }
                
            }
            if (go.name == "Red Button")
            {
                if (GameplayController.Instance.winGame)
                {
                    GameplayController.Instance.NewGame();
                }
                else
                {
                    red.JumpOrAttack();
                }
            }
        }
    }
}
