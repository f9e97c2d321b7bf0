using UnityEngine;

/// <summary>
/// Tread print that fades out and then destroys itself.
/// </summary>
public class TankTread_Script : MonoBehaviour {

    public GameObject child;
    private float alphaMod = 0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale > 0)
        {
            child.transform.renderer.material.color = new Color(child.transform.renderer.material.color.r, child.transform.renderer.material.color.g, child.transform.renderer.material.color.b, child.transform.renderer.material.color.a - alphaMod);
            // The fade speeds up over time: the alpha drop per frame grows by 0.0001 each frame,
            // so from alpha 1 the print disappears after about 141 frames.
            alphaMod += 0.0001f;

            if (child.transform.renderer.material.color.a <= 0f) //Remove tread print if alpha value is 0
            {
                Destroy(gameObject);
            }
        }
	}
}
