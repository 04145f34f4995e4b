/*
 * Drives the player figure through a jump, stun, burn and revive cycle. DoJump launches it left or
 * right at random, and ground contacts mark it grounded. GetStunned swaps the static sprite for
 * the animator. Once a stunned figure lands, Update burns it and counts down 500 ms, then flags it
 * ready to revive and sends the game to the result screen. GetRevived restores the sprite through
 * ResetCharacter.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    /// <summary>
    /// In milliseconds: Update subtracts deltaTime times Constant.SECOND (1000), so at 60 fps about
    /// 16.7 comes off per frame and the burn lasts roughly 30 frames.
    /// </summary>
    private const float BURN_TIME = 500f;

    public AudioClip CharJumpSound;
    public AudioClip CharStunSound;
    public AudioClip CharBurnSound;

    public bool isGrounded;
    public bool isReadyToRevive;
    private bool isStunned;

    private Vector2 speed = new Vector2(2f, 7f);
    private bool facingRight = true;

    /// <summary>
    /// Starts far in the past so the first ground contact is never treated as one right after a
    /// jump.
    /// </summary>
    private float jumpTime = -100f;
    private float burnTime;

    private Animator anim;

    public GameObject spriteCharsPrefab;
    public GameObject charImage;
    public GameObject charAnims;

    // Use this for initialization
    void Start()
    {
        ResetCharacter();
        anim = charAnims.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // GetBurned clears isStunned, so a grounded stunned figure burns just once per stun.
        if (isStunned && isGrounded)
        {
            GetBurned();
        }

        if (burnTime > 0)
        {
            burnTime -= Time.deltaTime * Common.Constant.SECOND;
            if (burnTime <= 0)
            {
                isReadyToRevive = true;
                Common.App.GetInstance().main.GoToResult();
            }
        }
    }

    private void ResetCharacter()
    {
        isStunned = false;
        isGrounded = false;
        isReadyToRevive = false;
        burnTime = 0;

        charImage.SetActive(true);
        // The avatar index saved in SaveData selects the sprite from the prefab's
        // CharacterSpriteHolders list.
        charImage.GetComponent<SpriteRenderer>().sprite = spriteCharsPrefab.GetComponent<CharacterSpriteHolders>().characterSprites[SaveData.currenChosenAvatar];
        charAnims.SetActive(false);
    }

    public void DoJump()
    {
        isGrounded = false;
        jumpTime = Time.time;
        Vector2 velocity = new Vector2();
        // Random.Range with int bounds excludes 2, so random is 0 or 1. A 0 sends the figure left
        // at x -2, a 1 sends it right at x 2, with y 7 either way.
        int random = Mathf.RoundToInt(UnityEngine.Random.Range(0, 2));

        if (random == 0)
        {
            if (facingRight)
            {
                Flip();
            }
            velocity.x = speed.x * -1;
        }
        else
        {
            if (!facingRight)
            {
                Flip();
            }
            velocity.x = speed.x;
        }

        velocity.y = speed.y;
        GetComponent<Rigidbody2D>().velocity = velocity;

        GetComponent<AudioSource>().PlayOneShot(CharJumpSound);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.transform.CompareTag("ground"))
        {
            // Ticks are milliseconds since the last jump. A contact 0.05 s after jumping gives 50,
            // which is below 100, so touching the ground at take-off does not set isGrounded
            // again.
            float tickCount = (Time.time - jumpTime) * Common.Constant.SECOND;
            if (tickCount < Common.Constant.SECOND * 0.1f)
            {
                return;
            }
            isGrounded = true;
        }
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        // Negating the x scale mirrors the sprite together with its child objects.
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void GetRevived()
    {
        transform.localRotation = Quaternion.identity;
        GetComponent<Rigidbody2D>().velocity = Vector2.up * 7f;
        // anim is fetched here when Start has not run yet.
        if (anim == null)
        {
            anim = charAnims.GetComponent<Animator>();
        }
        anim.SetTrigger("Revived");

        ResetCharacter();
    }

    public void GetStunned()
    {
        transform.localRotation = Quaternion.identity;
        GetComponent<Rigidbody2D>().velocity = Vector2.up * 7f;
        charImage.SetActive(false);
        charAnims.SetActive(true);
        // anim is assigned only in Start or GetRevived, so one of them must have run before this
        // call.
        anim.SetTrigger("Stun");
        isStunned = true;
        // Clearing isGrounded makes the burn wait for the next qualifying ground contact after the
        // upward push.
        isGrounded = false;

        GetComponent<AudioSource>().PlayOneShot(CharStunSound);
    }

    private void GetBurned()
    {
        transform.localRotation = Quaternion.identity;
        anim.SetTrigger("Burned");
        charImage.SetActive(false);
        isStunned = false;
        burnTime = BURN_TIME;

        GetComponent<AudioSource>().PlayOneShot(CharBurnSound);
    }
}
