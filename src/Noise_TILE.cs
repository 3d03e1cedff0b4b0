/*
 * Raises or lowers each mesh vertex by Perlin noise sampled at the vertex's world x/z position. It
 * then reassigns the collider mesh so collisions follow the new shape.
 */
using UnityEngine;

public class Noise_TILE : MonoBehaviour
{
    public static Noise_TILE instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        noiseit();   
    }
    private void noiseit()
    {
        Vector3[] verts = this.GetComponent<MeshFilter>().mesh.vertices;
        // This second copy is converted to world space, so a vertex at the same world point gets
        // the same offset on any object.
        Vector3[] worldVerts = this.GetComponent<MeshFilter>().mesh.vertices;
        float size = 100.1f;
        for(int i = 0; i < verts.Length; i++)
        {
            worldVerts[i] = transform.TransformPoint(worldVerts[i]);


        }
        for(int i = 0; i < verts.Length; i++)
        {
            // Noise of roughly 0 to 1 becomes an offset of about -10 to 5. Dividing by 100.1 makes
            // height vary slowly.
            verts[i].y += Mathf.PerlinNoise(worldVerts[i].x / size, worldVerts[i].z / size) * 15 - 10;
        }

        this.GetComponent<MeshFilter>().mesh.vertices = verts;
        
        // Clearing first makes the collider rebuild from the changed mesh.
        this.GetComponent<MeshCollider>().sharedMesh =null;
        this.GetComponent<MeshCollider>().sharedMesh = this.GetComponent<MeshFilter>().sharedMesh;
    }
}
