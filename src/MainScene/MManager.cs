using UnityEngine;

public class MManager : MonoBehaviour {

    //sound on or off
    public bool soundPlaying = true;

    //music
    private AudioSource audioSource;

    public static MManager instance { get; set; }

    private void Awake()
    {
        //keep one music manager across scenes
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start () {

        TurnOn();
    }

    //mute music on pause
    public void TurnMuteOn()
    {
        audioSource.mute = true;
    }

    public void TurnMuteOff()
    {
        audioSource.mute = false;
    }

    //music on again in the menu
    public void TurnOn()
    {
        audioSource.mute = false;
        if (soundPlaying)
        {
            audioSource.Play();
        }
    }
}
