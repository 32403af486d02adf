/*
 * Simulates water on a square grid the size of this object's GenerateTerrain, with chunkSize ×
 * numChunks cells per side. Each frame it runs ten sweeps in which every cell trades water with
 * its four neighbours according to surface height, meaning water level plus ground height from the
 * terrain reference. It then writes the surface into this object's own chunk heights and rebuilds
 * every chunk.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    public GenerateTerrain terrain;

    private GenerateTerrain water;
    private float[,] waterLevel;
    private float[,] flows;
    private int dim;

    // Start is called before the first frame update
    void Start()
    {
        water = GetComponent<GenerateTerrain>();
        dim = water.chunkSize * water.numChunks;
        waterLevel = new float[dim, dim];
        flows = new float[dim, dim];

        // Testing
        waterLevel[5, 5] += 30;
    }

    // Update is called once per frame
    void Update()
    {
        // Step 1: Update water flow
        for(int i = 0; i < 10; i++)
        {
            for (int x = 0; x < dim; x++)
            {
                for (int y = 0; y < dim; y++)
                {
                    float flow = 0.0f;
                    flow += getFlow(x, y, 1, 0);
                    flow += getFlow(x, y, 0, 1);
                    flow += getFlow(x, y, -1, 0);
                    flow += getFlow(x, y, 0, -1);
                    // All flows are computed before any are applied, so each sweep works from the
                    // levels as they stood at its start.
                    flows[x, y] = flow;
                }
            }

            for (int x = 0; x < dim; x++)
            {
                for(int y = 0; y < dim; y++)
                {
                    waterLevel[x, y] += flows[x, y];
                    if(waterLevel[x,y] < 0)
                    {
                        // Clamped at zero so a cell never holds negative water.
                        waterLevel[x, y] = 0;
                    }
                }
            }   
        }
        // Step 2: Map from water level to heights
        for (int x = 0; x < dim; x++)
        {
            for (int y = 0; y < dim; y++)
            {
                // Cells with under 0.1 water drop to a height of -10 rather than resting on the
                // terrain.
                float height = waterLevel[x,y] < 0.1f ? -10 : waterLevel[x, y] + getTerrainHeight(x, y);
                GenerateTerrain.Chunk c = water.GetChunk(x, y);
                c.heights[c.getIndex(x,y)] = height;
            }
        }
        // Update chunks
        foreach(GenerateTerrain.Chunk chunk in water.chunks)
        {
            chunk.UpdateHeights();     
        }
    }

    private float getFlow(int x, int y, int xo, int yo)
    {
        float level = getLevel(x, y);
        float flowLevel = getLevel(x + xo, y + yo);

        float terrain = getTerrainHeight(x, y);
        float flowTerrain = getTerrainHeight(x + xo, y + yo);

        float flowForce = 0.125f;
        // The result is positive when the neighbour's surface is higher. For example, 30 water on
        // flat ground with dry neighbours gives -3.75 per direction, -15 in total.
        return -(level + terrain - (flowLevel + flowTerrain)) * flowForce;
    }

    private float getLevel(int x, int y)
    {
        // Cells outside the grid count as zero water.
        if (x < 0 || y < 0 || x >= dim || y >= dim)
        {
            return 0;
        }
        return waterLevel[x, y];
    }

    private float getTerrainHeight(int x, int y)
    {
        // Cells outside the grid count as zero ground height.
        if (x < 0 || y < 0 || x >= dim || y >= dim)
        {
            return 0;
        }
        GenerateTerrain.Chunk c = terrain.GetChunk(x, y);
        return c.heights[c.getIndex(x,y)];
    }
}
