/*
 * Static Unity helpers: one returns a rotation eased toward facing a point, the other places a UI
 * element over a world point through the main camera.
 */
using UnityEngine;

public static class UtilityMethods
{
    public static Quaternion SmoothlyLook(Transform fromTransform, Vector3 toVector3)
    {
        // Equal positions would hand LookRotation a zero direction, so the current rotation is
        // returned unchanged instead.
        if (fromTransform.position == toVector3)
            return fromTransform.localRotation;

        Quaternion currentRotation = fromTransform.localRotation;
               
        Quaternion desiredRotation = Quaternion.LookRotation(toVector3 - fromTransform.position);
        // At 60 fps the factor is about 0.16, so each call covers roughly a sixth of the remaining
        // angle; Slerp clamps factors above 1.
        return Quaternion.Slerp(currentRotation, desiredRotation, Time.deltaTime * 10);
    }

    public static void MoveUiElementToWorldPosition(RectTransform rectTransform, Vector3 worldPosition)
    {
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
        rectTransform.position = screenPosition;

    }
}
