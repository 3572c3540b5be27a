using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tracks whether a pointer is held on this UI element. Pressing sets valid, and releasing or
/// leaving clears it. Entering while the mouse button or a touch is down also sets it, so sliding a
/// finger onto the element counts.
/// </summary>
public class TutorialHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler {
    bool valid = false;

    public void OnPointerDown(PointerEventData eventData) {
        valid = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        valid = false;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (Input.GetMouseButton(0) || Input.touches.Length > 0) {
            valid = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        valid = false;
    }

    void Start() {
    }

    void Update() {
    }

    internal bool IsValid() {
        return valid;
    }
}
