using UnityEngine;

/// <summary>
/// Shows the renderer for flashingLong milliseconds on each Flashing call, then hides it.
/// </summary>
public class FlashingController : MonoBehaviour
{
    public AudioClip ThunderSound;

    private float timeFlash;
    public float flashingLong = 300;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (timeFlash > 0)
        {
            timeFlash -= Time.deltaTime * Common.Constant.SECOND;

            // At zero or below: a countdown that lands exactly on zero ends the flash too.
            if (timeFlash <= 0)
            {
                this.transform.gameObject.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    protected virtual void Init()
    {
        this.transform.gameObject.GetComponent<Renderer>().enabled = false;
    }

    public virtual void Flashing()
    {
        // Calling again while a flash runs restarts the full duration.
        timeFlash = flashingLong;
        this.transform.gameObject.GetComponent<Renderer>().enabled = true;

        // play sound thunder
        PlaySound();
    }

    protected virtual void PlaySound()
    {
        GetComponent<AudioSource>().PlayOneShot(ThunderSound);
    }
}
