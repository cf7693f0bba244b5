using UnityEngine;

/// <summary>
/// Spins its object 150 degrees per second about local Y.
/// </summary>
public class RotateObject : MonoBehaviour
{

    public RotateObject()
    {
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.Rotate(new Vector3(0, Time.deltaTime * 150.0f, 0));
	}
}
