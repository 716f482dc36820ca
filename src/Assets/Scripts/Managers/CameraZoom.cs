using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    // Speed that the camera will zoom in and out at.
    public float speed;

    public float zoom;


    private Camera currentCamera;

    private void Start()
    {
        currentCamera = GetComponent<Camera>();
    }

    private void Update()
    {
        // Mathf.Lerp clamps t, so speed*deltaTime >= 1 snaps straight to zoom.
        currentCamera.orthographicSize = Mathf.Lerp (currentCamera.orthographicSize, zoom, (speed * Time.deltaTime));

    }
}
