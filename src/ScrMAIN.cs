/*
 * Animates a WIDTH by HEIGHT grid each frame. Awake finds the input, matrix and audio components.
 * Update then clears every vertex target and stacks four effects onto it through ScrMatrix: a
 * travelling sine wave, a falling offset, audio spectrum pulses and a rotation.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ScrMAIN : MonoBehaviour{
	public int WIDTH = 48;
	public int HEIGHT = 48;
	public int DEPTH = 48;
	public UnityEngine.Material lineMaterial;
	public UnityEngine.Material pointMaterial;
	public float FFTFilter = 0.2f;
	//settings
	public LineStyle horizontalLineStyle;
	public LineStyle verticalLineStyle;
	public PulseShape pulseShape;
	public bool enablePoints = true;
	public bool enableMesh;
	public bool enableFFT = true;
	public bool enableWave;
	public bool enableRotation;
	public bool enableDrop;
	public bool enableLook = true;
	public bool fadeGUI = true;
	[System.NonSerialized]public ScrInput INPUT;
	[System.NonSerialized]public ScrMatrix MATRIX;
	[System.NonSerialized]public ScrAudio AUDIO;
	private FFT theFFT;
	[System.NonSerialized]public float lineWidth = 1;
	[System.NonSerialized]public float pointWidth = 2;
	[System.NonSerialized]public float rainProg;
	[System.NonSerialized]public float rotAngle = -Mathf.PI;

	public void  Awake (){
		print (".....AWAKE "+name);
		INPUT = (ScrInput)gameObject.GetComponent(typeof(ScrInput));
		MATRIX = (ScrMatrix)GameObject.Find("MATRIX").GetComponent(typeof(ScrMatrix));
		AUDIO = (ScrAudio)GameObject.Find("AUDIO").GetComponent(typeof(ScrAudio));
		GameObject cube = GameObject.Find("geo_Cube");
		// The optional cube is scaled to the grid's extent so it frames the points.
		if(cube)cube.transform.localScale=new Vector3(WIDTH,HEIGHT,DEPTH);
		Application.runInBackground = true;
	}

	public void  Start (){
		print (".....START "+name);
		theFFT = new FFT(this);
	}

	public void  Update (){
		// Reset must come first, because GotoZ and PulseToZ only add to the targets; without it,
		// offsets would pile up across frames.
		MATRIX.Reset();
		ApplySin();
		ApplyDrop();
		ApplyFFT();
		ApplyRotation();
	}

	public virtual Vector2 getProg (float x, float y){
		// Maps cell indices to 0..1; with WIDTH 48, x 47 gives 1.
		return new Vector2(x/(WIDTH-1),y/(HEIGHT-1));
	}

	public virtual void  ApplySin (){
		if(!enableWave)return;			
		for (float j = 0; j < (WIDTH); j++) {
			for (float i = 0; i < (HEIGHT); i++) {
				Vector2 prog = getProg(j, i);
				float progZ = prog.x - prog.y + -Time.time*0.2f;
				float h = DEPTH*0.05f;
				// With DEPTH 48, h is 2.4, so the offset spans -2.88 to 1.92, and the crest drifts
				// diagonally as time grows.
				float v = Mathf.Sin(progZ * Mathf.PI*2) * h - h*0.2f;
				MATRIX.GotoZ((int)(j), (int)(i), v);
			}
		}		
	}

	public virtual void  ApplyDrop (){
		// The offset is applied even when disabled, holding the last rainProg. Since VERTEX.Update
		// wraps z, with DEPTH 48 the grid falls 4.8 units a second and cycles every 10 seconds.
		if(enableDrop)rainProg -= Time.deltaTime*0.1f*DEPTH;
		for (float j = 0; j < (WIDTH); j++) {
			for (float i = 0; i < (HEIGHT); i++) {
				MATRIX.GotoZ((int)(j), (int)(i), rainProg);
			}
		}		
	}

	public virtual void  ApplyRotation (){
		// Starting at -PI, the grid is shown turned half round even with rotation off; when
		// enabled, a full turn takes 20 seconds.
		if(enableRotation)rotAngle -= Time.deltaTime * Mathf.PI*0.1f;
		for (float j = 0; j < (WIDTH); j++) {
			for (float i = 0; i < (HEIGHT); i++) {
				MATRIX.Rotate((int)(j), (int)(i), rotAngle);
			}
		}
	}

	public virtual void  ApplyFFT (){
		if(!enableFFT)return;
		theFFT.Update();
		for (float j = 0; j < (WIDTH); j++) {
			for (float i = 0; i < (HEIGHT); i++) {
				float frq = theFFT.Get((int)(j), (int)(i));
				// Column 0 of the same row is added at half weight, plus half the overall volume,
				// to every cell.
				float bass = theFFT.Get(0, (int)(i))*0.5f;
				float lowEnergy = AUDIO.GetVolume()*0.5f;
				float v = frq+bass+lowEnergy;
				MATRIX.PulseToZ((int)(j), (int)(i), v);
			}
		}		
	}
}
