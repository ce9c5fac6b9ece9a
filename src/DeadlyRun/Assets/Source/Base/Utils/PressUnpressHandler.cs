using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DeadlyRun.Assets.Source.Base.Utils
{
    /// <summary>
    /// Raises Pressed when the pointer goes down on the object and Unpressed when it goes up.
    /// </summary>
    public class PressUnpressHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent Pressed = new UnityEvent();
        public UnityEvent Unpressed = new UnityEvent();

        public void OnPointerDown(PointerEventData eventData) => Pressed.Invoke();

        public void OnPointerUp(PointerEventData eventData) => Unpressed.Invoke();
    }
}
