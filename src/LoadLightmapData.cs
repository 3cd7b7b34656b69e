/*
 * On Start, spawns the prefab at the origin. It then replaces the scene's lightmaps with a single
 * entry whose far map is a Texture2D loaded from Resources, under a path built from level_name.
 */
using UnityEngine;

public class LoadLightmapData : MonoBehaviour {
    public GameObject prefab;
    public Texture2D[] texture;
    public LightmapData lightmapData;
    private string level_name = "̉Country";

    // Use this for initialization
    void Start () {
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
        LightmapData[] lightmapData=new LightmapData[1];
        lightmapData[0]=new LightmapData();
        // The as-cast yields null if no Texture2D is found at that path.
        lightmapData[0].lightmapFar = Resources.Load("LightMaps/Level_" + level_name + "/LightingData", typeof(Texture2D)) as Texture2D;
        LightmapSettings.lightmaps = lightmapData;
        
    }
}
