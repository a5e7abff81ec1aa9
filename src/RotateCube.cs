using UnityEngine;

public class RotateCube : MonoBehaviour
{
    public int Degree_per_second;

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Scaling by frame time keeps degrees per second independent of frame rate.
        transform.Rotate(Vector3.up, Degree_per_second * Time.deltaTime);
	}
}
