/*
 * Shows a flash sprite for flashingLong milliseconds, 200 by default, then hides it and calls
 * GiftController.Instance.DoThunder once.
 */
using UnityEngine;

public class FlashingGiftController : MonoBehaviour
{
    public AudioClip ThunderSound;

    private float timeFlash;
    /// <summary>
    /// Inspector value; Update counts it down by deltaTime times 1000.
    /// </summary>
    public float flashingLong = 200;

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
            // Calling Flashing again before the time runs out resets the timer, so DoThunder fires
            // once, after the last flash ends.
            if (timeFlash <= 0)
            {
                this.transform.gameObject.GetComponent<Renderer>().enabled = false;
                GiftController.Instance.DoThunder();
            }
        }
    }

    protected virtual void Init()
    {
        this.transform.gameObject.GetComponent<Renderer>().enabled = false;
    }

    public virtual void Flashing()
    {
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
