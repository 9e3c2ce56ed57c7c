/*
 * Makes a UI element draggable across a canvas and remembers where it was left. OnEnable restores
 * the anchored position saved in PlayerPrefs, or a default, each drag moves the element under the
 * pointer, and OnEndDrag stores the new position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PreviewDragScript : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Canvas parentCanvasOfImageToMove;
    RectTransform thisTransform;
    Vector2 pos;

    private void Awake()
    {
        thisTransform = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Only PreviewX is checked because OnEndDrag always writes both keys together.
        if (PlayerPrefs.HasKey("PreviewX"))
            thisTransform.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("PreviewX"), PlayerPrefs.GetFloat("PreviewY"));
        else
            thisTransform.anchoredPosition = new Vector2(-235, -300);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Converts the pointer's screen point into the canvas's local space, then back to world
        // space on the next line, so the element's pivot follows the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle((parentCanvasOfImageToMove.transform as RectTransform), eventData.position, parentCanvasOfImageToMove.worldCamera, out pos);
        transform.position = parentCanvasOfImageToMove.transform.TransformPoint(pos);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        PlayerPrefs.SetFloat("PreviewX", thisTransform.anchoredPosition.x);
        PlayerPrefs.SetFloat("PreviewY", thisTransform.anchoredPosition.y);
    }
}
