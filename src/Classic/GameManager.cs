/*
 * Runs a classic round with three lives. NewGame resets the score and lives, restores the heart
 * images, starts the FruitSpawner and requests ads. Update moves the blade to the pointer the same
 * way the arcade manager does. FruitController calls IncrementScore for each cut fruit and
 * LineController calls LoseLP for each bomb. The best score is kept in PlayerPrefs under "Score"
 * and saved as soon as the current score passes it. Losing the last life calls Death, which shows
 * the game-over panel, animates the score texts and shows an interstitial two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    //score values
    private int score;
    /// <summary>
    /// Refreshed from PlayerPrefs on every IncrementScore call rather than kept between calls.
    /// </summary>
    private int highScore;
     
    //blade hand
    private Rigidbody2D rb;

    //texts to show scores
    public Text scoreText;
    public Text highScoreText;

    //lifePoints
    private int lifePoints;
    /// <summary>
    /// Needs at least three entries, because LoseLP hides indices 2, 1 and 0 in that order.
    /// </summary>
    public Image[] lifePointsImages;

    //pause menu panel
    public GameObject pauseMenu;
    private bool isPaused;

    //interstitial state
    private bool interstitialShown;

    //game over panel
    public GameObject GameOverMenu;

    //pause button
    public GameObject pauseButton;
    public Sprite ButtonPause;
    public Sprite ButtonPlay;

    //sound
    private AudioSource audioSource;
   
    public AudioClip enteringAudio;
    public AudioClip gameOverAudio;

    /// <summary>
    /// Also needs a Rigidbody2D and BoxCollider2D, which Awake and Update fetch without checks.
    /// </summary>
    public GameObject blade; //used for check if the audio enabled 
    

    /// <summary>
    /// Set in Awake. FruitController and LineController check it before GameManagerArcade's
    /// instance.
    /// </summary>
    public static GameManager instance { get; set; }

    private void Awake()
    {
        instance = this;
        // Plays the entering and game-over clips; the blade has its own AudioSource for the slice
        // sound.
        audioSource = GetComponent<AudioSource>();
        rb = blade.GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start () {

        NewGame();


	}
	
	// Update is called once per frame
	void Update () {

        if(Application.platform == RuntimePlatform.Android)
        {

            if (Input.touchCount > 0)
            {
                // The collider turns on when a touch begins, with the blade placed at that point,
                // and turns off when the touch ends.
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                   
                    rb.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    rb.GetComponent<BoxCollider2D>().enabled = true;
                    if (blade.activeSelf == true && blade.GetComponent<AudioSource>().enabled == true)
                    {
                        rb.GetComponent<AudioSource>().Play();
                    }
                }
                if(Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                   
                    rb.GetComponent<BoxCollider2D>().enabled = false;
                }
                

            }

        }
        else
        {

            // On any non-Android platform the blade follows the mouse while the left button is
            // held.
            if (Input.GetMouseButton(0))
            {
               
                rb.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                rb.GetComponent<BoxCollider2D>().enabled = true;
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

    }

    public void NewGame()
    {
        //reset score
        score = 0;
        //lifepoints init
        lifePoints = 3;
        //disable pause panel
        pauseMenu.SetActive(false);
        isPaused = false;

        //update time
        Time.timeScale = 1;

        //display score
        scoreText.text = score.ToString();
        // With no saved best yet, the display shows 0.
        if (PlayerPrefs.HasKey("Score"))
        {
            highScoreText.text = PlayerPrefs.GetInt("Score").ToString();
        }
        else
        {
            highScoreText.text = "0";
        }

        // Shows every heart again after LoseLP hid them during the last round.
        foreach (Image lp in lifePointsImages)
        {
            lp.enabled = true;
        }

        //hide GameOverPanel
        GameOverMenu.SetActive(false);

        //start fruit spawn
        FruitSpawner.instance.InvokeFruitSpawner();

        //make PauseButton clickable 
        pauseButton.GetComponent<Button>().interactable = true;

        

        //play sounds
        if (MManager.instance.soundPlaying)
        {
            audioSource.clip = enteringAudio;
            audioSource.Play();

            // The blade's slice sound is only allowed when sound is on; Update checks this enabled
            // flag before playing it.
            blade.GetComponent<AudioSource>().enabled = true;
        }

        //enable blade
        blade.SetActive(true);

        //stop textAnimation score
        scoreText.GetComponent<Animator>().enabled = false;
        // Death starts these animations. Stopping them and resetting the scale to 1 keeps any
        // scale they changed from carrying into the new round.
        highScoreText.GetComponent<Animator>().enabled = false;

        //reset score Size
        scoreText.transform.localScale = new Vector3(1f, 1f, 1f);
        highScoreText.transform.localScale = new Vector3(1f, 1f, 1f);


        //enable pause Button
        pauseButton.SetActive(true);


        //reset pause button sprite
        pauseButton.transform.GetChild(0).GetComponent<Image>().sprite = ButtonPause;

        //ads management
        if (PlayerPrefs.GetInt("AdsState",0) == 0)
        {
            // AdsState 0 (the default) requests non-personalised ads and 1 requests personalised
            // ones, as stored by GdprState. An interstitial that was already shown is destroyed
            // before a new one is requested.
            AdsManager.instance.RequestNonPersoBanner();
            if(interstitialShown == true)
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
        // The saved best is re-read on every call, so a new best is written at once: with 12
        // saved, reaching 13 saves 13 immediately, and a missing key reads as 0.
        score += scoreAmount;
        scoreText.text = score.ToString();

        //update HighestScore
        highScore = PlayerPrefs.GetInt("Score");
        highScoreText.text = highScore.ToString();
        if(score > highScore)
        {
            highScore = score;
            highScoreText.text = highScore.ToString();
            PlayerPrefs.SetInt("Score", highScore);
        }

       
       
    }

    //lifepoints management
    public void LoseLP()
    {
       
        // Ignores bombs once no lives remain, so the index never goes below 0 and Death runs only
        // once.
        if (lifePoints == 0)
        {
            return;
        }
        else
        {
            // Decrements first, then hides that index: with 3 lives, image 2 is hidden and 2 lives
            // remain.
            lifePoints--;
             lifePointsImages[lifePoints].enabled = false;    
        }

        if(lifePoints == 0)
        {
            Death();
        }
    }

    //death mode
    public void Death()
    {
        GameOverMenu.SetActive(true);
        pauseButton.SetActive(false);

        // Enabled here and stopped again in NewGame.
        scoreText.GetComponent<Animator>().enabled = true;
        highScoreText.GetComponent<Animator>().enabled = true;

        // Stops the waves. Fruit already in the air may still collide, but FruitController cuts
        // and scores nothing while the game-over panel is active.
        FruitSpawner.instance.StopSpawning();

        //sound
        if (MManager.instance.soundPlaying)
        {
            audioSource.clip = gameOverAudio;
            audioSource.Play();
        }

        //destroy banner ads
        AdsManager.instance.DestroyBanner();

        //interstitial
        StartCoroutine(wait());

        //diable blade
        blade.SetActive(false);


    }

    public void PauseGame()
    {
        pauseMenu.SetActive(!pauseMenu.activeSelf);
        isPaused = pauseMenu.activeSelf;
        // The time scale flips with the panel. At 0 while paused, FruitSpawner's invokes and the
        // interstitial delay freeze too.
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
        // Build index 0 is loaded. Music is turned on and the banner is re-requested according to
        // the stored ad choice.
        SceneManager.LoadScene(0);
        MManager.instance.TurnOn();
        if(PlayerPrefs.GetInt("AdsState",0) == 0)
        {
            AdsManager.instance.RequestNonPersoBanner();
        }
        else if(PlayerPrefs.GetInt("AdsState",1) == 1)
        {
            AdsManager.instance.RequestBanner();
        }
    }

    

    IEnumerator wait()
    {
        // Waits two seconds of scaled time after Death. The flag lets the next NewGame destroy
        // this interstitial before requesting a new one.
        yield return new WaitForSeconds(2f);
        AdsManager.instance.ShowInterstitial();  
        interstitialShown = true;  
    }
}
