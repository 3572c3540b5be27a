#pragma warning disable 618
using UnityEngine;

using CydeVik.Log;

[ExecuteInEditMode]

public class Launcher : MonoBehaviour {

    public Transform launcher;
    public Transform direction;
    public GameObject projectile;
    public float force;
    public float reloadDelay;
    public float attackDelay;
    public AudioClip[] launchSounds;
    public GrenadeLauncherState state;
    public GameObject smokePrefab;
    public AudioSource brokenAudioSource;
    public GameObject light;
    private Vector3 dir;
    private float timer;
    private AudioSource audioSource;
    private ParticleSystem flashingLight;
    private Color idleLightColor = Color.green;
    private Color attackLightColor = Color.red;
    private Color reloadLightColor = Color.yellow;


    public enum GrenadeLauncherState
    {
        IDLE, RELOAD, ATTACKING, ATTACK, DEAD
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        flashingLight = light.GetComponent<ParticleSystem>();
        Idle();
    }

    // Update is called once per frame
    public void Update()
    {
        // Running every frame, this turns IDLE into RELOAD without resetting timer, so time spent
        // idle shortens the first reload.
        if (LevelConfig.IsRunning() && state != GrenadeLauncherState.DEAD && state != GrenadeLauncherState.ATTACK && state != GrenadeLauncherState.ATTACKING)
        {
            Reload();
        }

        timer += Time.deltaTime;

        // The timer resets at each phase change, so shots come about every reloadDelay +
        // attackDelay seconds, e.g. 2 + 1 gives one shot every 3 seconds.
        if (state == GrenadeLauncherState.RELOAD && timer > reloadDelay)
        {
            timer = 0;

            Attacking();
        }

        if (state == GrenadeLauncherState.ATTACKING && timer > attackDelay)
        {
            timer = 0;

            Attack();
        }

        if (state == GrenadeLauncherState.ATTACK)
        {

            // The shot heads away from the direction marker along the line through the launcher,
            // and its rotation is that heading's angle minus 180 degrees.
            dir = (launcher.position - direction.position);
            dir.Normalize();

            GameObject fireArrow = Instantiate(projectile, launcher.transform.position, Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 180, Vector3.forward));
            fireArrow.GetComponent<Rigidbody2D>().AddForce(dir * force, ForceMode2D.Impulse);

            if (audioSource)
            {
                audioSource.PlayOneShot(Utils.GetRandom<AudioClip>(launchSounds));
            }

            timer = 0;
            Reload();
        }
	}

    private void OnDrawGizmos()
    {
        Gizmos.DrawRay(launcher.transform.position, dir);
    }

	public void SetDirection(Vector3 pos) {
		// Calls Update at once so the aim, and any shot that is due, follow the new marker
		// position without waiting for the next frame.
		direction.position = pos;
		Update ();
	}

    public void Idle()
    {
        state = GrenadeLauncherState.IDLE;
        flashingLight.startColor = idleLightColor;
    }

    public void Reload()
    {
        state = GrenadeLauncherState.RELOAD;
        flashingLight.startColor = reloadLightColor;
    }

    public void Attack() {
        state = GrenadeLauncherState.ATTACK;
    }

    public void Attacking()
    {
        state = GrenadeLauncherState.ATTACKING;
        flashingLight.startColor = attackLightColor;
    }

    public void Dead()
    {
        state = GrenadeLauncherState.DEAD;

        flashingLight.enableEmission = false;
    }

    public void DestroyLauncher()
    {
        // Calls after the first are ignored, so only one smoke object is created and the broken
        // sound plays once.
        if (state == GrenadeLauncherState.DEAD)
        {
            return;
        }
        DebugLog.Log("DestroyLauncher");

        Dead();

        GameObject smoke = Instantiate(smokePrefab, transform.position, transform.rotation);
        smoke.transform.parent = transform;

        brokenAudioSource.Play();
    }

    public void ApplyExplosionEffect()
    {
        DestroyLauncher();
    }
}
