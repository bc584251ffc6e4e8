// Stand-in for Unity's rendering components (Camera, Canvas, Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter,
// Animator, AnimationState): they hold their settings; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Camera takes its pixel size from its target texture when it has one and otherwise from the
    /// screen, and maps screen points into the world through its own transform.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, fieldOfView = 60;
        public bool orthographic;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public RenderTexture targetTexture;

        // Enabled cameras on active objects; main is the first tagged "MainCamera", as Unity's.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in PlayerLoop.objects.ToArray())
                    if (go && go.InScene && go.activeInHierarchy)
                        foreach (Component c in go.components) if (c is Camera cam && cam.enabled) list.Add(cam);
                return list.ToArray();
            }
        }
        public static Camera main { get { return Array.Find(allCameras, c => c.tag == "MainCamera"); } }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight; } }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }

        // p.z is the distance in front of the camera, as Unity's.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            float h = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((v.x * 2 - 1) * h * aspect, (v.y * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        // Nothing is drawn; a target texture keeps its content.
        public void Render() { }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>
        /// material reads and writes the shared material itself, whereas Unity's getter first
        /// clones it into a copy owned by this renderer, so here a change reaches every renderer
        /// sharing it.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Animator : Behaviour { }

    public class AnimationState
    {
        public string name;
        public float time, speed = 1, weight;
        public bool enabled;
    }
}
