/*
 * Builds a numChunks by numChunks grid of chunk objects, each holding chunkSize by chunkSize
 * cells. Every cell is a copy of terrainPrefab's mesh translated to its height, and all cells of a
 * chunk are merged into one mesh. Heights come from Perlin noise for Terrain and are zero for
 * Water. SetHeight, GetHeight and ChangeHeight take world cell coordinates, find the owning chunk
 * and, when writing, rebuild that chunk's combined mesh and collider.
 */
using UnityEngine;

public class GenerateTerrain : MonoBehaviour
{
    public enum TerrainType
    {
        Terrain,
        Water,
    }

    /// <summary>
    /// Per-chunk state: cx and cy are the chunk's grid coordinates, and meshes and heights share
    /// the same cell indexing, so one index addresses both.
    /// </summary>
    public class Chunk
    {
        public GameObject go;
        public int cx;
        public int cy;
        public int chunkSize;
        public MeshFilter filter;
        public MeshCollider collider;
        public CombineInstance[] meshes;
        public float[] heights;

        /// <summary>
        /// Converts world cell coordinates to this chunk's flat index. For example, with chunkSize
        /// 10, chunk (1,2) and cell (13,25), the local position is (3,5) and the index is 53.
        /// Coordinates outside this chunk produce an index that does not belong to it.
        /// </summary>
        public int getIndex(int x, int y)
        {
            var cx = x - this.cx * chunkSize;
            var cy = y - this.cy * chunkSize;
            return cx + cy * chunkSize;
        }

        /// <summary>
        /// Reapplies every cell's transform from heights, so heights can be edited in bulk before a
        /// single rebuild.
        /// </summary>
        public void UpdateHeights()
        {
            for (int i = 0; i < chunkSize; i++)
            {
                for (int j = 0; j < chunkSize; j++)
                {
                    int vertexNum = i + (j * chunkSize);
                    var newHeight = heights[vertexNum];
                    meshes[vertexNum].transform = Matrix4x4.Translate(new Vector3(i, newHeight, j));
                }
            }
            RebuildMesh();
        }

        /// <summary>
        /// Combines into the existing filter.mesh; the collider is refreshed only if this chunk has
        /// one.
        /// </summary>
        private void RebuildMesh()
        {
            filter.mesh.CombineMeshes(meshes);
            if (collider != null)
            {
                collider.sharedMesh = filter.mesh;
            }
        }
    };

    public GameObject terrainPrefab;
    public GameObject chunkPrefab;
    public TerrainType type;
    public int chunkSize;
    public int numChunks;
    
    public Chunk[,] chunks;

    private void Start()
    {
        // Chunks are indexed as [chunk x, chunk y], matching GetChunk.
        chunks = new Chunk[numChunks, numChunks];
        for (int i = 0; i < numChunks; i++)
        {
            for (int j = 0; j < numChunks; j++)
            {
                var chunk = CreateChunk(i, j);
                chunks[i, j] = chunk;
            }
        }
    }

    /// <summary>
    /// Reads, adjusts and writes back one cell; each call rebuilds the whole chunk mesh.
    /// </summary>
    public void ChangeHeight(int x, int y, float amount)
    {
        var height = GetHeight(x, y);
        SetHeight(x, y, height + amount);
    }

    public void SetHeight(int x, int y, float height)
    {
        var chunk = GetChunk(x, y);
        var index = chunk.getIndex(x, y);
        var cx = chunk.cx * chunkSize;
        var cy = chunk.cy * chunkSize;
        
        // Sets the cell's translation in chunk-local space, replaces the mesh with a freshly
        // combined one, then stores the height. This path uses chunk.collider directly, so chunks
        // edited here need a MeshCollider.
        chunk.meshes[index].transform = Matrix4x4.Translate(new Vector3(x - cx, height, y - cy));
        chunk.filter.mesh = new Mesh();
        chunk.filter.mesh.CombineMeshes(chunk.meshes);
        chunk.collider.sharedMesh = chunk.filter.mesh;
        chunk.heights[index] = height;
    }

    public float GetHeight(int x, int y)
    {
        var chunk = GetChunk(x, y);
        var index = chunk.getIndex(x, y);
        return chunk.heights[index];
    }

    /// <summary>
    /// Integer division maps a cell to its chunk; for example, x 23 with chunkSize 10 lands in
    /// chunk 2. Coordinates at or beyond numChunks * chunkSize fall outside the array.
    /// </summary>
    public Chunk GetChunk(int x, int y)
    {
        var cx = x / chunkSize;
        var cy = y / chunkSize;
        return chunks[cx,cy];
    }

    private Chunk CreateChunk(int cx, int cy)
    {
        var tempMeshes = new CombineInstance[chunkSize * chunkSize];
        var heights = new float[chunkSize * chunkSize];

        for (int i = 0; i < chunkSize; i++)
        {
            for (int j = 0; j < chunkSize; j++)
            {
                var x = cx * chunkSize + i;
                var y = cy * chunkSize + j;

                var height = 0.0f;
                if (type == TerrainType.Terrain)
                {
                    // Samples noise at world cell coordinates so neighbouring chunks continue the
                    // same surface. Scaling noise of about 0 to 1 gives heights of roughly -2.5 to
                    // 2.5.
                    height = Mathf.PerlinNoise(x * 0.05f, y * 0.05f) * 5.0f - 2.5f;
                }
                
                var pos = new Vector3(i, height, j);
                var vertexNum = i + (j * chunkSize);
                // Every cell shares the prefab's sharedMesh; only the transform differs from cell
                // to cell.
                tempMeshes[vertexNum].mesh = terrainPrefab.GetComponent<MeshFilter>().sharedMesh;
                tempMeshes[vertexNum].transform = Matrix4x4.Translate(pos);
                heights[vertexNum] = height;
            }
        }

        var go = Instantiate(chunkPrefab);
        var filter = go.GetComponent<MeshFilter>();
        filter.mesh = new Mesh();
        filter.mesh.CombineMeshes(tempMeshes);
        var collider = go.GetComponent<MeshCollider>();
        if (collider != null)
        {
            collider.sharedMesh = filter.mesh;
        }
        // Places the chunk at its world cell offset so that local cell positions line up with
        // world coordinates.
        go.transform.position = new Vector3(cx * chunkSize, 0, cy * chunkSize);

        var chunk = new Chunk
        {
            go = go, cx = cx, cy = cy, chunkSize = chunkSize, filter = filter, collider = collider, meshes = tempMeshes, heights = heights
        };
        return chunk;
    }
}
