/*
 * Keeps the grid as VERTEX objects that collect target offsets and ease toward them, and mirrors
 * their positions into one Unity mesh drawn as points and line segments. ScrMAIN calls Reset, then
 * GotoZ, PulseToZ and Rotate; Update here moves each vertex and copies positions and brightness
 * into MESH. MESH switches five index sets on or off from the line style settings. Flat indices
 * run row by row as y*WIDTH+x.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public enum EaseType{None,In,Out,InOut}
[System.Serializable]
public enum LineStyle{None,Dotted,Full,Count}
[System.Serializable]
public enum PulseShape{Peak,Valley,Wave,Count}
[System.Serializable]
public enum SubType{Points,H1,H2,V1,V2,Count}
[System.Serializable]
public class ScrMatrix : MonoBehaviour{
	public ScrMAIN MAIN;
	[System.NonSerialized]public MESH theMesh;
	private VERTEX[,] vertices;

	public void  Awake (){
		print (".....AWAKE "+name);
	}

	public void  Start (){
		print (".....START "+name);
		// Vertices are centred on the origin: with WIDTH 48, column 0 sits at x -24 and column 47
		// at 23.
		vertices = new VERTEX[MAIN.WIDTH,MAIN.HEIGHT];
		for (int i = 0; i < MAIN.HEIGHT; i++) {
			for (int j = 0; j < MAIN.WIDTH; j++) {
				float offsetX = j - MAIN.WIDTH * 0.5f;
				float offsetY = i - MAIN.HEIGHT * 0.5f;
				vertices[j,i] = new VERTEX(this, new Vector3(offsetX, offsetY, 0));
			}
		}
		theMesh = new MESH(this,"theMesh");
	}

	public void  Update (){ // call on frame update
		for (int i = 0; i < MAIN.WIDTH; i++) {
			for (int j = 0; j < MAIN.HEIGHT; j++) {
				vertices[i,j].Update();
			}
		}
		theMesh.Update();
	}

	public virtual void  Reset (){
		for (int i = 0; i < MAIN.WIDTH; i++) {
			for (int j = 0; j < MAIN.HEIGHT; j++) {
				vertices[i,j].Reset();
			}
		}
	}

	public virtual void  GotoZ (int x, int y, float z){
		vertices[x,y].GoToZ(z);		
	}

	public virtual void  PulseToZ (int x, int y, float z){
		vertices[x,y].PulseToZ(z);		
	}

	public virtual void  Rotate (int x, int y, float a){
		vertices[x,y].Rotate(a);		
	}

	public virtual Vector3 GetPosition (int x, int y){
		return vertices[x,y].position;
	}

	public virtual Vector3 GetPosition (int i){
		// Inverse of GetIndex: with WIDTH 48, index 50 gives column 2, row 1.
		return GetPosition(i%MAIN.WIDTH,i/MAIN.WIDTH);
	}

	public virtual float GetBrightness (int x, int y){
		return vertices[x,y].bright;
	}

	public virtual float GetBrightness (int i){
		return GetBrightness(i%MAIN.WIDTH,i/MAIN.WIDTH);
	}

	public virtual int GetIndex (int x, int y){
		return y*MAIN.WIDTH+x;
	}

	public virtual void  Render (){
		MAIN.pointMaterial.SetPass(0);
		GL.Begin(GL.LINES);
		for (int i = 0; i < MAIN.WIDTH; i++) {
			for (int j = 0; j < MAIN.HEIGHT; j++) {
				Vector3 pos = GetPosition(i, j);
				GL.Vertex3(pos.x, pos.y, pos.z);
			}
		}
		GL.End();
	}
}

[System.Serializable]
public class VERTEX    {
	public ScrMatrix s;
	public Vector3 origin;
	public Vector3 position;
	public Vector3 dest;
	public float pulse;
	public float bright;

	public VERTEX (ScrMatrix scr,Vector3 p) {
		s=scr;
		origin=p;
		position = p;
	}

	public virtual void  Reset (){
		// The target is rebuilt from the rest position on every call, so offsets added afterwards
		// last only until the next Reset.
		dest = origin;		
		pulse = 0;		
	}

	public virtual void  GoToZ (float z){
		dest.z += z;
	}

	public virtual void  PulseToZ (float z){
		pulse += z;
	}

	public virtual void  Rotate (float a){
		// Rotates about the grid centre using origin rather than dest, so repeated calls do not
		// compound and z offsets are left untouched.
		dest.x = origin.x * Mathf.Cos(a) - origin.y * Mathf.Sin(a);
		dest.y = origin.x * Mathf.Sin(a) + origin.y * Mathf.Cos(a);
	}

	public virtual void  Update (){
		while (dest.z < -(s.MAIN.DEPTH*0.5f)) dest.z += s.MAIN.DEPTH;
		while (dest.z >  (s.MAIN.DEPTH*0.5f)) dest.z -= s.MAIN.DEPTH;
		bright = Mathf.Abs(pulse/s.MAIN.AUDIO.getBoost());
		// A pulse of 1 lifts the vertex by half the depth, 24 with DEPTH 48.
		Vector3 thePulse = new Vector3(0, 0, pulse * s.MAIN.DEPTH*0.5f);		
		// On the first frame the factor is 1, so vertices jump straight to their target;
		// afterwards each frame closes FFTFilter of the remaining gap.
		float frameFilter = (Time.frameCount != 1 ? s.MAIN.FFTFilter : 1);
		position = Vector3.Lerp(position, dest+thePulse, frameFilter);
	}
}

[System.Serializable]
public class MESH    {
	public ScrMatrix s;
	public MeshRenderer renderer;
	public Collider collider;
	public Mesh mesh;
	public SUBMESH[] subMeshes;
	public Vector3[] v3;
	public Color32[] colors;

	public MESH (ScrMatrix scr,  string name) {
		s=scr;
		GameObject temp = new GameObject(name);
		MeshFilter meshFilter = (MeshFilter)temp.AddComponent(typeof(MeshFilter));
		renderer = (MeshRenderer)temp.AddComponent(typeof(MeshRenderer));
		renderer.castShadows=false;
		renderer.receiveShadows=false;
		mesh = meshFilter.mesh;
		// One material per SubType, in enum order: points first, then the four line index sets.
		renderer.materials = new Material[(int)SubType.Count] {s.MAIN.pointMaterial, s.MAIN.lineMaterial, s.MAIN.lineMaterial, s.MAIN.lineMaterial, s.MAIN.lineMaterial};
		v3 = new Vector3[(s.MAIN.WIDTH*s.MAIN.HEIGHT)];
		for (int i = 0; i < v3.Length; i++) {
			v3[i] = Vector3.zero;
		}
		mesh.vertices = v3;
		colors = new Color32[(s.MAIN.WIDTH*s.MAIN.HEIGHT)];
		for (int i = 0; i < colors.Length; i++) {
			// Alpha starts at 0 and is rewritten on each update from the vertex brightness.
			colors[i] = new Color32(255, 0, 0, 0);
		}
		mesh.colors32 = colors;
		mesh.subMeshCount = (int)SubType.Count;
		subMeshes=new SUBMESH[(int)SubType.Count];
		for (int n = 0; n < (int)SubType.Count; n++) {
			subMeshes[n]=new SUBMESH(scr,this,(SubType)n);
		}
	}

	public virtual void  enable (SubType sub,   bool b){
		renderer.enabled=b;
	}

	public virtual void  Update (){
		for (int n = 0; n < (s.MAIN.WIDTH*s.MAIN.HEIGHT); n++) {
			v3[n] = s.GetPosition(n);
		}
		for (int n = 0; n < (s.MAIN.WIDTH*s.MAIN.HEIGHT); n++) {
			colors[n].a = (byte)(s.GetBrightness(n)*255);
		}
		mesh.vertices = v3;
		mesh.colors32 = colors;
		// Bounds are recomputed because the vertices move every frame.
		mesh.RecalculateBounds();
		// Points stay on when both line styles are None, so at least one set is always enabled.
		subMeshes[0].enable(s.MAIN.enablePoints || (s.MAIN.horizontalLineStyle==LineStyle.None && s.MAIN.verticalLineStyle==LineStyle.None));
		// Dotted uses one pair set; Full adds the offset set that fills the gaps between its
		// segments.
		subMeshes[1].enable(s.MAIN.horizontalLineStyle==LineStyle.Dotted || s.MAIN.horizontalLineStyle==LineStyle.Full);
		subMeshes[2].enable(s.MAIN.horizontalLineStyle==LineStyle.Full);
		subMeshes[3].enable(s.MAIN.verticalLineStyle==LineStyle.Dotted || s.MAIN.verticalLineStyle==LineStyle.Full);
		subMeshes[4].enable(s.MAIN.verticalLineStyle==LineStyle.Full);
	}
}

[System.Serializable]
public class SUBMESH    {
	public ScrMatrix s;
	public MESH theMesh;
	public int sub;
	public bool enabled = true;
	public SUBMESH (ScrMatrix scr, MESH mesh, SubType subtype) {
		s=scr;
		theMesh=mesh;
		sub = ((int)subtype);
		int i;
		int j;
		int n;
		MeshTopology theTop = default(MeshTopology);
		List<int> arr = new List<int>();
		// Lines topology joins consecutive index pairs. Case 1 pairs cells 0-1, 2-3 and so on
		// along each row, while case 2 starts at 1 and pairs 1-2, 3-4, covering the gaps. With
		// WIDTH 48, a row therefore gets 24 plus 23 segments. Cases 3 and 4 do the same down each
		// column.
		switch (sub) {
			case 0:
				theTop=MeshTopology.Points;
				for (i = 0; i < (s.MAIN.WIDTH*s.MAIN.HEIGHT); i++) {
					arr.Add(i);
				}
			break;
			case 1:
				theTop=MeshTopology.Lines;
				for (n = 0; n < s.MAIN.HEIGHT; n++) {
					for (j = 0; j < (s.MAIN.WIDTH); j++) {
						arr.Add(s.GetIndex(j, n));
					}
				}
			break;
			case 2://h2
				theTop=MeshTopology.Lines;
				for (n = 0; n < s.MAIN.HEIGHT; n++) {// height
					for (j = 1; j < (s.MAIN.WIDTH-1); j++) {//width
						arr.Add(s.GetIndex(j, n));
					}
				}
			break;
			case 3:
				theTop=MeshTopology.Lines;
				for (j = 0; j < (s.MAIN.WIDTH); j++) {
					for (n = 0; n < s.MAIN.HEIGHT; n++) {
						arr.Add(s.GetIndex(j, n));
					}
				}
			break;
			case 4:// v2
				theTop=MeshTopology.Lines;
				for (j = 0; j < (s.MAIN.WIDTH); j++) {
					for (n = 1; n < (s.MAIN.HEIGHT-1); n++) {
						arr.Add(s.GetIndex(j, n));
					}
				}
			break;
		}
		int[] indices = arr.ToArray();
		// Each index set goes into the submesh slot numbered by its SubType, matching the material
		// order.
		theMesh.mesh.SetIndices(indices, theTop, sub);
	}

	public virtual void  enable (bool b){
		// Acts only on a change; hiding sets the material alpha to 0 rather than disabling the
		// renderer.
		if(enabled != b){
			enabled=  b;
			float ab = (!enabled? 0:1);
			Color col = theMesh.renderer.materials[sub].color;
			col.a=ab;
			theMesh.renderer.materials[sub].color=col;
		}
	}

	public virtual void  Update (){
	}
}
