/*
 * Holds a MapGrid reference; Start and Update do nothing.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public MapGrid mMapGrid;

    void Start()
	{
		
	}
	
	void Update()
	{
		
	}
}
