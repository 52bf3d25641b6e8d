using UnityEngine;

/// <summary>
/// Plays the title's movie effects; they are the objects under this manager.
/// </summary>
public class LoadingMovieManager : MonoSingleton<LoadingMovieManager>
{
	public void endAllVfx()
	{
		foreach (Transform vfx in transform)
			vfx.gameObject.SetActive(false);
	}
}
