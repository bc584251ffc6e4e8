/*
 * Draws a UI radar chart: a textured polygon whose corners sit at evenly spaced angles from the
 * top, each pushed out from the center by a 0 to 1 value, plus an outline band along every edge.
 * OnPopulateMesh adds a center vertex and one vertex per side, fans triangles from the center, and
 * caches the corner positions in side_vertexes. It then reads that cache to add four vertices and
 * two triangles per edge for the outline. Setting texture marks vertices and material dirty so the
 * mesh is rebuilt.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Sprites;
using UnityEngine.UI;
using System;

public class AttributeValueGraphic : MaskableGraphic {

    [FormerlySerializedAs("m_Tex")]
    [SerializeField]
    private Texture m_Texture;
    public Texture texture
    {
        get
        {
            return m_Texture;
        }
        set
        {
            // Assigning the same texture returns early and does not trigger a rebuild.
            if (m_Texture == value)
                return;

            m_Texture = value;
            SetVerticesDirty();
            SetMaterialDirty();
        }
    }

  
    const int MAX_SIDES = 12;//最大邊數

    [Header("邊數")]
    [Range(3, MAX_SIDES)] public int side_num = 5;//幾邊形

    [Header("邊線顏色")]
    public Color side_color = Color.white;
    [Header("邊線寬度")]
    [Range(0, 10)]
    public byte side_width = 1;

    [Header("數值比例"),Range(0,1)]
    public float[] values=new float[5];//0~1.00 的數值比，陣列長度要與邊數相同

    /// <summary>
    /// One slot beyond MAX_SIDES holds a copy of the first corner at index side_num, so the edge
    /// loop can read i + 1 on its last pass.
    /// </summary>
    Vector3[] side_vertexes=new Vector3[MAX_SIDES + 1];//座標點，+1是因為最後要匯回第一個點

    protected AttributeValueGraphic()
    {
        useLegacyMeshGeneration = false;
    }

  

    public override Texture mainTexture
    {
        get
        {
            // The texture is picked in this order: the assigned texture, then the material's main
            // texture, then the white texture.
            if (m_Texture == null)
            {
               
                if (material != null && material.mainTexture != null)
                {
                    return material.mainTexture;
                }
                return s_WhiteTexture;
            }

            return m_Texture;
        }
    }
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        var texture = mainTexture;
        vh.Clear();

        if (texture != null)
        {
            Rect rect = GetPixelAdjustedRect();
            Vector3 v = new Vector3(0, 0);
            // For example, 5 sides gives corners 72 degrees apart.
            float angleStep = 360f / side_num;//目前外圈半徑
            float[] center_rate = { 0.5f, 0.5f };//家值比的中心點(中心點畫圖集貼圖的中心點)
            float radius = Mathf.Min(rect.width, rect.height) / 2;//半徑

            float w = rect.width / 2;
            float h = rect.height / 2;
            float uScale = texture.width * texture.texelSize.x;
            float vScale = texture.height * texture.texelSize.y;

            Color32 color_tmp = color;

            //中心點joint
            v = new Vector3(0, 0);
            Vector2 uv = new Vector2(center_rate[0], center_rate[1]);

            uv.x *= uScale;
            uv.y *= vScale;
            vh.AddVert(v, color_tmp, uv);
            float angle, rd, r_x, r_y;
            for (int i = 0; i < side_num; i++)
            {
                // If values has fewer entries than side_num, the missing corners get value 0 and
                // collapse onto the center.
                rd = i < values.Length ? values[i] : 0;
                // Starting at 90 degrees puts corner 0 straight up, and later corners follow
                // counter-clockwise.
                angle = (90 + angleStep * i) * Mathf.Deg2Rad;

                r_x = Mathf.Cos(angle) * rd;
                r_y = Mathf.Sin(angle) * rd;
                // X is scaled by half the width and y by half the height, so a 100x80 rect with
                // value 1 at corner 0 gives about (0, 40).
                v.x = Mathf.Ceil(w * r_x);
                v.y = Mathf.Ceil(h * r_y);

                side_vertexes[i]= v;
                // Maps the -1..1 offset into 0..1 around the texture center, so the polygon
                // samples the matching part of the texture.
                uv.x = center_rate[0] + 0.5f * r_x;
                uv.y = center_rate[1] + 0.5f * r_y;
                uv.x *= uScale;
                uv.y *= vScale;
                vh.AddVert(v, color_tmp, uv);
            }


            //製作三角型
            for (int i = 1; i < side_num; i++)
            {

                // Corner vertices have indices 1..side_num, so each triangle joins the center (0)
                // to two neighbouring corners.
                vh.AddTriangle(0, i, (i + 1));

            }
            // Closes the fan by joining the last corner back to the first.
            vh.AddTriangle(0, side_num, 1);//最後一個和第一個

            side_vertexes[side_num] = side_vertexes[0];//加入最後一個點
            
            for(int i=0;i<side_num;i++)
            {
                var side = side_vertexes[i];
                
                var side2 = side_vertexes[i + 1];
                side = side_vertexes[i];
                // The inner point is the corner pulled toward the center by side_width along its
                // own direction. A corner at the center gives Atan2(0,0) = 0, so it is offset
                // along -x.
                angle = Mathf.Atan2(side.y,side.x)*Mathf.Rad2Deg;
                v = Vector3.zero;
                v.x = Mathf.Cos(angle * Mathf.Deg2Rad) * side_width;
                v.y = Mathf.Sin(angle * Mathf.Deg2Rad) * side_width;
                var p4 = side_vertexes[i] -v;

                side = side_vertexes[i + 1];
                angle = Mathf.Atan2(side.y, side.x) * Mathf.Rad2Deg;
                v = Vector3.zero;
                v.x = Mathf.Cos(angle * Mathf.Deg2Rad) * side_width;
                v.y = Mathf.Sin(angle * Mathf.Deg2Rad) * side_width;
                var p3 = side-v  ;
                // Records the index of the first of this edge's four new vertices, so the two
                // triangles can use relative indices.
                int edgeStart = vh.currentVertCount;
                vh.AddVert(side_vertexes[i], side_color, Vector2.zero);
                vh.AddVert(side_vertexes[i+1], side_color, Vector2.zero);
                vh.AddVert(p3, side_color, Vector2.zero);           
                vh.AddVert(p4, side_color, Vector2.zero);
                vh.AddTriangle(edgeStart, edgeStart + 1, edgeStart + 2);
                vh.AddTriangle(edgeStart + 2, edgeStart + 3, edgeStart);
            }
        }
    }



}
