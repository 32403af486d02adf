/*
 * Tests the Terrain scene: tile heights from Perlin noise, chunk meshes that follow height
 * changes, water spreading over the terrain, and chunks switching material between sand and grass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TerrainTests : Game
{
    [Fact]
    public void TerrainTilesStandAtTheirNoiseHeightAndChangeOneAtATime()
    {
        Load("Terrain");
        Play("1");
        var terrain = Find("Terrain").GetComponent<GenerateTerrain>();
        Assert.Equal(4, terrain.chunks.Length);
        var chunk = terrain.GetChunk(11, 3);
        // Tile (11, 3) samples noise at (0.55, 0.15). Scaling by 5 and lowering by 2.5 puts its
        // height at about -2.5 to 2.5.
        var height = Mathf.PerlinNoise(11 * 0.05f, 3 * 0.05f) * 5 - 2.5f;
        Assert.Equal(height, terrain.GetHeight(11, 3));
        Assert.Equal(256, chunk.filter.mesh.vertices.Length);
        // Four chunks of 8 by 8 tiles, with four vertices per tile, give 256 vertices per chunk.
        // Tile (11, 3) is local (3, 3), which is vertex block 3 × 8 + 3 = 27, and tile (10, 3) is
        // block 26.
        Assert.Equal(new Vector3(3, height, 3), chunk.filter.mesh.vertices[27 * 4]);
        terrain.ChangeHeight(11, 3, 2);
        Assert.Equal(height + 2, terrain.GetHeight(11, 3));
        Assert.Equal(height + 2, chunk.filter.mesh.vertices[27 * 4].y, 4);
        Assert.Same(chunk.filter.mesh, chunk.collider.sharedMesh);
        Assert.Equal(terrain.GetHeight(10, 3), chunk.filter.mesh.vertices[26 * 4].y);
    }

    [Fact]
    public void WaterSpreadsOverTheTerrainFrameByFrame()
    {
        Load("Terrain");
        var terrain = Find("Terrain").GetComponent<GenerateTerrain>();
        var water = Find("Water").GetComponent<GenerateTerrain>();
        var tiles = Enumerable.Range(0, 256).Select(i => (x: i % 16, y: i / 16)).ToArray();
        // The test treats a water height of -10 as a dry tile.
        int Wet() => tiles.Count(t => water.GetHeight(t.x, t.y) != -10);
        Play("1");
        var wet = Wet();
        Assert.True(water.GetHeight(5, 5) > terrain.GetHeight(5, 5) + 0.1f);
        Play("20");
        Assert.True(Wet() > wet);
        Assert.InRange(Wet(), 1, 255);
        Assert.All(tiles, t => Assert.True(water.GetHeight(t.x, t.y) == -10 || water.GetHeight(t.x, t.y) >= terrain.GetHeight(t.x, t.y) + 0.1f));
        Assert.Equal(water.GetHeight(8, 5), water.GetChunk(8, 5).filter.mesh.vertices[40 * 4].y);
    }

    [Fact]
    public void ChunksMaySwitchBetweenGrassAndSandOnceASecondFromFiveSeconds()
    {
        Load("Terrain");
        Play("1");
        var looks = Object.FindObjectsOfType<TerrainBehaviour>();
        // At 246 steps, just before five seconds, every chunk still shows sand; each later run of
        // 50 steps is one second.
        Play("245");
        Assert.All(looks, l => Assert.Same(l.sand, l.GetComponent<Renderer>().material));
        var grass = false;
        for (int i = 0; i < 10; i++)
        {
            Play("50");
            grass |= looks.Any(l => l.GetComponent<Renderer>().material == l.grass);
        }
        Assert.True(grass);
    }
}
