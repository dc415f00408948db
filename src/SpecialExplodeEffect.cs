/*
 * Shows the object and plays its particle system with children; Setup ignores the value.
 */
using TMPro;
using UnityEngine;

public class SpecialExplodeEffect : Effect
{
	[SerializeField] private ParticleSystem ps;

	public override void Play()
	{
		gameObject.SetActive(value: true);
		ps.Play(true);
	}

	public override void Setup(float value)
	{

	}
}
