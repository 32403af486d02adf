/*
 * Flips the object's mesh material between grass and sand at random, checking once per second
 * after a five-second delay.
 */
using UnityEngine;

public class TerrainBehaviour : MonoBehaviour
{
    public Material grass;
    public Material sand;

    private Renderer meshRenderer;
    private int state;

    void Start()
    {
        state = 0;
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        InvokeRepeating("UpdateTerrain", 5, 1);
    }

    void Update()
    {
    }

    private void UpdateTerrain()
    {
        // Integer Random.Range excludes 10, so only 6 to 9 pass, giving a 40% chance of a swap per
        // check.
        if(Random.Range(0, 10) > 5){
            switch (state)
            {
                case 0:
                    meshRenderer.material = grass;
                    state = 1;
                    break;
                case 1:
                    meshRenderer.material = sand;
                    state = 0;
                    break;
            }   
        }
        if(state == 1 && Random.Range(0,10) > 8)
        {
            Debug.Log("spanning something");
        }
    }
}
