/*
 * Scrolls material texture offsets every frame. With horizontal set to 0, the bump map and detail
 * normal map move in opposite directions along x. With 1, the main texture moves along y. The
 * value of reversed chooses the scroll sign and the base value, 1 or -1. When the running offset
 * passes ±2, the textures snap back to the base value and the count restarts. Any other value of
 * horizontal leaves the material unchanged.
 */
using UnityEngine;

public class UvOffSet_new : MonoBehaviour {

    public float offset;
    public int horizontal;
    public bool reversed;
    public float resetValue;
    public float speed = 0.025f;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        OffSetting();
	}

    void OffSetting()
    {
        #region float conversion
        // The renderer is fetched every frame. Its material property gives this object its own
        // material instance.
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        

        #region switch statement
        switch (horizontal)
        {
            case 0:
                #region if else
                if (reversed)
                {
                    // With speed 0.025, offset grows 0.025 per second, so it reaches 2 after 80
                    // seconds.
                    offset = offset + Time.deltaTime * speed;
                    resetValue = 1;
                }
                else if (!reversed)
                {
                    offset = offset - Time.deltaTime * speed;
                    resetValue = -1;
                }
                #endregion

                // Opposite signs move the two maps against each other: reversed with offset 0.5
                // gives bump x 0.5 and detail x 1.5.
                meshRenderer.material.SetTextureOffset("_BumpMap", new Vector2(resetValue - offset, 0));
                meshRenderer.material.SetTextureOffset("_DetailNormalMap", new Vector2(resetValue + offset, 0));

                // Offsets are written first and then overwritten on the frame the limit is
                // crossed.
                if (offset > 2 || offset < -2)
                {
                    meshRenderer.material.SetTextureOffset("_BumpMap", new Vector2(resetValue, 0));
                    meshRenderer.material.SetTextureOffset("_DetailNormalMap", new Vector2(resetValue, 0));
                    offset = 0;
                }
                break;

            case 1:
                #region if else
                if (reversed)
                    {
                        offset = offset + Time.deltaTime * speed;
                        resetValue = 1;
                    }
                    else if (!reversed)
                    {
                        offset = offset - Time.deltaTime * speed;
                        resetValue = -1;
                    }
                #endregion
                
                // Only the y component moves; with reversed false and offset -0.5, the y offset is
                // -1 - (-0.5) = -0.5.
                meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, resetValue - offset));
                if (offset > 2 || offset < -2)
                {
                    meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, resetValue));
                    offset = 0;
                }
                break;
        }
        #endregion
        
        #endregion
    }
}
