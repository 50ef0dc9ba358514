/*
 * Each test builds a fresh 48 by 48 scene with Program.Build, runs frames with Program.Frames, and
 * checks grid positions, brightness, mesh indices, vertex colours and material alphas through
 * MATRIX and AUDIO.
 */
using UnityEngine;
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The stand-in holds the scene in static state, so the tests stay in one class and run one at a time.
/// </summary>
public class Tests{
	/// <summary>
	/// Material alphas in submesh order: points, the two halves of the horizontal lines, then the
	/// two halves of the vertical ones.
	/// </summary>
	static float[] Alphas (ScrMAIN main){
		return Array.ConvertAll(main.MATRIX.theMesh.renderer.materials, m => m.color.a);
	}

	[Fact]
	public void StartFindsTheScriptsAndBuildsTheMesh (){
		ScrMAIN main = Program.Build();
		Program.Frames(main, 1);
		Assert.NotNull(main.INPUT);
		Assert.Same(GameObject.Find("AUDIO").GetComponent(typeof(ScrAudio)), main.AUDIO);
		// After one frame the cube is scaled to 48 on each axis.
		Assert.Equal(new Vector3(48, 48, 48), GameObject.Find("geo_Cube").transform.localScale);
		Assert.True(Application.runInBackground);
		Mesh mesh = main.MATRIX.theMesh.mesh;
		// Each line half keeps alternate segments: a 48-point row gives 24 segments from 0 and 23
		// from 1, hence 2304 and 2208 indices.
		Assert.Equal(new[]{2304, 2304, 2208, 2304, 2208}, Array.ConvertAll(new[]{0, 1, 2, 3, 4}, n => mesh.GetIndices(n).Length));
		// The first pair of each line submesh: horizontal halves step by 1, vertical ones by 48.
		Assert.Equal(new[]{0, 1, 1, 2, 0, 48, 48, 96}, Array.ConvertAll(new[]{0, 1, 2, 3, 4, 5, 6, 7}, k => mesh.GetIndices(1+k/2)[k%2]));
		Assert.Equal(new Color32(255, 0, 0, 0), mesh.colors32[5]);
	}

	[Fact]
	public void FrameSnapsThenFiltersAndWraps (){
		ScrMAIN main = Program.Build();
		main.rainProg = -30;
		Program.Frames(main, 1);
		// The first frame sets z outright.
		Assert.Equal(18, main.MATRIX.GetPosition(7, 9).z, 4);
		main.rainProg = -20;
		Program.Frames(main, 1);
		// Later frames close 0.2 of the gap: 18 + 0.2*(-38) = 10.4.
		Assert.Equal(18 + 0.2f*(-20-18), main.MATRIX.GetPosition(7, 9).z, 4);
		Assert.Equal(main.MATRIX.GetPosition(7, 9), main.MATRIX.theMesh.mesh.vertices[main.MATRIX.GetIndex(7, 9)]);
	}

	[Fact]
	public void WaveFollowsTheDiagonalSine (){
		ScrMAIN main = Program.Build();
		main.enableWave = true;
		Program.Frames(main, 1);
		// The phase runs along x minus y over 47 steps and drifts 0.2 turns a second; amplitude
		// 2.4, offset -0.48.
		float z = Mathf.Sin((10/47f - 30/47f - Time.time*0.2f)*Mathf.PI*2)*2.4f - 0.48f;
		Assert.Equal(z, main.MATRIX.GetPosition(10, 30).z, 4);
	}

	[Fact]
	public void DropFallsThenHolds (){
		ScrMAIN main = Program.Build();
		main.enableDrop = true;
		Program.Frames(main, 60);
		main.enableDrop = false;
		Program.Frames(main, 100);
		// z holds at -4.8 through the 100 frames after the drop ends.
		Assert.Equal(-4.8f, main.MATRIX.GetPosition(3, 3).z, 3);
	}

	[Fact]
	public void RotationTurnsAboutTheCentreAndKeepsItsAngle (){
		ScrMAIN main = Program.Build();
		Program.Frames(main, 1);
		Assert.Equal(new Vector3(24, 24, 0), main.MATRIX.GetPosition(0, 0));
		main = Program.Build();
		main.enableRotation = true;
		Program.Frames(main, 1);
		// The expected point is (23, -24) turned by a, which starts at -π and turns back π/10 a
		// second.
		float a = -Mathf.PI - Time.time*Mathf.PI*0.1f;
		Vector3 p = main.MATRIX.GetPosition(47, 0);
		Assert.Equal(23*Mathf.Cos(a) + 24*Mathf.Sin(a), p.x, 4);
		Assert.Equal(23*Mathf.Sin(a) - 24*Mathf.Cos(a), p.y, 4);
	}

