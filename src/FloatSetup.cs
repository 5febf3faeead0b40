/*
 * At Start, also in edit mode, writes value into the named float property of the material; with no
 * material, nothing changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FloatSetup : MonoBehaviour {

    public Material material;    
    public string propertyName;
    public float value = 0.0f;
    

    void Start() {
        SetValues();
    }

    void SetValues() {
        if (material != null) {
            material.SetFloat(propertyName, value);
        }
    }
   
}
