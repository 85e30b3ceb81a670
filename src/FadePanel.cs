/*
 * Fades every Image and TextMeshPro text under a canvas in or out over fadeDuration seconds, and
 * swaps this object's panel sprite. FadeIn and FadeOut each stop any running fade before starting
 * their own coroutine, so the latest call wins; the fade-out deactivates the canvas at the end and
 * the fade-in reactivates it first.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FadePanel : MonoBehaviour
{
    public Canvas canvas;
    public Sprite playerPanel;
    public Sprite characterPanel;
    public float fadeDuration = 1.0f;

    private Image[] images;
    private TextMeshProUGUI[] texts;

    // Start is called before the first frame update
    void Start()
    {
        // The default call skips inactive children, so only UI active at Start is collected;
        // FadeIn and FadeOut need these arrays, so they must not run before Start.
        images = canvas.GetComponentsInChildren<Image>();
        texts = canvas.GetComponentsInChildren<TextMeshProUGUI>();
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine());
    }

    public void FadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(FadeInCoroutine());
    }

    public void SetCharacterPanel()
    {
        GetComponent<Image>().sprite = characterPanel;
    }

    public void SetPlayerPanel()
    {
        GetComponent<Image>().sprite = playerPanel;
    }

    private IEnumerator FadeOutCoroutine()
    {
        float timeElapsed = 0f;

        while (timeElapsed < fadeDuration)
        {
            timeElapsed += Time.deltaTime;
            // Elapsed time maps onto alpha 1..0, so fadeDuration 1 and elapsed 0.25 give 0.75;
            // Lerp clamps the last step's overshoot to 0.
            float alpha = Mathf.Lerp(1f, 0f, timeElapsed / fadeDuration);
            foreach (Image image in images)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            }
            foreach(TextMeshProUGUI text in texts)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            }

            yield return null;
        }

        canvas.gameObject.SetActive(false);
    }

    private IEnumerator FadeInCoroutine()
    {
        canvas.gameObject.SetActive(true);

        float timeElapsed = 0f;

        while (timeElapsed < fadeDuration)
        {
            timeElapsed += Time.deltaTime;
            float alpha = Mathf.Lerp(0f, 1f, timeElapsed / fadeDuration);
            foreach (Image image in images)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            }
            foreach (TextMeshProUGUI text in texts)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            }

            yield return null;
        }
    }
}
