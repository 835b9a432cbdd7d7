/*
 * Changes the main camera's orthographic size from the mouse wheel each frame: a scroll axis value
 * of 0.1 adds 10 units, negative scroll subtracts. Start records the starting size in targetOrtho.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public float targetOrtho;
    public float zoomSpeed = 1000000.0f;
    public float smoothSpeed = 200000000;
    public float minOrtho = 200.0f;
    public float maxOrtho = 600.0f;

    void Start()
    {
        targetOrtho = Camera.main.orthographicSize;
    }

    void Update()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        Camera.main.orthographicSize += scroll * 100.0f;
    }
}
