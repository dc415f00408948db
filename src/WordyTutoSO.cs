/*
 * One tutorial step: guide and text placement, highlight rectangle, facing, the translation key of
 * its text, and the step after it, with null ending the chain.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "WordyTutoSO", menuName = "WordyTutoSO", order = 0)]
public class WordyTutoSO : ScriptableObject {

    public enum Direction {RIGHT, LEFT};
    public Vector3 location;
    public Vector3 textLocation;
    public Vector3 highlightPosition;
    public Vector2 highlightSize;
    public Direction direction;
    public string desc;
    public WordyTutoSO next;
}
