/*
 * Plays a timed ending sequence from Update: a sad phase counts down sadTime and fires Cry, a cry
 * phase fades the thanks box and text in from its halfway point and then fires Sleep and the
 * bubble's Create, and a last phase fades them out over stopTalking seconds. Each earlier phase
 * returns early, so only one timer advances per frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Ending : MonoBehaviour
{
    public float sadTime = 7f;
    public float cryTime = 5f;
    public float startTalking = 1f;
    public float stopTalking = 1f;
    public Animator bubbleAnimator;

    private Animator bubAnimator;

    public Image thanksBox;
    public TextMeshProUGUI thanksText;
    
    private float maxCryTime;

    void Awake()
    {
        bubAnimator = GetComponent<Animator>();
        maxCryTime = cryTime;
        // Box and text start fully transparent; only their alpha changes afterward.
        thanksBox.color = new Color(thanksBox.color.r, thanksBox.color.g, thanksBox.color.b, 0);
        thanksText.color = new Color(thanksText.color.r, thanksText.color.g, thanksText.color.b, 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(sadTime > 0)
        {
            sadTime -= Time.deltaTime;
            if(sadTime <= 0)
            {
                bubAnimator.SetTrigger("Cry");
            }
            return;
        }

        if(cryTime > 0)
        {
            cryTime -= Time.deltaTime;
            if(cryTime <= maxCryTime / 2)
            {
                // With startTalking 1, alpha climbs from 0 to 1 over one second, and Lerp holds it
                // at 1 if the cry half lasts longer.
                float alpha = Mathf.Lerp(0, 1, 1 - startTalking);
                thanksBox.color = new Color(thanksBox.color.r, thanksBox.color.g, thanksBox.color.b, alpha);
                thanksText.color = new Color(thanksText.color.r, thanksText.color.g, thanksText.color.b, alpha);

                startTalking -= Time.deltaTime;
            }
            if(cryTime <= 0)
            {
                bubAnimator.SetTrigger("Sleep");
                bubbleAnimator.SetTrigger("Create");
            }
            return;
        }

        if (stopTalking > 0)
        {
            float alpha = Mathf.Lerp(1, 0, 1 - stopTalking);
            thanksBox.color = new Color(thanksBox.color.r, thanksBox.color.g, thanksBox.color.b, alpha);
            thanksText.color = new Color(thanksText.color.r, thanksText.color.g, thanksText.color.b, alpha);

            stopTalking -= Time.deltaTime;
        }
    }
}
