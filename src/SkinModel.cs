/*
 * Holds a skin model's renderers; Player casts the first to MeshRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinModel : MonoBehaviour
{
    public List<Renderer> Renderers;
}
