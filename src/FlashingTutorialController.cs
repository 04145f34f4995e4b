/*
 * Runs a tutorial step as a scene singleton. Init hides the flash and the hand, shows the tutorial
 * text and schedules Flashing after 3 s. Flashing shows the flash and hand and opens a 300 ms
 * window whose countdown IsFlashing reports. TapOnTutorial hides them and swaps in the
 * congratulation text, and the thunder sound plays only on the first flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingTutorialController : MonoBehaviour
{
    public AudioClip ThunderSound;

    private float timeFlash;
    protected bool soundPlayed;
    public float flashingLong = 300;

    public GameObject handObject;

    public Text textTutorial;
    public Text textCongrats;

    private static FlashingTutorialController instance = null;

    public static FlashingTutorialController Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    public bool IsFlashing()
    {
        return timeFlash > 0;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the timer runs down here; unlike the other flash controllers, the renderer stays on
        // until TapOnTutorial hides it.
        if (timeFlash > 0)
        {
            timeFlash -= Time.deltaTime * Common.Constant.SECOND;
        }
    }

    public void TapOnTutorial()
    {
        this.transform.gameObject.GetComponent<Renderer>().enabled = false;
        handObject.SetActive(false);

        textTutorial.gameObject.SetActive(false);
        textCongrats.gameObject.SetActive(true);
    }

    protected void RandomNextFlashing()
    {
        // Invoke looks the method up by name, so renaming Flashing silently stops these scheduled
        // calls.
        Invoke("Flashing", 1f);
    }

    protected virtual void Init()
    {
        soundPlayed = false;
        this.transform.gameObject.GetComponent<Renderer>().enabled = false;
        handObject.SetActive(false);

        textTutorial.gameObject.SetActive(true);
        textCongrats.gameObject.SetActive(false);

        Invoke("Flashing", 3f);
    }

    public virtual void Flashing()
    {
        timeFlash = flashingLong;
        this.transform.gameObject.GetComponent<Renderer>().enabled = true;
        handObject.SetActive(true);
        
        // play sound thunder
        PlaySound();
    }

    protected virtual void PlaySound()
    {
        // soundPlayed is cleared only in Init, so repeated flashes stay silent.
        if (soundPlayed)
        {
            return;
        }
        soundPlayed = true;
        GetComponent<AudioSource>().PlayOneShot(ThunderSound);
    }
}
