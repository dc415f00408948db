using Shapes;
using UnityEngine;
public class Tutohighlighter : MonoBehaviour
{   

    [SerializeField] Rectangle rectangle;
    [SerializeField] float period=0.5f;
    [SerializeField] float expand=0.2f;
    float width, height;

    void OnEnable()
    {
        // Base size is captured on enable, so an edit made while enabled becomes the new base.
        width = rectangle.Width;
        height = rectangle.Height;
    }

    void OnDisable()
    {
        // Back to the base size, so the next enable does not take a swollen size as its base.
        rectangle.Width = width;
        rectangle.Height = height;
    }

    void Update()
    {
        // x runs 0 to 1 and back over 2*period; squaring eases the start of the swell.
        float x = Mathf.PingPong(Time.time, period);
        x/=period;
        rectangle.Width = Mathf.Lerp(width, width+expand, x*x);
        rectangle.Height = Mathf.Lerp(height, height+expand, x*x);
    }
}
