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
        Vector3[] verts3 = this.GetComponent<MeshFilter>().mesh.vertices;
        Vector3[] verts2 = this.GetComponent<MeshFilter>().mesh.vertices;
        float size = 100.1f;
        for(int i = 0; i < verts3.Length; i++)
        {
            // Sampling noise at world positions lets hills line up across neighbouring tiles.
            verts2[i] = transform.TransformPoint(verts2[i]);


        }
        for(int i = 0; i < verts3.Length; i++)
        {
            // Perlin output in 0 to 1 becomes a height offset from -10 to 5.
            verts3[i].y += Mathf.PerlinNoise(verts2[i].x / size, verts2[i].z / size) * 15 - 10;
        }

        this.GetComponent<MeshFilter>().mesh.vertices = verts3;
        
        // Clearing sharedMesh first makes the collider rebuild from the changed vertices.
        this.GetComponent<MeshCollider>().sharedMesh =null;
        this.GetComponent<MeshCollider>().sharedMesh = this.GetComponent<MeshFilter>().sharedMesh;
    }
}
