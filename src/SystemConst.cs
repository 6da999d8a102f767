/*
 * Project-wide constants for click handling, loading, blending, audio distance and raycast
 * distance.
 */
using UnityEngine;

public static class SystemConst
{
    public const float ClickInterval = 0.3f;
    public const int ClickArea = 30;
    public const float LoadingScreenDestroyDelay = 0.5f;
    public const float BlendTime = 0.2f;
    public const float AudioDistLimit = 3.0f;
    public const float PointingRayCastDist = 200;
}
