using System;
using UnityEngine;

/// <summary>
/// Follows the target from behind and turns around it by the angle that dragging gives.
/// </summary>
[RequireComponent(typeof(Camera))]
public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 6f;
    public float height = 3f;

    private float angle;

    public void SetCurMouseX(float value)
    {
        angle += value;
    }

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        double radians = angle * Math.PI / 180.0;
        transform.position = target.position + new Vector3((float)(distance * Math.Sin(radians)), height, (float)(-distance * Math.Cos(radians)));
        transform.eulerAngles = new Vector3(0f, angle, 0f);
    }
}
