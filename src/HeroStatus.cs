/*
 * Plain holder for a hero's attack, defense and hp values.
 */
using UnityEngine;

public class HeroStatus
{
    public int attack;
    public int defense;
    public int hp;


}
