// Stand-in for the Unity engine's meshes and rendering parts (Mesh, MeshFilter, MeshCollider,
// MeshRenderer, Material) and its Debug log: only the members this project's scripts call.
// Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        /// <summary>
        /// Reading gives a copy, so a change counts only once it is assigned back.
        /// </summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh own;

        /// <summary>
        /// The first read gives this object its own copy of the shared mesh, which is sharedMesh
        /// from then on, so the prefab's mesh and other objects' stay as they are.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != own)
                {
                    own = new Mesh { name = sharedMesh.name, vertices = sharedMesh.vertices };
                    sharedMesh = own;
                }
                return own;
            }
        }
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
