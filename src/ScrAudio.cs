using UnityEngine;
using System;

[System.Serializable]
public class ScrAudio : MonoBehaviour{
	public float boost = 1;
	[System.NonSerialized]public float[] samples = new float[1024];
	private AudioSource source;
	private float volume;

	public void  Awake (){
		print (".....AWAKE "+name);
		source = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
	}

	/// <summary>
	/// Reads the latest output once a frame, for FFT and GetVolume, which ApplyFFT calls once per cell.
	/// </summary>
	public void  Update (){
		source.GetOutputData(samples, 0);
		float sum = 0;
		for (int i = 0; i < samples.Length; i++) {
			sum += samples[i]*samples[i];
		}
		volume = Mathf.Sqrt(sum/samples.Length);
	}

	public virtual float GetVolume (){
		return volume*boost;
	}

	public virtual float getBoost (){
		return boost;
	}
}

[System.Serializable]
public class FFT    {
	public ScrMAIN MAIN;
	private float[,] levels;

	/// <summary>
	/// Indexed [band,age]: x is the band, lowest first, y how many frames old the row is.
	/// </summary>
	public FFT (ScrMAIN main) {
		MAIN=main;
		levels = new float[MAIN.WIDTH,MAIN.HEIGHT];
	}

	public virtual void  Update (){
		for (int y = MAIN.HEIGHT-1; y > 0; y--) {
			for (int x = 0; x < MAIN.WIDTH; x++) {
				levels[x,y] = levels[x,y-1];
			}
		}
		float[] re = (float[])MAIN.AUDIO.samples.Clone();
		int n = re.Length;
		float[] im = new float[n];
		// Radix-2: put the samples in bit-reversed order, then join pairs of ever longer halves.
		for (int i = 1, j = 0; i < n; i++) {
			int bit = n >> 1;
			for (; (j & bit) != 0; bit >>= 1) j ^= bit;
			j ^= bit;
			if (i < j) {
				float t = re[i];
				re[i] = re[j];
				re[j] = t;
			}
		}
		for (int len = 2; len <= n; len <<= 1) {
			for (int k = 0; k < len/2; k++) {
				float wr = Mathf.Cos(-2*Mathf.PI*k/len);
				float wi = Mathf.Sin(-2*Mathf.PI*k/len);
				for (int a = k; a < n; a += len) {
					int b = a+len/2;
					float tr = re[b]*wr - im[b]*wi;
					float ti = re[b]*wi + im[b]*wr;
					re[b] = re[a]-tr;
					im[b] = im[a]-ti;
					re[a] += tr;
					im[a] += ti;
				}
			}
		}
		// Each band sums its bins; 2/n scales a full-scale sine to about 1.
		int per = (n/2)/MAIN.WIDTH;
		for (int x = 0; x < MAIN.WIDTH; x++) {
			float sum = 0;
			for (int k = x*per; k < (x+1)*per; k++) {
				sum += Mathf.Sqrt(re[k]*re[k]+im[k]*im[k]);
			}
			levels[x,0] = sum*2/n*MAIN.AUDIO.getBoost();
		}
	}

	public virtual float Get (int x, int y){
		if(MAIN.pulseShape==PulseShape.Valley || (MAIN.pulseShape==PulseShape.Wave && y%2==1))return -levels[x,y];
		return levels[x,y];
	}
}
