/*
 * Rebuilds each frame a screen-sized nine-cell mesh whose inner rectangle follows the
 * NineSliceFocus position and size. Unlike NineSliceFocus, it keeps one Mesh and rewrites its data
 * instead of creating a new mesh each frame.
 */
using UnityEngine;

public class NineSliceGuide : SYTARABehaviour
{
    public float width = Screen.width;
    public float height = Screen.height;
    public float radius;

    public NineSliceFocus m_Focus;
    public MeshFilter m_MeshFilter;

    private Mesh m_Mesh;

    void Start()
    {
        this.transform.localScale = Vector3.one;
    }

    void Update()
    {
        MakeRoundBox();
    }
    void MakeRoundBox()
    {
        // Size follows the orthographic camera: orthographicSize 568 gives 640 by 1136, and 5
        // gives about 5.63 by 10.
        this.width = 640 * Camera.main.orthographicSize / 568;
        this.height = 1136 * Camera.main.orthographicSize / 568;

        if (this.m_Mesh == null)
        {
            this.m_Mesh = new Mesh();
        }
        Mesh mesh = this.m_Mesh;
        Vector3[] verts = new Vector3[16];
        Vector2[] uvs = new Vector2[16];
        Vector3[] normals = new Vector3[16];

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                verts[4 * i + j] = new Vector3((j - 1.5f) * this.width / 3, (1.5f - i) * this.height / 3, 0f);
                uvs[4 * i + j] = new Vector2(0.3333f * j, 1 - 0.3333f * i);
                normals[4 * i + j] = new Vector3(0, 0, -1f);
            }
        }

        // The focus world position is written straight into vertex coordinates, so the two line up
        // only while this object sits at the world origin without rotation; Start keeps its scale
        // at one.
        Vector3 pos = this.m_Focus.m_Transfrom.position;
        // Inner half-extents use the focus size minus its radius, so width 300 with radius 20
        // gives halfW 140.
        float halfW = (this.m_Focus.width - this.m_Focus.radius) / 2;
        float halfH = (this.m_Focus.height - this.m_Focus.radius) / 2;

        verts[5] = new Vector3(pos.x - halfW, pos.y + halfH, 0);
        verts[6] = new Vector3(pos.x + halfW, pos.y + halfH, 0);

        // Outer edge vertices are moved onto the inner lines so that every cell border meets the
        // focus rectangle.
        verts[4] = new Vector3(verts[0].x, pos.y + halfH, 0);
        verts[7] = new Vector3(verts[3].x, pos.y + halfH, 0);

        verts[9] = new Vector3(pos.x - halfW, pos.y - halfH, 0);
        verts[10] = new Vector3(pos.x + halfW, pos.y - halfH, 0);

        verts[8] = new Vector3(verts[12].x, pos.y - halfH, 0);
        verts[11] = new Vector3(verts[15].x, pos.y - halfH, 0);

        verts[1] = new Vector3(pos.x - halfW, verts[0].y, 0);
        verts[13] = new Vector3(pos.x - halfW, verts[12].y, 0);
        verts[2] = new Vector3(pos.x + halfW, verts[3].y, 0);
        verts[14] = new Vector3(pos.x + halfW, verts[15].y, 0);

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
