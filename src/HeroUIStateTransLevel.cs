/*
 * A hero UI state that adds nothing to HeroUIStateBase.
 */
using UnityEngine;

public class HeroUIStateTransLevel : HeroUIStateBase
{
	public HeroUIStateTransLevel ()
	{
	}
}
