/*
 * Turns a finger drag into a target x for the player. Each frame while the pointer is held,
 * targetX moves by the finger's horizontal change in world space, clamped to plus or minus bound.
 * On the first pressed frame it starts at the object's current x, so nothing jumps.
 */
using UnityEngine;

public class HDeltaInputController : MonoBehaviour
{
    public float bound = 2.5f;

    [System.NonSerialized] public bool inputDown = false;
    [System.NonSerialized] public float targetX = 0;

    private float lastInputX;

    // While the finger is down, targetX follows its horizontal movement, within the arena
    private void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            inputDown = false;
            return;
        }

        float inputX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

        if (inputDown)
        {
            // For example, with bound 2.5 and targetX 2.0, a drag of one unit to the right gives
            // 2.5 after clamping.
            targetX = Mathf.Clamp(targetX + inputX - lastInputX, -bound, bound);
        }
        else
        {
            inputDown = true;
            // The first pressed frame only records where the drag starts; movement counts from the
            // next frame.
            targetX = transform.position.x;
        }

        lastInputX = inputX;
    }
}
