/*
 * Draws an immediate-mode debug overlay on every OnGUI pass. With iPhone4Simulate on, it shows a
 * device border, the chosen header texture, a reset-pin button, a blur toggle, and buttons that
 * cycle header textures and scenes. With GUIButtons on, it shows a smaller reset-pin button. Both
 * flags can be on together, which gives two pin buttons at the same resetPinPos. Every rect is
 * written with values around 0 to 1 and passed through Mathd.NormalizedRect.
 */
using UnityEngine;

public class MyBasicGUI : MonoBehaviour {

	public bool iPhone4Simulate;

	public Texture iPhone4Border;

	public bool GUIButtons;
	public GUISkin guiSkin;
	public GameObject blurObject;
	
	public Texture resetPinTex;
	public Vector2 resetPinPos;
	
	public BlurEffect blurEffect;
	
	public float UIy;
	public float weirdOffset;
	
	public Texture[] headerTextures;
	public int currentHeaderTex = 0;
	
	public RunManager runManager;
	
	private void OnGUI (){
		
		if (iPhone4Simulate){
			// weirdOffset moves the border and the header by the same amount.
			GUI.Label(Mathd.NormalizedRect(new Rect(0f, -0.15492958f + weirdOffset, 1f, 1f)), iPhone4Border);
			GUI.Label(Mathd.NormalizedRect(new Rect(0f, UIy + weirdOffset - .01f, 1f, 1f)), headerTextures[currentHeaderTex]);
			
			if (GUI.Button(Mathd.NormalizedRect(new Rect(resetPinPos.x, resetPinPos.y, 0.11875f, 0.09154929f)), resetPinTex)) {
				ResetManager.Instance.SetLocationCrumbToCurrentBoardPos();
			}
		
			if (GUI.Button(Mathd.NormalizedRect(new Rect(0.01f, 0.69f, 0.15f, 0.05f)), "Blur on/off")) {
				blurObject.SetActive(!blurObject.activeSelf);
			}
			
			if (GUI.Button(Mathd.NormalizedRect(new Rect(0.68f, 0.79f, 0.15f, 0.05f)), "Prev")) {
				currentHeaderTex--;
				// Wraps backwards: from index 0 the decrement gives -1, which becomes the last
				// texture.
				if (currentHeaderTex == -1) {
					currentHeaderTex = headerTextures.Length - 1;
				}
			}
			
			if (GUI.Button(Mathd.NormalizedRect(new Rect(0.84f, 0.79f, 0.15f, 0.05f)), "Next")) {
				currentHeaderTex++;
				if (currentHeaderTex == headerTextures.Length) {
					currentHeaderTex = 0;
				}
			}
			
			if (GUI.Button(Mathd.NormalizedRect(new Rect(0.68f, 0.73f, 0.15f, 0.05f)), "Prev Level")) {
				int level = Application.loadedLevel - 1;
				// Scenes wrap by build index. With 5 scenes, Prev Level from scene 0 loads scene
				// 4, and Next Level from scene 4 reaches 5 and loads scene 0.
				if (level < 0) {
					level = Application.levelCount - 1;
				}
				Application.LoadLevel(level);
			}
			
			if (GUI.Button(Mathd.NormalizedRect(new Rect(0.84f, 0.73f, 0.15f, 0.05f)), "Next Level")) {
				int level = Application.loadedLevel + 1;
				if (level == Application.levelCount) {
					level = 0;
				}
				Application.LoadLevel(level);
			}
		}
		
		if (GUIButtons) {
			// Does the same as the simulated pin button, with a smaller rect.
			if (GUI.Button(Mathd.NormalizedRect(new Rect(resetPinPos.x, resetPinPos.y, 0.0890625f, 0.06866197f)), resetPinTex)) {
				ResetManager.Instance.SetLocationCrumbToCurrentBoardPos();
			}
		}
		
	}
	
}
