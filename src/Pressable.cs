using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An object the player presses and holds: isDown stays true from pointer down to pointer up.
/// </summary>
public class Pressable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    protected Boolean isDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }
}
