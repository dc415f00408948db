/*
 * Builds a dictionary from a four-line text asset and checks case-insensitive lookup, a wildcard
 * match, and refusal of unlisted strings.
 */
using UnityEngine;
using Xunit;

public class DictionaryTests
{
	[Fact]
	public void AcceptsAListedWordAndRefusesAnother()
	{
		var dict = ScriptableObject.CreateInstance<Dictionnary>();
		SceneBuilder.Set(dict, "textAsset", new TextAsset("cat\nDog\nhouse\nit's\n"));
		dict.CreateList();
		Assert.True(dict.Compare("dog"));
		Assert.True(dict.Compare("c*t"));
		Assert.False(dict.Compare("dgo"));
		Assert.False(dict.Compare("a"));
	}
}
