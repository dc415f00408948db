/*
 * At Awake, writes the chosen colour into a named shader property of this renderer's own material
 * instance.
 */
using UnityEngine;

public class LetterColorPicker : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer meshRenderer;
    [SerializeField]
    private Color color;
    [SerializeField]
    private string materialColorName;

    private void Awake()
    {
        meshRenderer.material.SetColor(materialColorName, color);
    }
}
