/*
 * Captures a 64 by 128 image from a temporary camera and saves it as a PNG in persistent storage.
 * GrabScreen builds a child camera with this camera's field of view, points it at a new render
 * texture and schedules GrabScreenDelayed for the next frame. That step renders, reads the pixels,
 * writes loadScreenCapture.png and sets loadScreenCaptured to 1. It then releases the texture and,
 * a frame later, the camera node.
 */
using UnityEngine;
using System.IO;

public class ScreenGrab : MonoBehaviour {
	
	private Camera virtuCamera;
	private RenderTexture tempRT;
	public GameObject tempCamNode;
	
	public void GrabScreen () {
		
		
		tempRT = new RenderTexture(64, 128, 24);
		
		// A node left from an earlier grab is destroyed before the reference is replaced by a new
		// one.
		if (tempCamNode != null) {
			DoBreak();
		}
		
		tempCamNode = new GameObject();
		tempCamNode.name = "grabCam";
		tempCamNode.transform.parent = this.transform;
		tempCamNode.transform.localRotation = Quaternion.identity;
		tempCamNode.transform.localPosition = Vector3.zero;
		
		virtuCamera = tempCamNode.gameObject.AddComponent("Camera") as Camera;
	    virtuCamera.fieldOfView = this.gameObject.GetComponent<Camera>().fieldOfView;
		
		CamRemoveAlphaFromRenderTex rta = tempCamNode.gameObject.AddComponent("CamRemoveAlphaFromRenderTex") as CamRemoveAlphaFromRenderTex;
		rta.isDoing = true;
		
		virtuCamera.depth = -1;
		// Render to off screen texture
		virtuCamera.camera.targetTexture = tempRT;
	    
	    DHTools.Instance.InvokeNextFrame(GrabScreenDelayed);
	
		
	}
	
	void GrabScreenDelayed () {
		
		// Render it straight away
		virtuCamera.camera.Render();
		// ReadPixels copies from RenderTexture.active, so the temporary texture is made active for
		// the read and the previous one is restored afterwards.
		RenderTexture previousRT = RenderTexture.active;
		RenderTexture.active = tempRT;
		
		//the actual texture
		Texture2D virtualPhoto = new Texture2D(64, 128, TextureFormat.RGB24, false);
		virtualPhoto.ReadPixels(new Rect(0, 0, 64, 128), 0, 0);
		byte[] targImg = virtualPhoto.EncodeToPNG();
		Destroy(virtualPhoto);
		
		File.WriteAllBytes(Application.persistentDataPath + "/loadScreenCapture.png", targImg);
		PlayerPrefs.SetInt("loadScreenCaptured", 1);
		
		RenderTexture.active = previousRT;
		virtuCamera.camera.targetTexture = null;
		Destroy(tempRT);
		
		// The camera of this grab goes, not one that a grab in between has made.
		GameObject camNode = tempCamNode;
	    DHTools.Instance.InvokeNextFrame(() => Destroy(camNode));
	}
	
	void DoBreak () {
		Destroy(tempCamNode);
	}
	
}
