/*
 * Raises the camera's orthographic size on screens taller than 1.8:1 and stores the result in
 * ItemManager.sizeYCamera.
 */
using UnityEngine;

public class Camera189 : MonoBehaviour
{
    public Camera cameraGameplay;

    void Awake()
    {
        float ratio = (float)Screen.height / (float)Screen.width;
        if (ratio > 1.8f)
        {
            // For 1080x2340 this gives 6.4 × 1.828 / 1.5 ≈ 7.8, so the half-width stays 3.6 units,
            // the same as 720x1280 at size 6.4.
            cameraGameplay.orthographicSize = 6.4f * (Screen.height / 1280f) / (Screen.width / 720f);
        }
        ItemManager.sizeYCamera = cameraGameplay.orthographicSize;
    }
}
