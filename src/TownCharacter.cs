/*
 * A character shown in town as a hero or guardian. Each setup call records its info and place
 * index, takes its run speed, marks it as a movable town pet and enters the town state. The town
 * state uses the place index to pick where it wanders.
 */
using System;

using UnityEngine;


public class TownCharacter : Character
{
	public int _townPlaceIndex;

	public TownCharacter.TownCharacterType _townCharacterType;

	public HeroInfo _heroInfo;

	public GuardianInfo _guardianInfo;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public void SetTownHero(HeroInfo info, int townPlaceIdx)
	{
		// DataCode is the part of the object name before the first underscore, or the whole name
		// if there is none. For example, "abc_2" gives "abc".
		string[] array = base.gameObject.name.Split(new char[]
		{
			'_'
		});
		if (array != null)
		{
			this.DataCode = array[0];
		}
		else
		{
			this.DataCode = base.gameObject.name;
		}
		this._heroInfo = info;
		this._townCharacterType = TownCharacter.TownCharacterType.kHero;
		this._townPlaceIndex = townPlaceIdx;
		this._runSpeed = info.tableData.RunSpeed;
		this._moveActive = true;
		this._isTownPet = true;
		// The idle and run clips are added after the town state is entered. The guardian setup
		// changes neither DataCode nor the clips.
		base.ChangeState(CharacterStateType.eTown);
		this.AddAniClip("idle");
		this.AddAniClip("run");
	}

	public void SetTownGuardian(GuardianInfo info, int townPlaceIdx)
	{
		this._guardianInfo = info;
		this._townCharacterType = TownCharacter.TownCharacterType.kGuardian;
		this._townPlaceIndex = townPlaceIdx;
		this._runSpeed = info._tableData.RunSpeed;
		this._moveActive = true;
		this._isTownPet = true;
		base.ChangeState(CharacterStateType.eTown);
	}

	public enum TownCharacterType
	{
		kHero,
		kGuardian
	}
}
