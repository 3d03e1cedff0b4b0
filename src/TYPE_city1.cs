/*
 * Builds one city block around this object when the scene starts. Fixed offsets from the object's
 * position define four long-wall slots, one floor slot and ten short-wall slots. At each slot, a
 * Perlin noise sample taken at that slot's world position decides whether a piece is placed and
 * which prefab variant it uses. Every spawned piece is parented to this object, so the block moves
 * and is destroyed as one unit. The noise depends only on world position, so a block at the same
 * place gets the same layout on every run.
 */
using UnityEngine;
 
/// <summary>
/// Only its own transform and the prefab fields below are read, and all spawning happens once in
/// Start.
/// </summary>
public class TYPE_city1 : MonoBehaviour
    {

    /// <summary>
    /// Long-wall variants are chosen by noise band: longwall1 for 0.3 up to 0.5, longwall2 for 0.5
    /// up to 0.7, longwall3 from 0.7. An unassigned prefab makes Instantiate throw once its band is
    /// hit.
    /// </summary>
    public GameObject longwall1;
    public GameObject longwall2;
    public GameObject longwall3;
    /// <summary>
    /// Floor variants: floor2 is used for noise 0.3 up to 0.6 and floor1 from 0.6 upward.
    /// </summary>
    public GameObject floor1;
    public GameObject floor2;
    /// <summary>
    /// Short-wall variants: shortwall1 is used for noise 0.3 up to 0.6 and shortwall2 from 0.6
    /// upward.
    /// </summary>
    public GameObject shortwall1;
    public GameObject shortwall2;

    void Start()
    {

        // Shared by every slot below; each slot overwrites both before use, so no slot depends on
        // the previous slot's values.
        Vector3 here;
        float noise;
        // The world position is captured once, and every slot position is an offset from it, so
        // the layout follows wherever the block is placed.
        float xx = transform.position.x;
        float yy = transform.position.y;
        float zz = transform.position.z;


        // Both axes are divided by this, so moving one unit along x shifts the sample by under
        // 0.01 and neighbouring slots along x get similar values.
        float scale = 100.1f;

        if (true)    // Spawn builds
        {
            // Sampling uses x/scale and (z/scale)*density, so z is effectively scaled by about
            // 0.999 while x is scaled by about 0.01. For example, a slot at x = 100, z = 50
            // samples near (0.999, 49.95), so noise varies far faster along z than along x.
            float density = 100f;
            
            // SPAWN BIG WALLS
            if (true)    // Spawn walls
            {
                // First long wall, on the negative-x side at rotation 0; all four long walls share
                // the y offset of 3.8.
                here = new Vector3(xx - 46.5f, yy + 3.8f, zz - 4.1f);
                // Sampling at the wall's own position rather than the block centre gives each slot
                // its own value. Mathf.PerlinNoise returns roughly 0 to 1.
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                // Below 0.3 the slot stays empty, leaving a gap in the outer wall. For example,
                // noise 0.62 fails the < 0.5 test and passes < 0.7, so longwall2 is spawned.
                if (noise >= 0.3f)
                {
                    if (noise < 0.5f)
                    {
                        // Vector3(0, 0) leaves z at 0, so this is the identity rotation. Passing
                        // true to SetParent keeps the world position given to Instantiate instead
                        // of reinterpreting it as local.
                        Instantiate(longwall1, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else if (noise < 0.7)
                    {
                        Instantiate(longwall2, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(longwall3, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // Second long wall, at positive z and turned 90 degrees about y. The four long
                // walls use 0, 90, 180 and 270 degrees, so each faces a different side.
                here = new Vector3(xx - 1.3f, yy + 3.8f, zz + 45.1f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.5f)
                    {
                        Instantiate(longwall1, here, Quaternion.Euler(new Vector3(0, 90, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else if (noise < 0.7)
                    {
                        Instantiate(longwall2, here, Quaternion.Euler(new Vector3(0, 90, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(longwall3, here, Quaternion.Euler(new Vector3(0, 90, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // Third long wall, on the positive-x side, turned 180 degrees, with the same
                // three-band choice as the others.
                here = new Vector3(xx + 48.3f, yy + 3.8f, zz + 0.1f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.5f)
                    {
                        Instantiate(longwall1, here, Quaternion.Euler(new Vector3(0, 180, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else if (noise < 0.7)
                    {
                        Instantiate(longwall2, here, Quaternion.Euler(new Vector3(0, 180, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(longwall3, here, Quaternion.Euler(new Vector3(0, 180, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // Fourth long wall, at negative z, turned 270 degrees.
                here = new Vector3(xx + 2.9f, yy + 3.8f, zz - 49.2f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.5f)
                    {
                        Instantiate(longwall1, here, Quaternion.Euler(new Vector3(0, 270, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else if (noise < 0.7)
                    {
                        Instantiate(longwall2, here, Quaternion.Euler(new Vector3(0, 270, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(longwall3, here, Quaternion.Euler(new Vector3(0, 270, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

            }

            if (true)    // Spawn floor
            {
                // The floor sits just above the object's height (y + 0.3) near the block centre
                // and uses a two-band split at 0.6 instead of the walls' 0.5 and 0.7.
                here = new Vector3(xx + 0.5f, yy + 0.3f, zz - 1.5f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                // Noise under 0.3 leaves the block without a floor. For example, 0.45 gives floor2
                // and 0.8 gives floor1.
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(floor2, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(floor1, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                }
            }

            // SPAWN SHORT WALLS
            if (true)    // Spawn walls
            {
                // This slot and the next form a mirrored pair at z + 28.9 with x + 15.2 and x -
                // 15.1. Rotation 0 keeps the pieces unrotated.
                here = new Vector3(xx + 15.2f, yy + 4.19f, zz + 28.9f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    // Short walls split at 0.6. For example, noise 0.31 spawns shortwall1, exactly
                    // 0.6 spawns shortwall2, and 0.29 spawns nothing.
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                here = new Vector3(xx - 15.1f, yy + 4.19f, zz + 28.9f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // The next six short walls sit at y + 3.5 in two rows, z + 14.4 and z - 17.6, with
                // x offsets 31, about 0 and -30.7. Vector3(0, 90) leaves z at 0, so these are
                // turned 90 degrees about y.
                here = new Vector3(xx + 31f, yy + 3.5f, zz + 14.4f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // Middle slot of the first turned row. Its x offset of -0.299 keeps it near the
                // block centre, so its sample lies close to the floor's along x.
                here = new Vector3(xx - 0.299f, yy + 3.5f, zz + 14.4f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                here = new Vector3(xx - 30.7f, yy + 3.5f, zz + 14.4f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // Second turned row, at z - 17.6, repeating the x offsets of the row above.
                here = new Vector3(xx + 31f, yy + 3.5f, zz - 17.6f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                here = new Vector3(xx - 0.3f, yy + 3.5f, zz - 17.6f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                here = new Vector3(xx - 30.7f, yy + 3.5f, zz - 17.6f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 90)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // The last pair mirrors the first pair on the negative-z side at z - 32.4, again
                // at rotation 0.
                here = new Vector3(xx - 15.1f, yy + 4.19f, zz - 32.4f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

                // After this slot Start returns and nothing is spawned again. Changing the prefab
                // fields later does not alter a block that is already built.
                here = new Vector3(xx + 15.2f, yy + 4.19f, zz - 32.4f);
                noise = Mathf.PerlinNoise(here.x / scale, ((here.z / scale) * density));
                if (noise >= 0.3f)
                {
                    if (noise < 0.6f)
                    {
                        Instantiate(shortwall1, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }
                    else
                    {
                        Instantiate(shortwall2, here, Quaternion.Euler(new Vector3(0, 0)))
                        .transform.SetParent(gameObject.transform, true);
                    }

                    
                }

            }

        }
    }

}
