using UnityEngine;

/// <summary>
/// Starts the WorldMapDataProcessor on this GameObject with the seed, runs a step whenever it may
/// and shows its status.
/// </summary>
public class WorldMapGenerator : MonoBehaviour
{
    public string seed = "seed";

    private WorldMapDataProcessor processor;

    protected void Start()
    {
        processor = GetComponent<WorldMapDataProcessor>();
        processor.Initiate(seed);
    }

    protected void Update()
    {
        if (processor.CanProcess())
        {
            processor.Process();
        }
    }

    protected void OnGUI()
    {
        GUILayout.Label(processor.GetStatus());
    }
}
