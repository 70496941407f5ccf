/*
 * Animates a sprite sheet by moving the material's texture offset: columns are frames and rows are
 * poses. Each Update draws the current cell, then moves to the next frame every
 * intervalBetweenFrames seconds, wrapping to 0.
 */
using UnityEngine;

public class spriteSheetAnimation : MonoBehaviour {
	
	public int numberOfFrames = 4;
	public int numberOfRows = 8;
	public float intervalBetweenFrames = 0.25f;
	
	private float xOffsetInterval;
	private float yOffsetInterval = 0.125f;
	private int currentFrame;
	public int currentRow;
	private Material spriteSheetMaterial;
	private float timeFromLastUpdate;
	
	// Use this for initialization
	void Start () {
		
		// With 4 frames and 8 rows, each cell is 0.25 wide and 0.125 tall, so frame 2 of row 3
		// sits at offset (0.5, 0.375).
		xOffsetInterval = 1.0f / numberOfFrames;
		yOffsetInterval = 1.0f / numberOfRows;
		// Reading renderer.material gives this renderer its own material instance, so offset
		// changes do not touch other renderers.
		renderer.material = renderer.material;
		
	}
	
	// Update is called once per frame
	void Update () {
		renderer.material.SetTextureOffset("_MainTex", new Vector2(xOffsetInterval * currentFrame, yOffsetInterval * currentRow));
		
		timeFromLastUpdate += Time.deltaTime;
		
		if(timeFromLastUpdate >= intervalBetweenFrames) {
			currentFrame++;
			if(currentFrame >= numberOfFrames) {
				currentFrame = 0;
			}
			timeFromLastUpdate = 0.0f;
		}
	}

	public void SetFrameAndRow( int frame, int row )
	{
		currentFrame = frame;
		currentRow = row;
		timeFromLastUpdate = 0.0f;
	}

	public void SetCurrentRow( int newRow )
	{
		// Setting the timer to 1.0 makes the next Update move to the next frame at once when the
		// interval is at most one second.
		if ( newRow != currentRow ) {
			newRow = Mathf.Clamp(newRow, 0, numberOfRows);
			currentRow = newRow;
			// Change the pose
			timeFromLastUpdate = 1.0f;

		}
	}

	public void IsNotMoving()
	{
		timeFromLastUpdate = 0.0f;
		currentFrame = 0;
	} 

	public int GetFrame()
	{
		return currentFrame;
	}

	public int GetRow()
	{
		return currentRow;
	}
}
