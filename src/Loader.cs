/*
 * Drives the scene sequence: a Menu scene loaded additively on Awake, then the dialogue and level
 * scenes of SceneList in order, then an Ending scene. Each transition goes through a black
 * overlay: LoadStart or LoadNext begins a fade to black in FixedUpdate, the scene swap happens
 * only when that fade completes, and a fade back in follows. After each swap, sceneIndex points at
 * the next entry to load, so the scene on screen is sceneIndex - 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    private int sceneIndex;
    private static string[] SceneList = {
        "Dialogue 1", "Level 1",
        "Dialogue 2", "Level 2",
        "Dialogue 3", "Level 3",
        "Dialogue 4", "Level 4",
        "Dialogue 5", "Level 5" };

    public Image Black;
    public float fadeDuration = 1.0f;

    private Boolean fadeOut;
    private Boolean fadeIn;
    private float timeElapsed;

    void Awake()
    {
        LoadMenu();
    }

    public void LoadStart()
    {
        Debug.Log("Start");
        sceneIndex = 0;
        FadeOut();
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
    }

    public void LoadNext()
    {
        FadeOut();
    }

    private void ActualLoadNext()
    {
        // Once all ten entries have loaded, the last one is unloaded and Ending is loaded instead;
        // sceneIndex is not advanced.
        if (sceneIndex >= SceneList.Length)
        {
            Debug.Log("Loading scene Ending");
            SceneManager.UnloadSceneAsync(SceneList[sceneIndex - 1]);
            SceneManager.LoadScene("Ending", LoadSceneMode.Additive);
            FadeIn();
            return;
        }
        Debug.Log("Loading scene [" + sceneIndex + "]" + SceneList[sceneIndex]);
        // Index 8 is Dialogue 5, so the drone stops as the final dialogue begins.
        if(sceneIndex == 8)
        {
            SoundManager.GetSoundManager().StopDrone();
        }
        // The first load replaces the Menu scene; later loads replace the previous list entry.
        if (sceneIndex > 0)
        {
            SceneManager.UnloadSceneAsync(SceneList[sceneIndex - 1]);
        }
        else
        {
            SceneManager.UnloadSceneAsync("Menu");
        }
        SceneManager.LoadScene(SceneList[sceneIndex++], LoadSceneMode.Additive);
        FadeIn();
    }

    private void FixedUpdate()
    {
        if (fadeOut)
        {
            // Both fades run in FixedUpdate, where Time.deltaTime returns the fixed timestep.
            timeElapsed += Time.deltaTime;
            float alpha = Mathf.Lerp(0f, 1f, timeElapsed / fadeDuration);
            Black.color = new Color(Black.color.r, Black.color.g, Black.color.b, alpha);

            if (timeElapsed >= fadeDuration)
            {
                fadeOut = false;
                ActualLoadNext();
            }
        }else if (fadeIn)
        {
            timeElapsed += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, timeElapsed / fadeDuration);
            Black.color = new Color(Black.color.r, Black.color.g, Black.color.b, alpha);

            if (timeElapsed >= fadeDuration)
            {
                fadeIn = false;
            }
        }
    }

    private void FadeOut()
    {
        timeElapsed = 0f;
        Black.color = new Color(Black.color.r, Black.color.g, Black.color.b, 0);
        fadeOut = true;
    }

    private void FadeIn()
    {
        timeElapsed = 0f;
        Black.color = new Color(Black.color.r, Black.color.g, Black.color.b, 1f);
        fadeIn = true;
    }
}
