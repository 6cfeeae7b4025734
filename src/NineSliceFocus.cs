/*
 * Rebuilds every frame a flat 16-vertex, nine-cell mesh of width by height centred on its own
 * origin, with each corner cell shrunk to a radius-by-radius square. NineSliceGuide reads its
 * width, height, radius and m_Transfrom to cut its own grid around this area.
 */
using UnityEngine;

public class NineSliceFocus : SYTARABehaviour
{
    public float width;
    public float height;
    public float radius;

    public Transform m_Transfrom;
    public MeshFilter m_MeshFilter;
    private Mesh m_LastMesh;

    void Update()
    {
        MakeRoundBox();
    }

    /// <summary>
    /// 热点区域
    /// </summary>
    void MakeRoundBox()
    {
        // The previous frame's mesh is destroyed before a new one replaces it, so meshes do not
        // pile up.
        if (m_LastMesh != null) Object.Destroy(m_LastMesh);
        Mesh mesh = new Mesh();
        m_LastMesh = mesh;

        Vector3[] verts = new Vector3[16];
        Vector2[] uvs = new Vector2[16];
        Vector3[] normals = new Vector3[16];

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Grid lines sit at thirds, so width 300 gives columns at -150, -50, 50 and 150.
                verts[4 * i + j] = new Vector3((j - 1.5f) * this.width / 3, (1.5f - i) * this.height / 3, 0f);
                uvs[4 * i + j] = new Vector2(0.33f * j, 0.99f - 0.33f * i);
                normals[4 * i + j] = new Vector3(0, 0, -1f);
            }
        }
        // Vertices next to each outer corner move to radius from it: with radius 20 and the corner
        // at (-150, 75), vertex 1 goes to (-130, 75) and vertex 5 goes to (-130, 55).
        verts[1] = new Vector3(verts[0].x + this.radius, verts[0].y, 0);
        verts[4] = new Vector3(verts[0].x, verts[0].y - this.radius, 0);
        verts[5] = new Vector3(verts[0].x + this.radius, verts[0].y - this.radius, 0);
        verts[2] = new Vector3(verts[3].x - this.radius, verts[3].y, 0);
        verts[6] = new Vector3(verts[3].x - this.radius, verts[3].y - this.radius, 0);
        verts[7] = new Vector3(verts[3].x, verts[3].y - this.radius, 0);
        verts[8] = new Vector3(verts[12].x, verts[12].y + this.radius, 0);
        verts[9] = new Vector3(verts[12].x + this.radius, verts[12].y + this.radius, 0);
        verts[13] = new Vector3(verts[12].x + this.radius, verts[12].y, 0);
        verts[10] = new Vector3(verts[15].x - this.radius, verts[15].y + this.radius, 0);
        verts[11] = new Vector3(verts[15].x, verts[15].y + this.radius, 0);
        verts[14] = new Vector3(verts[15].x - this.radius, verts[15].y, 0);

        // Two triangles per cell, 18 in all, cover all nine cells.
        int[] triangles = new int[]{
            0,5,4,0,1,5,1,6,5,1,2,6,2,3,6,6,3,7,
            4,9,8,4,5,9,5,10,9,5,6,10,6,11,10,6,7,11,
            12,9,13,8,9,12,9,14,13,9,10,14,10,15,14,10,11,15
        };

        mesh.vertices = verts;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        this.m_MeshFilter.mesh = mesh;
    }
}
