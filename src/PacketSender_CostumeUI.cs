/*
 * Empty contents-switch request whose reply is an int-to-int config dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class C2S_Contents_Switch
{
	
}

public class S2C_Contents_Switch
{
	public Dictionary<int, int> config;
}
