/*
 * On Awake, child graphics (inactive ones included) that use the UI/Default shader get one shared
 * UI/Overlay material at render queue 3010, just after the standard transparent queue at 3000.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlay : MonoBehaviour {

    void Awake()
    {
        Material mat = new Material(Shader.Find("UI/Overlay"));
        mat.renderQueue = 3010;
        MaskableGraphic[] rdrs = transform.GetComponentsInChildren<MaskableGraphic>(true);
        if (rdrs.Length > 0)
        {
            for (int i = 0; i < rdrs.Length; i++)
            {
                if (rdrs[i].material.shader == Shader.Find("UI/Default") || rdrs[i].material == null)
                {
                    rdrs[i].material = mat;
                }
            }
        }
    }
}
