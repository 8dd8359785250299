/*
 * Animates a texture sheet of tiles by tiles frames. With time 2.5 and tiles 3, that is column 1,
 * row -2, offset (1/3, -2/3).
 */
using UnityEngine;

public class TileAni : MonoBehaviour {
	
	public float speed = 1.0f;
	public float tiles = 3.0f;
	private Vector2 offset = Vector2.zero;
	
    void Update () {
        float time = Time.time * speed;
        offset.x = Mathf.Floor(((time % 1.0f) * tiles));
		offset.y = -Mathf.Floor((time % tiles));
    	renderer.material.mainTextureOffset =  offset / tiles;    
    }
}
