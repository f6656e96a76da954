using UnityEngine;

public static class VibrationUtils
{
    public enum VibrationType
    {
        ExtraSmall,
        Medium
    }

    /// <summary>
    /// Both strengths use the device's one vibration.
    /// </summary>
    public static void Vibrate(VibrationType type)
    {
        Handheld.Vibrate();
    }
}
