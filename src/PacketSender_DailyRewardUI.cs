/*
 * Empty daily reward request; the reply carries a reward flag, month and login counters.
 */
using UnityEngine;

public class C2S_DailyRewardUI
{
	
}

public class S2C_DailyRewardUI
{
	public bool reward;
	public int month;
	public int login_count;
	public int accrue_login_step;
	public int accrue_login_count;
}
