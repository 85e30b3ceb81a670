/*
 * Controls a bubble that inflates while isDown is set and launches upward once released.
 * FixedUpdate runs a cycle: Grow scales it from zero to its scene scale, ChangeScale inflates it
 * further, Launch moves it upward, and a pop pauses everything for 1.5 seconds before Reset
 * returns it to the start position. Orbs it touches raise or lower the cleaning power it carries,
 * and touching the DirtyBoi pops it and passes that power to DirtyBoi.Hit.
 */
using System;
using UnityEngine;

public class MainBubble: Pressable
{
    // Resets
    private Vector3 scaleModifier = new Vector3(growScaleModifier, growScaleModifier, growScaleModifier);
    private Vector3 velocity = new Vector3(0, 0, 0);
    private Vector3 stoppinModifier = new Vector3(0.95f, 0.95f, 0.95f);
    private Boolean readyToLaunch;
    private Boolean growing;
    private Vector3 minScale;
    private Vector3 startingPosition;
    private float launchTime;
    private Boolean launching;
    private Boolean stopping;
    private float stoppingTime;
    public int cleaningPower = 1;
    private int actualCleaningPower;

    private Animator animator;
    private Boolean inflateSound;


    // Constants
    private static float maxScale = 0.5f;
    private static float growScaleModifier = 0.003f;
    private static float speed = 2.0f;
    private static Vector3 direction = new Vector3(0, 0.1f, 0);


    void Awake()
    {
        minScale = transform.localScale;
        startingPosition = transform.position;
        actualCleaningPower = cleaningPower;
        animator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Reset();
    }

    void FixedUpdate()
    {
        if (stopping)
        {
            stoppingTime += Time.deltaTime;

            if (stoppingTime >= 1.5)
            {
                Reset();
            }

            return;
        }

        ChangeScale();
        Grow();
        Launch();
    }

    private void ChangeScale()
    {
        if (!growing && isDown)
        {
            if (!inflateSound)
            {
                SoundManager.GetSoundManager().PlayBubbleStretching();
                inflateSound = true;
            }
            readyToLaunch = true;
            // Inflation stops once x scale reaches maxScale, but readyToLaunch is already set, so
            // a release still launches.
            if (transform.localScale.x >= maxScale) {
                return;
            }
            transform.localScale += scaleModifier;
        }
    }

    private void Launch()
    {
        if(!growing && !isDown && readyToLaunch)
        {
            SoundManager.GetSoundManager().StopBubbleStretching();
            readyToLaunch = false;
            // Moves 0.2 units up each physics step (2 * 0.1); after 5 seconds without a hit, Reset
            // brings it back.
            velocity = speed * direction;
            launching = true;
            Debug.Log("LAUNCH " + velocity);
        }

        if (launching)
        {
            transform.position += velocity;
            launchTime += Time.deltaTime;

            if(launchTime >= 5)
            {
                Reset();
            }
        }
    }

    private void Reset()
    {
        animator.SetTrigger("Reset");
        actualCleaningPower = cleaningPower;
        // Scale drops to zero so Grow can rebuild it to minScale at three times the inflate rate;
        // input is ignored until growing is cleared.
        transform.localScale = new Vector3(0,0,0);
        transform.position = startingPosition;
        velocity = new Vector3(0, 0, 0);
        launchTime = 0;
        launching = false;
        growing = true;
        stopping = false;
        inflateSound = false;
    }

    private void Grow()
    {
        if (growing)
        {
            transform.localScale += scaleModifier * 3f;

            // Snapping to minScale discards the last step's overshoot.
            if (transform.localScale.x >= minScale.x)
            {
                transform.localScale = minScale;
                growing = false;
            }
        }
    }

    private void Stop()
    {
        SoundManager.GetSoundManager().PlayBubblePopping();
        animator.SetTrigger("DoPop");
        stopping = true;
        stoppingTime = 0;
        velocity = new Vector3(0, 0, 0);
    }

    private void HitDirtyBoi(DirtyBoi dirtyBoi)
    {
        Debug.Log("Cleaning " + actualCleaningPower);
        Stop();
        dirtyBoi.Hit(actualCleaningPower);
    }

    private void HitOrb(OrbScript orb)
    {
        // Orbs touched while popping are neither counted nor exploded.
        if (stopping)
        {
            return;
        }
        if(orb.value < 0)
        {
            actualCleaningPower--;
            SoundManager.GetSoundManager().PlayBubbleMeeting();
        }
        if (orb.value > 0) {
            actualCleaningPower++;
        }
        // Power 1 plus one negative orb gives 0, so the bubble pops before reaching the target;
        // the orb still explodes.
        if (actualCleaningPower < 1)
        {
            Stop();
        }
        orb.explode();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Enter");
        if(collision.gameObject.tag == "DirtyBoi")
        {
            HitDirtyBoi(collision.gameObject.GetComponent<DirtyBoi>());
            return;
        }
        if (collision.gameObject.tag == "Orb")
        {
            HitOrb(collision.gameObject.GetComponent<OrbScript>());
            return;
        }
    }
}
