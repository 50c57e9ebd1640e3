/*
 * Applies full-screen shader passes to the camera image and shakes the camera. calculateEffects
 * sets the anaglyph and blur strengths. OnExplode starts a white or inverse flash, whose strength
 * Update reads off the damper curve, and OnRenderImage chains the active passes. Shake runs as a
 * coroutine between StartShake and StopShake, scaled each frame by the current chaos value.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour {
    public float intensity;

	Material white;
	Material inverse;
	Material anaglyph;
	Material blur;
	Material flash;
	/// <summary>
	/// Starts at MaxValue, so no flash shows before the first OnExplode.
	/// </summary>
	float flashTime = float.MaxValue;

    [Range(0.0f, 0.02f)] public float maxIntensity= 0.2f;
    public float duration = 2;
    public float positionMagnitude = 0.1f;
    public float rotationMagnitude = 0.5f;
    public float speed = 20;
    public AnimationCurve damper = new AnimationCurve(
        new Keyframe(0, 1),
        new Keyframe(0.9f, 0.33f, -2, -2),
        new Keyframe(1, 0, -5.65f, -5.65f)
    );
	float anaglyphIntensity;
	float blurIntensity;
    bool isAnaglyph;
    bool isBlur;

    IEnumerator shake;

	private void Awake() {
		white = new Material(Shader.Find("Unlit/WhiteColorShader"));
		inverse = new Material(Shader.Find("Unlit/InverseColorShader"));
		anaglyph = new Material(Shader.Find("Unlit/AnaglyphEffectShader"));
		blur = new Material(Shader.Find("Unlit/BlurEffectShader"));
		flash = white;
	}
	
	public void calculateEffects(float chaosValue, float chaosExtraValue) {
		// Chaos drives the anaglyph and the clutter of background memes drives the blur.
		anaglyphIntensity = chaosValue * maxIntensity;
		blurIntensity = chaosExtraValue * maxIntensity;
		isAnaglyph = anaglyphIntensity > 0;
		isBlur = blurIntensity > 0;
    }

    public void StartShake() {
        shake = Shake();
        StartCoroutine(shake);
    }

    public void StopShake() {
        // Stops the coroutine stored by the last StartShake and puts the camera back at rest.
        StopCoroutine(shake);
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.localRotation = Quaternion.identity;
    }

    public void OnExplode() {
        // A white or an inverse flash, fading along damper over duration.
        flash = Random.Range(0, 2) == 0 ? white : inverse;
        flashTime = 0;
    }

	void Update() {
		flashTime += Time.deltaTime;
		// flashTime / duration runs from 0 to 1 along the curve: 1 at the start, 0.33 at 90
		// percent and 0 at the end. With a duration of 2, the intensity at 1.8 seconds is 0.33.
		intensity = flashTime < duration ? damper.Evaluate(flashTime / duration) : 0;
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination) {
		anaglyph.SetFloat("_Intensity", anaglyphIntensity);
		blur.SetFloat("_Intensity", blurIntensity);
		flash.SetFloat("_Intensity", intensity);
		var image = source;
		// Each pass reads the previous result, so anaglyph, blur and flash stack in that order. A
		// zero strength skips its pass.
		if (isAnaglyph) image = pass(image, source, anaglyph);
		if (isBlur) image = pass(image, source, blur);
		if (intensity > 0) image = pass(image, source, flash);
		Graphics.Blit(image, destination);
		// Only a temporary texture is released here; the source never is.
		if (image != source) RenderTexture.ReleaseTemporary(image);
	}

	RenderTexture pass(RenderTexture image, RenderTexture source, Material material) {
		var target = RenderTexture.GetTemporary(image.width, image.height);
		Graphics.Blit(image, target, material);
		// Releasing the input right after blitting keeps at most two temporaries alive. With
		// anaglyph plus flash, the image goes from source to T1 to T2; T1 is freed in the second
		// pass and T2 after the final blit.
		if (image != source) RenderTexture.ReleaseTemporary(image);
		return target;
	}

    IEnumerator Shake() {
        while (true) {
            float chaos = GameController.instance.effects.chaosValue;
            // Perlin noise is scaled by chaos and shifted by half its span to center the offset on
            // zero. A chaos of 1 and a magnitude of 0.1 give roughly -0.05 to 0.05.
            float x = Mathf.PerlinNoise(Time.time * speed, 0.0f) * chaos * positionMagnitude - chaos * positionMagnitude / 2;
            float y = Mathf.PerlinNoise(0.0f, Time.time * speed) * chaos * positionMagnitude - chaos * positionMagnitude / 2;
            float rotation = Mathf.PerlinNoise(0.0f, Time.time * speed) * chaos * rotationMagnitude - chaos * rotationMagnitude / 2;
            Camera.main.transform.localPosition = new Vector3(x, y, 0);
            Camera.main.transform.localRotation = Quaternion.Euler(0, 0, rotation);

            yield return null;
        }
    }
}
