// Stand-in for Unity's UI graphics (Graphic, MaskableGraphic, VertexHelper, Text, Image, RawImage):
// they hold what they show; nothing is drawn. A mesh rebuild runs OnPopulateMesh into a VertexHelper.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<Vector3> positions = new List<Vector3>();
        readonly List<Color32> colors = new List<Color32>();
        readonly List<Vector2> uvs = new List<Vector2>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount { get { return positions.Count; } }
        public int currentIndexCount { get { return indices.Count; } }
        public void Clear() { positions.Clear(); colors.Clear(); uvs.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { positions.Add(position); colors.Add(color); uvs.Add(uv0); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        protected static Texture2D s_WhiteTexture = new Texture2D(4, 4);
        protected bool useLegacyMeshGeneration = true;
        bool verticesDirty = true;
        float canvasAlpha = 1;

        public virtual Color color { get { return m_Color; } set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        /// <summary>
        /// Gives null when no material is set, unlike Unity, which falls back to defaultMaterial.
        /// </summary>
        public virtual Material material { get { return m_Material; } set { m_Material = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture { get { return s_WhiteTexture; } }
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        /// <summary>
        /// Only sets a flag; Unity's dirty setters register the graphic with CanvasUpdateRegistry,
        /// and SetMaterialDirty here does nothing at all.
        /// </summary>
        public virtual void SetVerticesDirty() { verticesDirty = true; }
        public virtual void SetMaterialDirty() { }
        public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); }

        // Builds the mesh when it changed, as the canvas does before it draws.
        public VertexHelper Rebuild()
        {
            // Unity's Rebuild takes a CanvasUpdate, returns nothing and fills the CanvasRenderer;
            // here the helper goes back to the caller.
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            verticesDirty = false;
            return vh;
        }
        public bool IsDirty() { return verticesDirty; }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Always the plain rect; Unity snaps it to pixels when the canvas is pixel-perfect.
        /// </summary>
        public Rect GetPixelAdjustedRect() { RectTransform rt = rectTransform; return rt != null ? rt.rect : new Rect(); }

        // Fades the renderer's alpha (not color) over the duration, as Unity's CrossFadeAlpha does.
        public float canvasRendererAlpha { get { return canvasAlpha; } }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            StopCoroutine("FadeAlpha");
            if (duration <= 0 || !isActiveAndEnabled) { canvasAlpha = alpha; return; }
            StartCoroutine(FadeAlpha(alpha, duration, ignoreTimeScale));
        }
        IEnumerator FadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            float from = canvasAlpha, t = 0;
            while (t < duration)
            {
                yield return null;
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasAlpha = Mathf.Lerp(from, alpha, t / duration);
            }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        float m_FillAmount = 1;
        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : base.mainTexture; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { if (m_Texture != value) { m_Texture = value; SetAllDirty(); } } }
        public override Texture mainTexture { get { return m_Texture != null ? m_Texture : base.mainTexture; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public virtual string text { get { return m_Text; } set { value = value ?? ""; if (m_Text != value) { m_Text = value; SetVerticesDirty(); } } }

        // No font is rasterised here: a wide (CJK/fullwidth) character measures fontSize, others half of it.
        public virtual float preferredWidth
        {
            get
            {
                float max = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    float w = 0;
                    foreach (char c in line) w += c >= 0x1100 ? fontSize : fontSize * 0.5f;
                    max = Math.Max(max, w);
                }
                return max;
            }
        }
        /// <summary>
        /// Line count times fontSize, with no line spacing or font metrics, which Unity's text
        /// generator applies.
        /// </summary>
        public virtual float preferredHeight { get { return m_Text.Length == 0 ? 0 : m_Text.Split('\n').Length * fontSize; } }
    }
}
