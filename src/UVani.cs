/*
 * Plays a texture-sheet animation once by moving the material's main texture offset from tile to
 * tile, one tile per time slice, and stops after a full pass.
 */
using UnityEngine;

public class UVani : MonoBehaviour {
	
	private float AllTime;
	private bool m_RunAnimation;
	private int uvAnimationTileX=8;
	private int uvAnimationTileY=1;
	/// <summary>
	/// 8 tiles × 0.0375 s gives a 0.3 s run.
	/// </summary>
	private float secondsPerFrame=0.0375f;
	
	void Start () {
		m_RunAnimation=true;
		AllTime=0;
	}
	
	void Update () {
		if(!m_RunAnimation)
			return;
		
		// Elapsed time picks the tile: at 0.08 s, 0.08 / 0.0375 gives tile 2.
		int index =(int)(AllTime/secondsPerFrame);
		SetOffset(index);
		// Time is added after the offset is set, so the first frame shows tile 0.
		AllTime+=Time.deltaTime;
		if(AllTime>uvAnimationTileX*uvAnimationTileY*secondsPerFrame)
			m_RunAnimation=false;
	}
	
	void SetOffset(int index)
	{
		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		renderer.material.SetTextureScale ("_MainTex", size);		
		
		// The wrap keeps late frames inside the grid.
		index %= uvAnimationTileX * uvAnimationTileY;
		
		
		int u = index % uvAnimationTileX;
		int v = index / uvAnimationTileX;
		// Rows count down from the top. With one row, y is 0, and tile 3 gets x = 3/8 = 0.375.
		Vector2 offset = new Vector2 (u * size.x, 1.0f - size.y - v * size.y);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
	}
		
}
