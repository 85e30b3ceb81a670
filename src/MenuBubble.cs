/*
 * Pops the menu bubble once: the first click triggers this object's pop animation, wakes a second
 * animator, plays a popping sound and asks the tagged loader to begin loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class MenuBubble : MonoBehaviour, IPointerClickHandler
{

    /// <summary>
    /// Set on the first click and never reset, so later clicks do nothing.
    /// </summary>
    private bool start = false;
    
    private Animator animator;
    public Animator bubAnimator; 
    
    private void Awake()
    {
        animator = GetComponent<Animator>();
        
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!start)
        {
            start = true;
            
            animator.SetTrigger("Pop");
            
            bubAnimator.SetTrigger("WakeUp");

            SoundManager.GetSoundManager().PlayBigBubblePopping();
            
            // The loader is found by tag at click time, so an object tagged "Loader" with a Loader
            // component must exist.
            GameObject.FindWithTag("Loader").GetComponent<Loader>().LoadStart();
        }
    }

    /// <summary>
    /// Logs, waits the given seconds, then logs again; it only runs when started as a coroutine.
    /// </summary>
    private IEnumerator ExecuteAfterTime(float time)
    {
        Debug.Log("Delay");
        yield return new WaitForSeconds(time);
        Debug.Log("Delay DONE");
    }
}
