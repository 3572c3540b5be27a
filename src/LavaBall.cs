/*
 * Arms, launches and removes a lava ball. While ARMING it grows from scale 0.1 to 5 and shakes in
 * place as its sound fades in. FIRING then pushes it with a fixed force for fireTime, and after
 * idleTime in IDLE it shrinks to nothing and destroys itself. Entering the sea starts a soak
 * animation, and hard hits play a sound.
 */
using DG.Tweening;
using UnityEngine;

public class LavaBall : MonoBehaviour
{
    public AudioClip explodeClip;
    public AudioClip onHitClip;

    public enum LavaBallState
    {
        ARMING,
        FIRING,
        IDLE
    }

    private Vector3 originalPosition;

    public LavaBallState state;

    public float armTime = 2;

    public float fireTime = 0.25f;

    public float idleTime = 5;

    public float stateTime;

    public Vector2 fireForce;

    public float fireForceMagnitude = 50000;

    public float shakeIntensity = 0.1f;

    private Rigidbody2D rigidBody;

    private AudioSource audioSource;

    private Animator animator;

    // Use this for initialization
    private void Start()
    {

        Arm();

        rigidBody = GetComponent<Rigidbody2D>();

        // The push always points up with a random sideways part from -0.5 to 0.5, so with the
        // default fireForceMagnitude its size lies between 50000 and about 55900.
        Vector2 direction = new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), 1);

        this.fireForce = direction * this.fireForceMagnitude;

        originalPosition = transform.position;

        audioSource = GetComponent<AudioSource>();

        audioSource.volume = 0;

        audioSource.DOFade(1, armTime);

        animator = GetComponent<Animator>();
    }

    private void Arm()
    {
		stateTime = 0;
		state = LavaBallState.ARMING;
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		transform.DOScale(5, armTime);
    }

    // Update is called once per frame
    private void FixedUpdate()
    {

        stateTime += Time.deltaTime;

        if (state == LavaBallState.ARMING)
        {

            Vector3 shakeEffect = new Vector3(
                UnityEngine.Random.Range(-shakeIntensity, shakeIntensity),
                UnityEngine.Random.Range(-shakeIntensity, shakeIntensity),
                0);

            // Each step sets the position from originalPosition plus a fresh random offset, so the
            // shake never drifts; Start stores originalPosition before the first FixedUpdate.
            this.transform.position = originalPosition + shakeEffect;

            if (stateTime > armTime)
            {
                this.Fire();
            }
        }
        else if (state == LavaBallState.FIRING)
        {
            // ball of fire should travel for a short time and if water it should stop. 
            if (stateTime > fireTime)
            {
                this.Idle();
            }
            else
            {
                // Force is added on every physics step until fireTime has passed, not just once.
                rigidBody.AddForce(fireForce);
            } 
        }
        else if (state == LavaBallState.IDLE)
        {
            // ball of fire should fadeout after a time
            if (stateTime > idleTime)
            {
                // The shrink takes another idleTime before OnComplete destroys the object.
                this.transform.DOScale(0, idleTime).OnComplete(OnComplete);
            }
        }
    }

    void OnComplete()
    {
        Destroy(this.gameObject);
    }

    private void Idle()
    {
        state = LavaBallState.IDLE;
        stateTime = 0;
    }

    private void Soaked() {
        animator.SetTrigger("soak");
    }

    private void Fire()
    {
        state = LavaBallState.FIRING;
        stateTime = 0;
        audioSource.Stop();
        audioSource.PlayOneShot(explodeClip);
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == Constants.TAG_SEA)
        {
            Soaked();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > 5f) {
            audioSource.PlayOneShot(onHitClip);
        }
    }
}
