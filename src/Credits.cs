using UnityEngine;

/// <summary>
/// Draws a fixed-size credits image that scrolls upward on its own until its end is reached or the
/// close button is pressed.
/// </summary>
public class Credits {
	
	Rect creditsRect;
	Texture2D creditsImage;
	float imageDisplayWidth;
	float imageDisplayHeight;
	Vector2 creditsScroll;
	
	Texture2D closeImage;
	Rect closeButtonRect;
	
	//SET UP VARIBLES CAN BE ADJUSTED 
	float screenXPercent			= 0.9f;
	float screenYPercent			= 0.9f;
	string pathToCreditsImageFromResourcesFolder = "GUI/Credits/CreditsScroll";
	/// <summary>
	/// GUI pixels per second. At 10, a 6635.52-high image in a 972-high area finishes after
	/// (6635.52 - 972) / 10 = 566 s.
	/// </summary>
	float scrollSpeed = 10.0f;
	float closeButtonPercentX	= 0.95f;
	float closeButtonPercentY	= 0.05f;
	float closeButtonSizePercent = 0.03f;
	string pathToCloseImageFromResourcesFolder = "GUI/Credits/CloseImage";
	
	/// <summary>
	/// Screen size is read only here, so the rects keep the resolution at construction time.
	/// </summary>
	public Credits()
	{		
		//Calculate Credits Rect based on screen size and store 
		creditsRect		= new Rect(0,0,Screen.width*screenXPercent, Screen.height*screenYPercent);
		creditsRect.center = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
		
		//Load Credits Image from Resources folder
		creditsImage	= Resources.Load(pathToCreditsImageFromResourcesFolder) as Texture2D;
		
		creditsScroll	= new Vector2(0,0);
		
		//Calculate How the credits image should be scaled based on the credits area width
		imageDisplayWidth = creditsRect.width*0.96f;
		// The image must load from Resources, since its size sets the scroll length. With a
		// 1728-wide area, a 1024x4096 image drawn 1658.88 wide gives 1658.88 / 1024 * 4096 = 6635.52.
		imageDisplayHeight = (imageDisplayWidth / creditsImage.width) * creditsImage.height;
		
		//Load Close Image
		closeImage	= Resources.Load(pathToCloseImageFromResourcesFolder) as Texture2D;
		closeButtonRect = new Rect(0, 0, creditsRect.width*closeButtonSizePercent, creditsRect.width*closeButtonSizePercent);
		// The center is relative to the credits area because the button is drawn inside it. On
		// 1920x1080 the button is 51.84 wide, centered at (1641.6, 48.6).
		closeButtonRect.center = new Vector2(creditsRect.width*closeButtonPercentX, creditsRect.height*closeButtonPercentY);
	}
	
	//returns true when credits are complete
	public bool RenderCredits()
	{
		// The value BeginScrollView returns is discarded, so only the timed advance below moves
		// the view.
		bool complete = false;
		
		//GUI Layout Credits Area
		GUILayout.BeginArea(creditsRect);
			
			//GUI Layout Scroll View
			GUILayout.BeginScrollView(creditsScroll, false, false, new GUIStyle(), new GUIStyle());
			
				//GUI Image Box
				GUILayout.Box(creditsImage, GUILayout.Width(imageDisplayWidth), GUILayout.Height(imageDisplayHeight));
					
			//End Scroll View
			GUILayout.EndScrollView();
			
			//GUI Layout Close Button
			GUILayout.BeginArea(closeButtonRect);
			
				//Check for close
				if( GUILayout.Button(closeImage, GUILayout.Width(closeButtonRect.width), GUILayout.Height(closeButtonRect.height)) )
				{
					complete = true;	
				}
			
			//End Close Button
			GUILayout.EndArea();
		
		//End Credits Area
		GUILayout.EndArea();
		
		
		//Move Scroll Down, once a frame
		if(Event.current.type == EventType.Repaint)
			creditsScroll.y += scrollSpeed*Time.deltaTime;
		
		//Credits Done
		if( (creditsScroll.y+creditsRect.height) >= imageDisplayHeight)
		{
			complete = true;	
		}
		
		return complete;
	}
	
	/// <summary>
	/// Only the scroll position rewinds; sizes stay as computed in the constructor.
	/// </summary>
	public void Reset()
	{
		//Reset Scroll
		creditsScroll	= new Vector2(0,0);
	}
}
