/*
 * Builds flat rectangular meshes for textures and puts them on objects, along with a logging
 * helper and a folder lookup. SetTextureWithNewMesh and both CreateMesh overloads all end in
 * CreateMeshN, which lays out one quad and places it around the origin according to the MESH_PIVOT
 * value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AldeLia
{
	public static class ExtensionMethod
	{
		public enum MESH_PIVOT
		{
			Top = 0,
			BOTTOM = 1,
			CENTER = 2,
		}

		/// <summary>
		/// Only logs the value and returns true; nothing on the MonoBehaviour is changed.
		/// </summary>
		public static bool SetInt(this MonoBehaviour mono, int originValue)
		{
			Debug.Log("SetInt " + originValue);

			return true;
		}

		/// <summary>
		/// Returns the Documents path two folders above the data folder when File.Exists finds it,
		/// and the persistent data folder otherwise.
		/// </summary>
		public static string GetAssetPath()
		{
			string origin = string.Format("{0}/../../Documents", Application.dataPath);

			if (System.IO.File.Exists(origin)) return origin;

			origin = string.Format("{0}", Application.persistentDataPath);

			return origin;
		}

		public static void SetTextureWithNewMesh(this Transform t, Texture2D texture, int w, int h)
		{
			t.GetComponent<Renderer>().material.mainTexture = texture;

			MeshFilter mf = t.GetComponent<MeshFilter>();

			if (mf == null)
			{
				Debug.LogWarning("[ Warning ] MeshFilter is Null");
				return;
			}

			mf.mesh = CreateMesh(texture, MESH_PIVOT.CENTER, w, h, 1f);
		}

		public static Mesh CreateMesh(this Texture2D tex, MESH_PIVOT pivot, float scale)
		{
			// Uses the texture's pixel size as the quad size, so a 256x128 texture at scale 0.01
			// gives a 2.56 by 1.28 quad.
			return CreateMeshN(tex, tex.width, tex.height, pivot, scale);
		}

		public static Mesh CreateMesh(this Texture2D tex, MESH_PIVOT pivot, float width, float height, float scale)
		{
			return CreateMeshN(tex, width, height, pivot, scale);
		}

		public static Mesh CreateMeshN(Texture2D tex, float width, float height, MESH_PIVOT pivot, float scale)
		{
			Mesh mesh = new Mesh();

			// Vertices are ordered top-left, top-right, bottom-left, bottom-right, so these two
			// triangles split the quad along the top-right to bottom-left diagonal.
			int[] tri = new int[] { 0, 1, 2, 2, 1, 3 };

			float w = width / 2;
			float h = height / 2;

			// Example: width 4, height 2 and scale 0.5 put x at -1 and 1 for every pivot, with y
			// from 0 down to -1 for Top, from 1 down to 0 for BOTTOM, and from 0.5 down to -0.5
			// for CENTER.
			switch (pivot)
			{
				case MESH_PIVOT.Top:
					Vector3[] topVertices = new Vector3[]
						{
							new Vector3(-w, 0f, 0f) * scale,
							new Vector3(w, 0f, 0f) * scale,
							new Vector3(-w, -height, 0f) * scale,
							new Vector3(w, -height, 0f) * scale,
						};

					mesh.vertices = topVertices;
					break;
				case MESH_PIVOT.BOTTOM:
					Vector3[] bottomVertices = new Vector3[]
				{
					new Vector3(-w, height, 0f) * scale,
					new Vector3(w, height, 0f) * scale,
					new Vector3(-w, 0f, 0f) * scale,
					new Vector3(w, 0f, 0f) * scale,
				};

					mesh.vertices = bottomVertices;
					break;
				case MESH_PIVOT.CENTER:
					Vector3[] centerVertices = new Vector3[]
						{
							new Vector3(-w, h, 0f) * scale,
							new Vector3(w, h, 0f) * scale,
							new Vector3(-w, -h, 0f) * scale,
							new Vector3(w, -h, 0f) * scale
						};

					mesh.vertices = centerVertices;
					break;
			}

			// Each UV belongs to the vertex at the same index, so the texture's top-left corner
			// lands on the top-left vertex.
			Vector2[] uvs = new Vector2[] 
			{
			  new Vector2(0, 1),
			  new Vector2(1, 1),
			  new Vector2(0, 0),
			  new Vector2(1, 0),
			};

			mesh.uv = uvs;
			mesh.triangles = tri;
			mesh.RecalculateNormals();
			mesh.Optimize();

			return mesh;
		}
	}
}
