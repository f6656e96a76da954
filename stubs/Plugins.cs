// Stand-ins for three plug-ins: TextMeshPro (a text), Post Processing v1 (the bloom settings of a
// profile) and Curvy (a spline through control points).
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject
    {
        public BloomModel bloom = new BloomModel();
    }

    public class BloomModel
    {
        public Settings settings = Settings.defaultSettings;

        public struct BloomSettings
        {
            public float intensity;

            public static BloomSettings defaultSettings => new BloomSettings { intensity = 0.5f };
        }

        public struct Settings
        {
            public BloomSettings bloom;

            public static Settings defaultSettings => new Settings { bloom = BloomSettings.defaultSettings };
        }
    }
}

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : MonoBehaviour
    {
        /// <summary>In the spline's local space.</summary>
        public List<Vector3> ControlPoints = new List<Vector3>();

        /// <summary>The point at tf, 0 to 1, along the control points, in the spline's local space.</summary>
        public Vector3 Interpolate(float tf)
        {
            float at = Mathf.Clamp(tf, 0, 1) * (ControlPoints.Count - 1);
            int i = Mathf.Min((int)at, ControlPoints.Count - 2);
            return Vector3.LerpUnclamped(ControlPoints[i], ControlPoints[i + 1], at - i);
        }
    }
}
