/*
 * Finds the first buff of the requested type in the inspector-filled list and returns a clone of
 * it, or null if there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffCache : MonoBehaviour {
	

	public List<Buff> buffList = new List<Buff>();
	
	public Buff GetBuff(Buff.Type type)
	{
		
		foreach(Buff buff in buffList)
		{
			
			if(buff.type == type)
			{
				return buff.Clone();
			}
		}
		
		return null;
	}
	
}