	[Fact]
	public void AudioPulsesItsBandAndAges (){
		ScrMAIN main = Program.Build(440);
		((ScrAudio)GameObject.Find("AUDIO").GetComponent(typeof(ScrAudio))).boost = 2;
		Program.Frames(main, 3);
		// A full-scale sine has an RMS of about 0.707, which boost 2 doubles.
		Assert.InRange(main.AUDIO.GetVolume(), 0.7f*2, 0.715f*2);
		float[] row = new float[48];
		for (int x = 0; x < 48; x++) row[x] = main.MATRIX.GetBrightness(x, 0);
		// 1024 samples give 512 bins, 10 per band; 440 Hz at 44100 samples a second is bin 10.2,
		// in band 1.
		Assert.Equal(1, Array.IndexOf(row, row.Max()));
		// Row 3 is older than the three FFT updates, so it holds no level.
		float volumeOnly = main.AUDIO.GetVolume()*0.5f/2;
		Assert.True(main.MATRIX.GetBrightness(1, 2) > volumeOnly + 0.5f);
		Assert.Equal(volumeOnly, main.MATRIX.GetBrightness(1, 3), 5);
		// Vertex alpha is brightness times 255, truncated.
		Assert.Equal((byte)(main.MATRIX.GetBrightness(1, 3)*255), main.MATRIX.theMesh.colors[main.MATRIX.GetIndex(1, 3)].a);
	}

	[Fact]
	public void PulseShapeSetsTheDirection (){
		foreach (PulseShape shape in new[]{PulseShape.Peak, PulseShape.Valley, PulseShape.Wave}) {
			ScrMAIN main = Program.Build(440);
			main.pulseShape = shape;
			Program.Frames(main, 3);
			// Wave negates odd rows, so at row 1 only Peak stays positive.
			Assert.Equal(shape != PulseShape.Valley, main.MATRIX.GetPosition(1, 0).z > 0);
			Assert.Equal(shape == PulseShape.Peak, main.MATRIX.GetPosition(1, 1).z > 0);
		}
	}

	[Fact]
	public void LineStylesShowTheirSubmeshes (){
		ScrMAIN main = Program.Build();
		main.enablePoints = false;
		Program.Frames(main, 1);
		Assert.Equal(new float[]{1, 0, 0, 0, 0}, Alphas(main));
		// Dotted shows only the first half; Full adds the second.
		main.horizontalLineStyle = LineStyle.Dotted;
		Program.Frames(main, 1);
		Assert.Equal(new float[]{0, 1, 0, 0, 0}, Alphas(main));
		main.horizontalLineStyle = LineStyle.Full;
		main.verticalLineStyle = LineStyle.Full;
		Program.Frames(main, 1);
		Assert.Equal(new float[]{0, 1, 1, 1, 1}, Alphas(main));
	}

	[Fact]
	public void RenderSendsEveryVertexColumnByColumn (){
		ScrMAIN main = Program.Build();
		main.enableWave = true;
		Program.Frames(main, 1);
		main.MATRIX.Render();
		// One vertex per grid point, sent column by column: (2,5) lands at 2*48+5.
		Assert.Equal(2304, GL.vertices.Count);
		Assert.Equal(main.MATRIX.GetPosition(2, 5), GL.vertices[2*48+5]);
	}

	[Fact]
	public void PublicCallsMoveAndReadTheGrid (){
		ScrMAIN main = Program.Build();
		Program.Frames(main, 1);
		main.MATRIX.Reset();
		main.MATRIX.GotoZ(4, 2, 5);
		main.MATRIX.PulseToZ(4, 2, 0.1f);
		main.MATRIX.Rotate(4, 2, 0);
		main.MATRIX.Update();
		// Indices run along rows: 2*48 + 4 = 100.
		Assert.Equal(100, main.MATRIX.GetIndex(4, 2));
		// The pulse adds 0.1 times 24 to the goal z of 5.
		Assert.Equal(new Vector3(-20, -22, 5 + 0.1f*24), main.MATRIX.GetPosition(100));
		Assert.Equal(0.1f, main.MATRIX.GetBrightness(100), 5);
		// Turning off the points submesh is expected to disable the whole renderer here.
		main.MATRIX.theMesh.enable(SubType.Points, false);
		Assert.False(main.MATRIX.theMesh.renderer.enabled);
	}
}
