// Stands in for the Ocean water asset's Ocean component: keeps its settings, renders nothing.
using UnityEngine;

public class Ocean : MonoBehaviour
{
    public bool followMainCamera;
    public Color waterColor;
    public Color surfaceColor;

    public void EnableReflection(bool enable) { }
}
