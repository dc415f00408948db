/*
 * Wraps a TMP input field's text as a property and gives the field's canvas the main camera on
 * Awake.
 */
using TMPro;
using UnityEngine;

public class InputText3D : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private TMP_InputField uiInput;

    public string text {
        get => uiInput.text;
        set => uiInput.text = value;
    }

    private void Awake()
    {
        canvas.worldCamera = Camera.main;
    }
}
