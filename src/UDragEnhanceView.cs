/*
 * Forwards drag movement and drag end from the event system to an assigned EnhanceScrollView, and
 * ignores drags while none is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UDragEnhanceView : EventTrigger {
    EnhanceScrollView enhanceScrollView;

    public void SetScrollView(EnhanceScrollView view) {
        enhanceScrollView = view;
    }

    public override void OnBeginDrag(PointerEventData eventData) {
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData) {
        base.OnDrag(eventData);
        if (enhanceScrollView != null) {
            // delta is the pointer's movement since the previous drag event.
            enhanceScrollView.OnDragEnhanceViewMove(eventData.delta);
        }
    }

    public override void OnEndDrag(PointerEventData eventData) {
        base.OnEndDrag(eventData);
        if (enhanceScrollView != null) {
            enhanceScrollView.OnDragEnhanceViewEnd();
        }
    }
}
