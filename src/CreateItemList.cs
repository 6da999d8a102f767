/*
 * A MonoBehaviour whose Set method takes a list of item table rows and has an empty body.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateItemList : MonoBehaviour {

	public CreateItemList() {
	}

	public void Set(List<MakeItemTableData> _list) 
	{
	}
}
