/*
 * Relays the engine's drag and end-of-drag callbacks on the gold box to subscribers. Events pass
 * only while IsEnabled is true. IsEnabled starts false, so nothing goes out until a caller turns
 * it on.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DeadShell.Client
{
    /// <summary>
    /// Passes the engine's drag events of the gold box on while enabled.
    /// </summary>
    public class DragGoldbox : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public event Action<Vector3, Vector3> OnDrag;
        public event Action OnDragEnded;

        public bool IsEnabled { get; set; }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (IsEnabled && OnDrag != null)
            {
                // Both PointerEventData vectors are two-dimensional and widen to Vector3 with z
                // set to 0. The null check lets drags pass harmlessly when no one has subscribed.
                OnDrag(eventData.position, eventData.delta);
            }
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (IsEnabled && OnDragEnded != null)
            {
                OnDragEnded();
            }
        }
    }
}
