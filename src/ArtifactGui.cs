/*
 * Shows one icon for each evil artifact still left, in a row centred under the top edge of the
 * screen. Start builds one image per artifact from GlobalData's count. Update polls ItemHandler
 * every frame, and only when the remaining count changes does it hide the icons past that count
 * and recentre the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactGui : MonoBehaviour {

    // Public
    public Texture2D artifactTexture;
	
    // Private
    private int remaining = 0;
    private int total = 0;
    private List<GuiImage> artifactImages;

    private void Start () {
        total = GlobalData.numberOfEvilArtifacts;
        remaining = total;
        artifactImages = new List<GuiImage>(total);
        for (int i = 0; i < total; i++) {
            GuiImage artifactImage = OGui.Image(new Vector2(40, 40), GetCoords(i), artifactTexture);
            artifactImage.LocalAnchor = GuiObject.Anchor.Center;
            artifactImage.ScreenAnchor = GuiObject.Anchor.TopCenter;
            artifactImage.Depth = int.MaxValue;
            artifactImages.Add(artifactImage);
        }
    }
    private Vector2 GetCoords (int index) {
        // Icons sit 80 apart, centred on zero: with remaining 3, indices 0, 1, 2 get x = -80, 0,
        // 80; with remaining 2, indices 0 and 1 get x = -40 and 40.
        return new Vector2(-40 * (remaining - 1) + 80 * index, 106f);
    }
	

    private void Update () {
        if (remaining != ItemHandler.CheckNumberOfEvilArtifactsRemaining()) {
            remaining = ItemHandler.CheckNumberOfEvilArtifactsRemaining();
            UpdateDisplay();
        }
    }

    private void UpdateDisplay () {
        for (int i = 0; i < artifactImages.Count; i++) {
            if (i >= remaining) artifactImages[i].IsVisible = false;
            else {
                artifactImages[i].IsVisible = true;
                artifactImages[i].Position = GetCoords(i);
            }
        }
    }

}
