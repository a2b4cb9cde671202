using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraResizer : MonoBehaviour
{
    private void Start()
    {
        ResizeCamera();
    }

    public void ResizeCamera()
    {
        Camera camera = GetComponent<Camera>();

        // The float cast prevents integer division, which would give 0 for every portrait screen.
        // A zero Screen.height is not handled.
        float aspectRatio = (float)Screen.width / Screen.height;

        float targetAspectRatio = 0.5628518f;

        if (aspectRatio > targetAspectRatio)
        {
            // wider than target

            camera.orthographicSize = 5.333333f;
        }
        else
        {
            // screens taller than target could capture more
            // of the arena than was intended

            // captures correct amount of horizontal space

            float width = 12;

            // convert width to height
            float height = width / Screen.width * Screen.height;

            // Example: 1080x2400 gives a height of 12 / 1080 * 2400 = 26.67 and an orthographic
            // size of 6.67.
            camera.orthographicSize = height / 4.0f;
        }
    }
}
