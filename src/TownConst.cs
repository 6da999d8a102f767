/*
 * Holds a single compile-time integer constant, kMaxTownPlace, equal to 20.
 */
using UnityEngine;

class TownConst
{
    public const int kMaxTownPlace = 20;

}
