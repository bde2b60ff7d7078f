/*
 * Reads movement input each frame and applies it as velocity in FixedUpdate, unless isFrozen (set
 * by enemy knockback) or dashing is set. Shift starts a dash that costs two crystals. Footsteps
 * play while moving whenever the effects source is idle.
 */
using System.Collections;
using UnityEngine;

public class PlayerMechanics : MonoBehaviour
{
    public Rigidbody2D rb;
    public float horizontal;
    public float vertical;

    public BoxCollider2D bc;

    public float speedMultiplier = 3;
    public float dashSpeed = 90;

    public bool isFrozen = false;
    public bool dashing = false;

    [SerializeField] AudioClip[] footsteps;
    [SerializeField] AudioClip dashClip;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        bc = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        vertical = Input.GetAxisRaw("Vertical");

        if (horizontal != 0 || vertical != 0)
        {
            if (!SoundManager.Instance.EffectsSource.isPlaying)
            {
                SoundManager.Instance.RandomSoundEffect(footsteps);

            }
        }


        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            if (CrystalTracker.crystals >= 2)
            {
                SoundManager.Instance.Play(dashClip);
                CrystalTracker.crystals -= 2;
                StartCoroutine(Dash());
            }
        }

    }
    void FixedUpdate()
    {
        // Diagonal input is not normalized, so diagonal speed is about 4.24 at the default
        // multiplier.
        if (!isFrozen && !dashing)
            rb.velocity = new Vector2(horizontal * speedMultiplier, vertical * speedMultiplier);
    }

    IEnumerator Dash()
    {
        // Collisions between layers 7 and 8 are turned off globally for the 0.2 s dash. Example:
        // input (1,1) gives a velocity of about (63.6,63.6), which covers roughly 18 units. With
        // no input the direction is zero, and the crystals are spent without any movement.
        Physics2D.IgnoreLayerCollision(7, 8);
        dashing = true;
        Vector3 dashDir = new Vector3(horizontal, vertical).normalized;
        rb.velocity = dashDir * dashSpeed;
        yield return new WaitForSeconds(0.2f);
        rb.velocity = dashDir;
        dashing = false;
        Physics2D.IgnoreLayerCollision(7, 8, false);
    }
}
