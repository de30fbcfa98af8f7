/*
 * A joystick whose background is hidden until a press and then appears under the pointer. When the
 * drag goes past the move threshold, the background follows the pointer. On release the background
 * is hidden again. The base Joystick does the axis handling after each of these overrides has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DynamicJoystick : Joystick
{
    [SerializeField] private float moveThreshold = 1;

    /// <summary>
    /// 这个操作杆开始移动背景所需的偏移量的绝对值。
    /// </summary>
    public float MoveThreshold { get { return moveThreshold; } set { moveThreshold = Mathf.Abs(value); } }

    protected override void Start()
    {
        // Writing the serialized value back through the property stores its absolute value, so an
        // Inspector value of -2 becomes 2 before any input is handled.
        MoveThreshold = moveThreshold;
        base.Start();
        background.gameObject.SetActive(false);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
        background.gameObject.SetActive(true);
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);
        base.OnPointerUp(eventData);
    }

    protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > moveThreshold)
        {
            // The background moves only by the part of the offset beyond the threshold. For
            // example, with magnitude 1.5, threshold 1, direction (1,0) and radius (100,100), it
            // shifts by (50,0).
            Vector2 difference = normalised * (magnitude - moveThreshold) * radius;
            background.anchoredPosition += difference;
        }
        base.HandleInput(magnitude, normalised, radius, cam);
    }
}
