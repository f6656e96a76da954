/*
 * Only exposes a public TextMeshPro field, which Unity serializes and shows in the Inspector.
 */
using TMPro;
using UnityEngine;

public class ScorePanel : MonoBehaviour
{
    public TextMeshPro Text;
}
