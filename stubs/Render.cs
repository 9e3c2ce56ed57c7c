// Stand-in for the Unity engine's meshes, sprites, textures, materials, renderers and 2D collider:
// they hold what the game sets on them and merge meshes for real; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        Vector2[] uvs = new Vector2[0];

        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }

        /// <summary>Puts the vertices of every mesh, moved by its matrix, into this one.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var merged = new List<Vector3>();
            foreach (CombineInstance part in combine)
                foreach (Vector3 vertex in part.mesh.points)
                    merged.Add(useMatrices ? part.transform.MultiplyPoint3x4(vertex) : vertex);
            points = merged.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class BoxCollider2D : Behaviour { }
}
