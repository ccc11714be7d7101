/*
 * Runs the match for two pirates through a static Instance. ClickStartButton resets scores and
 * places the pirates, then Update counts down to StartGame, which calls Init so they move. Each
 * kill reported by Bullet adds a point, and CheckWin either schedules Next for another round after
 * timeWaitNext or shows the win panel. During the win panel a tap calls NewGame, which goes
 * through Admob back to ClickStartButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayController : MonoBehaviour
{
    public static GameplayController Instance;

    [SerializeField]
    private Pirate red, blue;

    [SerializeField]
    private Transform[] redPos, bluePos;

    [SerializeField]
    private Animator redButtonAnim, blueButtonAnim;
    [SerializeField]
    private AudioSource stepSource, audioSource;
    [SerializeField]
    private AudioClip startButtonClip;

    [SerializeField]
    private GameObject playPanel, winPanel, startPanel, pausePanel, blueButton, ai;
    [SerializeField]
    private Text winText, redScoreText, blueScoreText, restartText, startText;

    private int redScore, blueScore;

    [SerializeField]
    private float timeWaitNext, timeWaitNew, timeWaitStart;

    private float timeNext, timeNew, timeStart;
    private bool next, waitStart;
    private bool blueDead, redDead;

    /// <summary>
    /// Becomes true once the win-panel delay has passed, so a tap can start a new match.
    /// </summary>
    private bool canNew;
    public bool winGame;

    [SerializeField]
    private GameObject explosion;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void Init()
    {
        winGame = false;

        // The ids choose each pirate's starting bullet: Red holds bullet 1 and Blue holds bullet
        // 2.
        red.Init(1);
        blue.Init(2);

        OnStepAudio();
    }

    private void RandomPos()
    {
        // Integer Random.Range excludes 4, so redPos and bluePos each need at least four points.
        int i = Random.Range(0, 4);

        red.transform.position = redPos[i].position;

        red.FlipX(true);


        int j = Random.Range(0, 4);

        blue.transform.position = bluePos[j].position;

        blue.FlipX(false);
    }

    void OnStepAudio()
    {
        stepSource.gameObject.SetActive(true);
    }

    void OffStepAudio()
    {
        stepSource.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (next)
        {
            timeNext += Time.deltaTime;
            if(timeNext > timeWaitNext)
            {
                timeNext = 0;
                Next();
            }
        }
        if (winGame)
        {
            if (!canNew)
            {
                // Shows whole seconds left: with timeWaitNew 3 and timeNew 1.4, the text reads ( 2
                // ).
                restartText.text = "- Tap to restart ( " + (timeWaitNew - (int)timeNew).ToString()
                + " ) -";
                timeNew += Time.deltaTime;
                if (timeNew > timeWaitNew)
                {
                    timeNew = 0;
                    restartText.text = "- Tap to restart -";
                    canNew = true;
                }
            }
        }

        if (waitStart)
        {
            timeStart += Time.deltaTime;
            // Counts down from one below the wait. With timeWaitStart 4 it shows 3, 2, 1, then Go
            // for the last second, and StartGame runs once timeStart passes 4.
            startText.text = (timeWaitStart - (int)timeStart - 1).ToString();
            if((timeWaitStart - (int)timeStart - 1) == 0)
            {
                startText.text = "Go";
            }
            if(timeStart > timeWaitStart)
            {
                timeStart = 0;
                waitStart = false;
                StartGame();
            }
        }
    }

    public void KillRed()
    {
        redDead = true;

        blueScore++;
        blueScoreText.text = blueScore.ToString();

        red.gameObject.SetActive(false);
        SpawnExplosion(red.transform.position);
        CheckWin();
    }

    public void KillBlue()
    {
        blueDead = true;
        redScore++;
        redScoreText.text = redScore.ToString();

        blue.gameObject.SetActive(false);
        SpawnExplosion(blue.transform.position);
        CheckWin();
    }

    void CheckWin()
    {
        // Steps go silent on every kill, and Init turns them back on for the next round.
        OffStepAudio();
        // The first side to 5 kills wins; Draw shows only when both scores have reached 5 by the
        // time of this check.
        if(redScore < 5 && blueScore < 5)
        {
            next = true;
        }
        else
        {
            // final
            if(redScore >= 5 && blueScore >= 5)
            {
                winText.text = "Draw";
            }
            else
            {
                if(redScore >= 5)
                {
                    winText.text = "Red wIn";
                }
                else
                {
                    winText.text = "Blue wIn";
                }
            }
            startPanel.SetActive(false);
            winPanel.SetActive(true);
            winGame = true;
            // Setting canNew to false starts the restart delay counted in Update.
            canNew = false;
            next = false;
        }
    }

    void SpawnExplosion(Vector3 pos)
    {
        GameObject newExplosion = Instantiate(explosion);
        newExplosion.transform.position = pos;
    }

    public void Next()
    {
        next = false;
        RandomPos();
        Init();
    }

    public void NewGame()
    {
        if (canNew)
        {
            winGame = false;
            canNew = false;
            winPanel.gameObject.SetActive(false);
            // The ad manager calls ClickStartButton either after its ad closes or at once when it
            // skips the ad.
            Admob.instance.ShowInterstitalVideo();
        }
    }

    public void ClickRedButton()
    {
        red.JumpOrAttack();
        redButtonAnim.SetTrigger("Click");
    }

    public void ClickBlueButton()
    {
        blue.JumpOrAttack();
        blueButtonAnim.SetTrigger("Click");
    }
    
    public void ClickStartButton()
    {
        audioSource.PlayOneShot(startButtonClip);
        waitStart = true;
        red.gameObject.SetActive(true);
        blue.gameObject.SetActive(true);
        RandomPos();
        redScore = 0;
        blueScore = 0;
        redScoreText.text = "0";
        blueScoreText.text = "0";
        startPanel.SetActive(false);
        startText.gameObject.SetActive(true);
        winPanel.SetActive(false);
        // The pirates stay frozen through the countdown until StartGame runs Init.
        OffStart();
    }

    void OffStart()
    {
        red.OffStart();
        blue.OffStart();
    }

    void StartGame()
    {
        startText.gameObject.SetActive(false);
        Init();
    }

    public void Pause()
    {
        if (!winGame)
        {
            OffStepAudio();
            pausePanel.SetActive(true);
            // Time.deltaTime is zero while paused, so the countdowns in Update also stop.
            Time.timeScale = 0;
        }
    }

    public void Resume()
    {
        OnStepAudio();
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void Click1vsComButton()
    {
        blueButtonAnim.SetBool("Com", true);
        blueButton.gameObject.SetActive(false);
        // Hides the blue touch button and turns on the object carrying the AI that plays Blue.
        ai.gameObject.SetActive(true);
        ClickStartButton();
    }
    public void Click1vs1Button()
    {
        blueButtonAnim.SetBool("Com", false);
        blueButton.gameObject.SetActive(true);
        ai.gameObject.SetActive(false);
        ClickStartButton();
    }

    public void ClickHomeButton()
    {
        // Cancels a countdown or next round still pending, so nothing starts behind the menu.
        next = false;
        waitStart = false;
        timeNext = 0;
        timeStart = 0;
        startText.gameObject.SetActive(false);
        pausePanel.SetActive(false);
        startPanel.SetActive(true);
        ai.gameObject.SetActive(false);
        blueButton.gameObject.SetActive(false);
        OffStart();
        // Restores normal time in case the menu was opened from the pause panel.
        Time.timeScale = 1;
    }

    public void ClickRateButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.microbattle");
    }
}
