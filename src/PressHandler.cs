/*
 * Exposes pointer-down events as a UnityEvent that can be set in the Inspector. It fires when the
 * press begins, not on release the way Button.onClick does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events; 
using UnityEngine.EventSystems;

public class PressHandler : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Marked Serializable so that the Inspector can show and save its listener list.
    /// </summary>
    [System.Serializable]
    public class ButtonPressEvent : UnityEvent { }
    
    public ButtonPressEvent OnPress = new ButtonPressEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        // Called by the EventSystem; this requires an EventSystem in the scene and a raycast
        // target on this object.
        OnPress.Invoke();
    }
}
