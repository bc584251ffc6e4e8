/*
 * Lists canvases, each with its camera and ordered layer objects, set in the inspector.
 */
using UnityEngine;

public class UGUI_Hierarchy : MonoBehaviour
{
    [System.Serializable]
    public class Hierarchy
    {
        public Canvas canvas;
        public Camera camera;
        public GameObject[] layers;
    }

    public Hierarchy[] hierarchies;
}
