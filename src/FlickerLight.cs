/*
 * Varies the attached light's intensity each frame between minIntensity and maxIntensity,
 * following Perlin noise from a per-instance random offset.
 */
using UnityEngine;

public class FlickerLight : MonoBehaviour
{
	private float random;
	public float minIntensity = 0.25f;
	public float maxIntensity = 0.5f;
	
	void Start() 
	{
		random = Random.Range(0.0f, 65535.0f);
	}
	void Update() 
	{
		float noise = Mathf.PerlinNoise(random, Time.time);
		light.intensity = Mathf.Lerp (minIntensity, maxIntensity, noise);
	}
}
