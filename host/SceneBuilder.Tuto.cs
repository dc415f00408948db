/*
 * Wires the tutorial guide taken from the game manager, with its sprite, dialogue text, next
 * button and highlight rectangle. It also builds the TutoReward pop-up in the game panel with its
 * on and off layouts.
 */
using Shapes;
using UnityEngine;

/// <summary>The tutorial: Wordy's bubble, highlight and next button, and the TutoReward pop-up for a first bonus tile.</summary>
public partial class SceneBuilder
{
	partial void BuildTutorial(GameObject game)
	{
		var wordy = gm.wordy;
		// The guide object is added to panels even though Panel did not create it.
		panels.Add(wordy.gameObject);
		Set(wordy, "wordySprite", Add<SpriteRenderer>("wordySprite", wordy.transform).transform);
		var dialogue = Obj("dialogue", wordy.transform);
		Set(wordy, "dialogue", dialogue);
		Set(wordy, "dialogueTMP", Text("dialogueTMP", dialogue.transform));
		Button("wordyNext", dialogue.transform, wordy.Next, null, null, 2, -1);
		var highlighter = Add<Rectangle>("highlighter", wordy.transform);
		Set(Add<Tutohighlighter>(highlighter.gameObject), "rectangle", highlighter);
		// One Rectangle is shared by Tutohighlighter and the guide.
		Set(wordy, "highlighter", highlighter);

		var reward = Add<TutoReward>("tutoReward", game.transform);
		Set(reward, "background", Add<Rectangle>("rewardBackground", reward.transform));
		Set(reward, "letterVisual", Visual(reward.transform, "rewardLetter", "rewardLetterText", "rewardLetterPoints"));
		Set(reward, "title", Text("rewardTitle", reward.transform));
		Set(reward, "subtitle", Text("rewardSubtitle", reward.transform));
		Set(reward, "description", Text("rewardDesc", reward.transform));
		Set(reward, "onSize", new Vector2(8, 5));
		Set(reward, "onColor", Color.white);
		Set(reward, "offColor", new Color(1, 1, 1, 0));
		Set(reward, "onLetterPosition", new Vector3(0, 1.5f, 0));
		Set(reward, "onTitlePosition", new Vector3(0, 0.5f, 0));
		Set(reward, "onSubTitlePosition", new Vector3(0, -0.2f, 0));
		Set(reward, "onDescPosition", new Vector3(0, -1.2f, 0));
		// Off positions move the letter and description below, the title to the left and the
		// subtitle to the right; offColor is fully transparent white.
		Set(reward, "offLetterPosition", new Vector3(0, -6, 0));
		Set(reward, "offTitlePosition", new Vector3(-12, 0.5f, 0));
		Set(reward, "offSubTitlePosition", new Vector3(12, -0.2f, 0));
		Set(reward, "offDescPosition", new Vector3(0, -7, 0));
	}
}
