using UnityEngine;

public class UIMgrFire : MonoBehaviour
{    
		
    public const int EllipseResolution = 25; 
    public float Rotation = 0;
    public float RadiusX = 100f;
    public float RadiusY = 100f;
       
	void Start () 
	{
		ParticleSystem particle = gameObject.GetComponent<ParticleSystem> ();
		// Sorting order 100 draws the particles above renderers with lower orders.
		particle.GetComponent<Renderer> ().sortingOrder = 100;
	}

	public void init(int fireType)
	{

	}

	public Vector3 GenerateRandomPoint()
	{
		// Create a vector from the random point inside a circle, multiplied by the radius.
		// Rotates the vector by Rotation degrees.
		// Offsets the vector from position to create a random point in the ellipse relative to the monobehaviour.
		Vector3 point = Random.insideUnitCircle;
		point.x = point.x * RadiusX;
		point.y = point.y * RadiusY;      

		Quaternion q = Quaternion.AngleAxis(Rotation, Vector3.forward);

		// Example: with RadiusX 100, unit point (1,0) and Rotation 90, the result is (0,100) from
		// position. The returned z is the position's z.
		point = q * point + transform.position;

		return point;
	}

}
