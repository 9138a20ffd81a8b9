/*
 * Renders a downsampled, iterated blur of the camera image that fades in each time the component
 * is enabled. OnEnable resets blendPerc to 0, and Update ramps it to 1 over BlendTime seconds.
 * UpdateParams turns that progress into the blur size, downsample level and blend factor that
 * OnRenderImage uses. checkShader creates the material lazily, and without it the image is copied
 * through unchanged.
 */
using UnityEngine;


public class Blur2 : PostEffectsBase
{
	[Range(0, 3)]
	public int downsample = 1;

	[Range(0, 10)]
	public float blurSize = 6;

	[Range(1, 3)]
	public int blurIterations = 2;

	float curBlurSize = 3.0f;
	int curBlurIterations = 2;
	int curDownsample = 1;

	public bool PreviewInEditor = false;

	Material material;
	bool useBlendPass = false;
	float curBlendFactor = 0;

	[Range(0.0f, 1.0f)]
	public float blendPerc = 1;

	public float BlendTime = 1;

	void OnDisable ()
	{
		if (material != null)
			Destroy (material);
	}

	bool checkShader ()
	{
		if (!material) {
			string shaderName = "Hidden/Blur2";
			Shader shader = Shader.Find(shaderName);
			if (shader == null)
			{
				Debug.Log("Load shader failed, filename= " + shaderName);
			}
			else
			{
				material = new Material(shader);
				material.hideFlags = HideFlags.HideAndDontSave;
			}
		}

		CheckSupport(false);

		if (isSupported == false || material == null)
		{
			ReportAutoDisable();
			return false;
		}
		return true;
	}

	void Start ()
	{
		checkShader ();
	}

	public void Update ()
	{
		if (blendPerc < 1 && BlendTime > 0) {
			blendPerc += Time.deltaTime / BlendTime;
			blendPerc = Mathf.Clamp01 (blendPerc);
		}
	}

	void OnEnable ()
	{
		blendPerc = 0.0f;
	}

	/// <summary>
	/// Below 0.6 progress the blur size is 0, and when downsample is above 1 the downsample steps
	/// up; from 0.6 to 1 the size ramps to blurSize. Example: blurSize 6 with blendPerc 0.8 gives
	/// (0.2/0.4)*6 = 3; downsample 2 with blendPerc 0.3 gives floor(0.3*2/0.6) = 1.
	/// </summary>
	void UpdateParams ()
	{
		curBlurSize = blurSize;
		curBlurIterations = blurIterations;
		curDownsample = downsample;

		useBlendPass = false;

		if (blendPerc < 1.0f) {
			useBlendPass = true;
			curBlendFactor = Mathf.Clamp01 (blendPerc / 1.0f);
			curBlurSize = 0.0f;
		}

		if (blendPerc >= 0.6f) {
			curBlurSize = Mathf.Clamp01 ((blendPerc - 0.6f) / (1.0f - 0.6f));
			curBlurSize *= blurSize;
		} else if (downsample > 1) {
			curDownsample = Mathf.FloorToInt (blendPerc * downsample / 0.6f);
		}
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if (!checkShader()) {
			Graphics.Blit (source, destination);
			return;
		}

		UpdateParams ();

		// The offset shrinks with the downsample shift: downsample 1 gives 0.5, and 2 gives 0.25.
		float off = 1.0f * 1.0f / (1 << curDownsample);

		material.SetVector ("_Parameter", new Vector4 (curBlurSize * off, 
						   -curBlurSize * off, 
						   0.0f, 0.0f));
		source.filterMode = FilterMode.Bilinear;

		int rtW = source.width >> curDownsample;
		int rtH = source.height >> curDownsample;

		RenderTexture buffer0 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);

		buffer0.filterMode = FilterMode.Bilinear;

		Graphics.Blit (source, buffer0, material, 0);

		// Each iteration runs passes 1 and 2 and widens the offset by one more unit per iteration.
		// Every replaced temporary is released, so only buffer0 is still held when the loop ends.
		for (int i = 0; i < curBlurIterations; i++) {

			RenderTexture buffer1 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
			buffer1.filterMode = FilterMode.Bilinear;

			float iterationOffsX = i * 1.0f;
			material.SetVector ("_Parameter", new Vector4 (curBlurSize * off + iterationOffsX, 
						   -curBlurSize * off - iterationOffsX, 
						   0.0f, 0.0f));

			Graphics.Blit (buffer0, buffer1, material, 1);

			RenderTexture.ReleaseTemporary (buffer0);
			buffer0 = buffer1;
			buffer1 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
			buffer1.filterMode = FilterMode.Bilinear;

			Graphics.Blit (buffer0, buffer1, material, 2);

			RenderTexture.ReleaseTemporary (buffer0);
			buffer0 = buffer1;
		}

		// While fading in, pass 3 mixes the source with the blurred texture by curBlendFactor
		// instead of copying the blur straight out.
		if (useBlendPass) {
			material.SetTexture ("_BlurTex", buffer0);
			material.SetFloat ("_BlendFactor", curBlendFactor);
			Graphics.Blit (source, destination, material, 3);
		} else {
			Graphics.Blit (buffer0, destination);
		}

		RenderTexture.ReleaseTemporary (buffer0);
	}
}
