/*
 * Character subtype that adds only an empty constructor.
 */
using UnityEngine;

public class PetCharacter : Character {
	public PetCharacter()
	{
	}
} 
