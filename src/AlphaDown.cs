using UnityEngine;

public class AlphaDown : MonoBehaviour {
    Material material;
    // Use this for initialization
    void Start () {
        material = GetComponent<Renderer>().material;
    }
    
    // Update is called once per frame
    void Update () {
	    Color c = material.color;
        // Fades alpha to zero in 0.5 seconds, starting from full opacity.
        c.a -= Time.deltaTime * 2;
        if (c.a<0f)
            c.a = 0f;
        material.color = c;
    }
}
