/*
 * Fades a dirt sprite as cleaning wears its life from 100 down to 0, and gives its animation a
 * random phase offset; Awake must run before Clean, which scales the alpha captured there.
 */
using System;
using UnityEngine;

public class Dirt: MonoBehaviour
{
    private float life = 100;
    private float baseAlpha;
    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        baseAlpha = spriteRenderer.color.a;
    }

    public Boolean Clean(float cleaningPower)
    {
        life -= cleaningPower;
        Debug.Log("Cleaning " + cleaningPower + " Life " + life);

        if(life < 0)
        {
            life = 0;
        }
        // Alpha follows remaining life, so baseAlpha 0.8 at life 40 gives 0.32; RGB is reset to
        // white.
        spriteRenderer.color = new Color(1f, 1f, 1f, (baseAlpha * life) / 100f);

        return life == 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        float offset = UnityEngine.Random.Range(0f, 1f);
        GetComponent<Animator>().SetFloat("Offset", offset);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
