/*
 * Holds a single public compile-time integer constant, kMaxDialogueText, equal to 5.
 */
using UnityEngine;

public class TutorialConst {
	public const int kMaxDialogueText = 5;
}
