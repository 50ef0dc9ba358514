// The example does the host's part, as Unity's scene and player loop would: it makes the objects,
// calls Awake, Start and Update, and prints what the scene shows.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public static class Program{
	/// <summary>
	/// Loads a fresh scene whose AUDIO plays a one-second looping clip: the sum of sines at hz.
	/// </summary>
	public static ScrMAIN Build (params float[] hz){
		GameObject.all.Clear();
		Time.time = Time.deltaTime = 0;
		Time.frameCount = 0;
		GameObject obj = new GameObject("MAIN");
		ScrMAIN main = (ScrMAIN)obj.AddComponent(typeof(ScrMAIN));
		obj.AddComponent(typeof(ScrInput));
		main.lineMaterial = new Material();
		main.pointMaterial = new Material();
		((ScrMatrix)new GameObject("MATRIX").AddComponent(typeof(ScrMatrix))).MAIN = main;
		obj = new GameObject("AUDIO");
		float[] data = new float[44100];
		for (int i = 0; i < data.Length; i++) {
			foreach (float f in hz) data[i] += (float)Math.Sin(2*Math.PI*f*i/data.Length)/hz.Length;
		}
		((AudioSource)obj.AddComponent(typeof(AudioSource))).clip = new AudioClip(data, data.Length);
		obj.AddComponent(typeof(ScrAudio));
		new GameObject("geo_Cube");
		return main;
	}

	public static void Frames (ScrMAIN main, int count){
		ScrMatrix matrix = (ScrMatrix)GameObject.Find("MATRIX").GetComponent(typeof(ScrMatrix));
		ScrAudio audio = (ScrAudio)GameObject.Find("AUDIO").GetComponent(typeof(ScrAudio));
		if(Time.frameCount == 0){
			main.Awake();
			matrix.Awake();
			audio.Awake();
			main.Start();
			matrix.Start();
		}
		for (int n = 0; n < count; n++) {
			Time.frameCount++;
			Time.deltaTime = 1/60f;
			Time.time += Time.deltaTime;
			audio.Update();
			main.Update();
			matrix.Update();
		}
	}

	/// <summary>
	/// Each number is a tone in Hz; each name=value sets that public field of ScrMAIN, as the inspector does.
	/// </summary>
	public static void Main (string[] args){
		List<float> hz = new List<float>();
		foreach (string a in args) if(!a.Contains('=')) hz.Add(float.Parse(a, CultureInfo.InvariantCulture));
		ScrMAIN main = Build(hz.ToArray());
		foreach (string a in args) {
			if(!a.Contains('=')) continue;
			string[] kv = a.Split('=');
			FieldInfo f = typeof(ScrMAIN).GetField(kv[0]);
			f.SetValue(main, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : Convert.ChangeType(kv[1], f.FieldType, CultureInfo.InvariantCulture));
		}
		Frames(main, 120);
		MESH mesh = main.MATRIX.theMesh;
		for (int n = 0; n < (int)SubType.Count; n++) {
			Console.WriteLine((SubType)n+": "+mesh.mesh.GetIndices(n).Length+" indices, alpha "+mesh.renderer.materials[n].color.a);
		}
		Console.WriteLine("vertex (0,0) "+main.MATRIX.GetPosition(0, 0)+" brightness "+main.MATRIX.GetBrightness(0, 0)+", volume "+main.AUDIO.GetVolume());
		for (int y = main.HEIGHT-1; y >= 0; y--) {
			char[] row = new char[main.WIDTH];
			for (int x = 0; x < main.WIDTH; x++) {
				row[x] = " .:-=+*#%@"[Math.Clamp((int)((main.MATRIX.GetPosition(x, y).z/main.DEPTH+0.5f)*10), 0, 9)];
			}
			Console.WriteLine(row);
		}
	}
}
