/*
 * Runs one timed arcade round. NewGame resets the score and a 50-second countdown, starts the
 * FruitSpawner and requests ads, then DecreaseTime ticks once a second until it calls Death when
 * time runs out. Meanwhile Update moves the blade's Rigidbody2D to the pointer and enables the
 * blade's collider only while the screen is touched or the mouse button is held. FruitController
 * adds points and LineController removes them through the static instance. Death shows the
 * game-over panel, saves a new best under "ScoreArcade" and shows an interstitial two seconds
 * later, while PauseGame toggles the time scale and the blade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManagerArcade : MonoBehaviour {

    //score values
    private int score;
    /// <summary>
    /// Best score read from PlayerPrefs in NewGame. Death compares the score against it but does
    /// not update it, so the next NewGame reloads the saved value.
    /// </summary>
    private int highScore;

    //decrease time
    private float timeLeft;

    //texts to show scores
    public Text scoreText;
    public Text highScoreText;
    public Text timerText;
    /// <summary>
    /// Recoloured together with timerText: white at the start of a round, red once ten seconds or
    /// fewer remain.
    /// </summary>
    public Text timerText00;

    //game over text
    public Text GameOverScoreText;
    public Text GameOverBestScoreText;

    //pause menu panel
    public GameObject pauseMenu;
    /// <summary>
    /// Mirrors whether the pause panel is active. PauseGame reads it from the panel rather than
    /// flipping it on its own.
    /// </summary>
    private bool isPaused;

    //interstitial state
    private bool interstitialShown;

    //game over panel
    public GameObject GameOverMenu;

    //main panel
    public GameObject MainPanel;

    //lifePoints panel
    public GameObject LifePointsPanel;

    //pause button
    public GameObject pauseButton;
    /// <summary>
    /// Shown on the pause button's first child while playing; ButtonPlay replaces it while paused.
    /// </summary>
    public Sprite ButtonPause;
    public Sprite ButtonPlay;

    //blade
    private Rigidbody2D rb;

    //alarm sound 
    public GameObject alarmSoundManager;

    public AudioClip entringSound;
    public AudioClip alarmSound;

    /// <summary>
    /// Must carry a Rigidbody2D, BoxCollider2D and AudioSource, which Awake and Update fetch
    /// without null checks.
    /// </summary>
    public GameObject blade;

    /// <summary>
    /// Set in Awake. FruitController and LineController test it for null to choose which game mode
    /// they report to.
    /// </summary>
    public static GameManagerArcade instance { get; set; }

    private void Awake()
    {
        instance = this;

        // Cached once so Update can move the blade every frame; Awake runs before Start, so it is
        // ready before NewGame.
        rb = blade.GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {

        NewGame();
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    // On Android the blade jumps to the pointer only when a touch begins, and its
                    // collider stays on until that touch ends, so a cut can only happen between
                    // those two phases.
                    rb.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    rb.GetComponent<BoxCollider2D>().enabled = true;

                    //play sound onBegan
                    if (blade.activeSelf == true && blade.GetComponent<AudioSource>().enabled == true)
                    {
                        rb.GetComponent<AudioSource>().Play();
                    }

                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {

                    rb.GetComponent<BoxCollider2D>().enabled = false;
                }


            }

        }
        else
        {

            // On other platforms the blade follows the mouse every frame the left button is held,
            // and the collider is switched off as soon as the button is released.
            if (Input.GetMouseButton(0))
            {

                rb.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                rb.GetComponent<BoxCollider2D>().enabled = true;
                //play sound onBegan
                if (blade.activeSelf == true && blade.GetComponent<AudioSource>().enabled == true)
                {
                    rb.GetComponent<AudioSource>().Play();
                }
            }
            else
            {
                rb.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        //Arcade
        if (timeLeft < 0)
        {
            // DecreaseTime drives the clock to -1 on its final tick, after calling Death, so this
            // stops the repeating call. The next NewGame starts it again.
            CancelInvoke("DecreaseTime");
        }
    }

    public void NewGame()
    {
        //reset score
        score = 0;
        // 50 seconds. With the repeat set up below (first tick after 2 s, then every 1 s), the
        // display reaches 0 on the 50th tick and Death fires on the 51st.
        timeLeft = 50f;
        //disable pause panel
        pauseMenu.SetActive(false);
        isPaused = false;

        //update time
        Time.timeScale = 1;

        //display score
        scoreText.text = score.ToString();
        timerText.text = timeLeft.ToString();
        timerText00.color = Color.white;
        timerText.color = Color.white;


        // A missing key means no arcade score has been saved yet, so the best starts at 0.
        if (PlayerPrefs.HasKey("ScoreArcade"))
        {
            highScore = PlayerPrefs.GetInt("ScoreArcade");
            highScoreText.text = "BEST : " + highScore;

        }
        else
        {
            highScore = 0;
            highScoreText.text = "BEST : " + highScore;
        }

        //hide GameOverPanel
        GameOverMenu.SetActive(false);

        //enable blade
        blade.SetActive(true);

        //start fruit spawn
        FruitSpawner.instance.InvokeFruitSpawner();

        //enable mainpanel and lifePoints panels
        MainPanel.SetActive(true);
        LifePointsPanel.SetActive(true);

        //enable pause Button
        pauseButton.SetActive(true);

        //disable alarm sound 
        gameObject.GetComponent<AudioSource>().enabled = false;

        //reset pause button sprite
        pauseButton.transform.GetChild(0).GetComponent<Image>().sprite = ButtonPause;

        //decrease timing 
        InvokeRepeating("DecreaseTime", 2f, 1f);

        //play game entering sound
        if (MManager.instance.soundPlaying)
        {
            // The entering clip goes through the alarm manager's AudioSource, the same one
            // DecreaseTime later loads with the alarm clip. The blade's AudioSource is enabled
            // only when sound is on, and Update checks that flag before playing the slice sound.
            alarmSoundManager.GetComponent<AudioSource>().clip = entringSound;
            alarmSoundManager.GetComponent<AudioSource>().Play();
            blade.GetComponent<AudioSource>().enabled = true;
        }

        //************************Ads management*******************************
        if (PlayerPrefs.GetInt("AdsState", 0) == 0)
        {
            // AdsState 0 (GdprState's non-personalised choice, and the default when unset)
            // requests non-personalised ads, and 1 requests personalised ones. Once an
            // interstitial has been shown, it is destroyed before a new one is requested.
            AdsManager.instance.RequestNonPersoBanner();
            if (interstitialShown == true)
            {
                AdsManager.instance.DestroyInterstitial();
            }
            AdsManager.instance.RequestNonPersoInterstitial();
        }
        else if (PlayerPrefs.GetInt("AdsState", 0) == 1)
        {
            AdsManager.instance.RequestBanner();
            if (interstitialShown == true)
            {
                AdsManager.instance.DestroyInterstitial();
            }
            AdsManager.instance.RequestInterstitial();
        }           


    }

    //score management
    public void IncrementScore(int scoreAmount)
    {
        // Has no upper bound; the arcade best is only compared and saved in Death.
        score += scoreAmount;
        scoreText.text = score.ToString();
    }

    //decrement score
    public void DecrementScore(int scoreAmount)
    {
        score -= scoreAmount;
        scoreText.text = score.ToString();

        // Clamps at zero after the fact. With 3 points, a bomb's 5-point penalty gives -2, which
        // is reset to 0 and redrawn.
        if(score < 0)
        {
            score = 0;
            scoreText.text = score.ToString();
        }
    }

    //death mode
    public void Death()
    {
        // Reached from DecreaseTime when time runs out. It hides the play UI and stops spawning
        // before showing the results.
        GameOverMenu.SetActive(true);
        //disable blade
        blade.SetActive(false);
        //disable mainpanel and lifePoints panels
        MainPanel.SetActive(false);
        LifePointsPanel.SetActive(false);
        //disable pause Button
        pauseButton.SetActive(false);

      

        FruitSpawner.instance.StopSpawning();

        //sound
        if (MManager.instance.soundPlaying)
        {
            // Re-enables the manager's own AudioSource, which NewGame switches off, but only when
            // sound is on.
            gameObject.GetComponent<AudioSource>().enabled = true;
        }

        //get highest score
        if(score >= highScore)
        {
            // A tie also rewrites the saved best; both result texts then show the current score.
            PlayerPrefs.SetInt("ScoreArcade", score); //update highest score
            GameOverScoreText.text = score.ToString();
            GameOverBestScoreText.text = score.ToString();
        }
        else
        {
            GameOverScoreText.text = score.ToString();
            GameOverBestScoreText.text = highScore.ToString();
        }

        //destroy ads banner
        AdsManager.instance.DestroyBanner();

        //interstitial
        StartCoroutine(wait());


    }

    public void PauseGame()
    {
        // The panel and the time scale flip together. Pausing sets the scale to 0, which also
        // freezes the countdown invoke, FruitSpawner's invokes and the interstitial delay;
        // resuming sets it back to 1.
        pauseMenu.SetActive(!pauseMenu.activeSelf);
        isPaused = pauseMenu.activeSelf;
        Time.timeScale = Time.timeScale == 0 ? 1 : 0;

        if (isPaused)
        {
            MManager.instance.TurnMuteOn();
            pauseButton.transform.GetChild(0).GetComponent<Image>().sprite = ButtonPlay;
            blade.SetActive(false);


        }
        else
        {
            MManager.instance.TurnMuteOff();
            pauseButton.transform.GetChild(0).GetComponent<Image>().sprite = ButtonPause;
            blade.SetActive(true);
        }


    }

    //load Menu scene
    public void LoadMenuScene()
    {
        // Build index 0 is loaded. Music is turned back on and the banner is re-requested using
        // the stored ad choice.
        SceneManager.LoadScene(0);
        MManager.instance.TurnOn();
        if (PlayerPrefs.GetInt("AdsState", 0) == 0)
        {
            AdsManager.instance.RequestNonPersoBanner();
        }
        else if (PlayerPrefs.GetInt("AdsState", 1) == 1)
        {
            AdsManager.instance.RequestBanner();
        }
    }

    //timer decrease
    private void DecreaseTime()
    {
        // Above ten the count is shown plainly, e.g. 50 becomes 49.
        if(timeLeft > 10)
        {
            timeLeft--;
            timerText.text = timeLeft.ToString();
        }
        else if(timeLeft <= 10 && timeLeft > 0)
        {
            // From 10 down to 1 the value is decremented and zero-padded, so 10 becomes "09" and 1
            // becomes "00". The text turns red and the alarm restarts on every tick.
            timeLeft--;
            timerText.text = "0" + timeLeft;

            //change color
            timerText00.color = Color.red;
            timerText.color = Color.red;

            //play sound
            if (MManager.instance.soundPlaying)
            {
                alarmSoundManager.GetComponent<AudioSource>().clip = alarmSound;
                alarmSoundManager.GetComponent<AudioSource>().Play();
            }


        }
        else
        {
            //stop sound
            timeLeft--;
            // Only reached at 0 or below. The clock drops to -1 so Update cancels the repeat, the
            // alarm is silenced and the round ends.
            alarmSoundManager.GetComponent<AudioSource>().Stop();
            Death();
        }
    }

    IEnumerator wait()
    {
        // WaitForSeconds uses scaled time, so the interstitial appears two game seconds after
        // Death. The flag lets the next NewGame destroy it before requesting another.
        yield return new WaitForSeconds(2f);
        AdsManager.instance.ShowInterstitial();
        interstitialShown = true;
    }
}
