/*
 * Sets a fixed pose, intensity and scene ambient color for its light at start, and a fixed local
 * pose for its first child if it has one.
 */
using UnityEngine;

public class LightInitControl : MonoBehaviour {

    public Color ambientColor;

    // Use this for initialization
    void Start () {
        transform.position = new Vector3(0f, 3f, 0f);
        transform.eulerAngles = new Vector3(51, -143, 30);
        RenderSettings.ambientLight = ambientColor;
        GetComponent<Light>().intensity = 1.35f;
        if (transform.childCount > 0)
        {
            transform.GetChild(0).localPosition = new Vector3(-0.05f, -3.35f, -2.41f);
            transform.GetChild(0).localEulerAngles = new Vector3(-34.527f, 401.337f, 131.339f);
        }
            
	}	

}
