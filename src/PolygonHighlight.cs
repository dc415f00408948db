/*
 * Flashes the polygon white and back when an IdleHighlightEvent sweep crosses its x position
 * toward larger x.
 */
using UnityEngine;
using Shapes;
using DG.Tweening;
using UnityEngine.Events;

public class PolygonHighlight : MonoBehaviour
{	
    [SerializeField]
	private Polygon polygon;
	/// <summary>
	/// Starting at 1000, the first event flashes nothing unless posX exceeds 1000.
	/// </summary>
	private float lastX = 1000;
	private Color startColor;

	private void Awake()
	{
		startColor = polygon.Color;
		EventBus<IdleHighlightEvent>.Subscribe(OnHighLight);
	}

	private void OnDestroy()
	{
		EventBus<IdleHighlightEvent>.Unsubscribe(OnHighLight);
	}

	private void OnHighLight(IdleHighlightEvent ihe)
	{
		var posX = transform.position.x;
		// Example: posX 2, previous xPos 1.5, new xPos 2.3 flashes; a following 2.6 does not.
		if (ihe.xPos >= posX && lastX < posX)
		{
			HighLight();
		}
		lastX = ihe.xPos;
	}

	private void HighLight()
	{
		var seq = DOTween.Sequence();
		seq.Append(DOTween.To(() => polygon.Color, (Color v) => polygon.Color = v, Color.white, 0.15f));
		seq.Append(DOTween.To(() => polygon.Color, (Color v) => polygon.Color = v, startColor, 0.35f));
		seq.AppendCallback(() => polygon.Color = startColor);
	}
}
