// Stand-in for the movie player asset (MoviePlayer): a movie is held, not decoded; while playing and active it runs for a fixed length, then play turns false.
using UnityEngine;

public class MoviePlayer : MonoBehaviour
{
	const float Length = 2f;
	public TextAsset source;
	public bool play;
	public Rect customScreenRect;
	float mTime;

	// Takes up source anew: the movie starts again from the beginning.
	public void Reload() { mTime = 0f; }

	void Update()
	{
		if (!play) { mTime = 0f; return; }
		mTime += Time.deltaTime;
		if (mTime >= Length) { play = false; mTime = 0f; }
	}
}
