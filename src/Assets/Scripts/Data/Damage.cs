using UnityEngine;
using System;

[Serializable()]
public struct Damage
{
	public DamageType type;
	public int amount;
	
	public Damage(DamageType t, int n)
	{
		type = t;
		amount = n;
	}
	
	public static int NumDamageTypes
	{
		get {
			return Enum.GetValues(typeof(DamageType)).Length;
		}
	}
	
	public static Damage[] Array(DamageType t, int n)
	{
		Damage[] array = new Damage[1];
		array[0] = new Damage(t, n);
		return array;
	}
	
	// Adds up the total amount of all the damage tpyes 
	public static int Total(Damage[] d1)
	{	
		int num = 0;
		for (int i=0; i<d1.Length; i++)
		{
			num += d1[i].amount;
		}
		return num;
	}
	
	// Add two damage stats together
	public static Damage[] Add(Damage[] d1, Damage[] d2)
	{
		// Clones both arrays so the merged amounts and the None markers below never change the
		// caller's arrays.
		d1 = (Damage[])d1.Clone();
		d2 = (Damage[])d2.Clone();
		// Get adjusted length (number of duplicate types)
		int length = d1.Length + d2.Length;
		for (int i=0; i<d1.Length; i++)
		{
			for (int j=0; j<d2.Length; j++)
			{
				if (d1[i].type == d2[j].type)
				{
					length--;
					d1[i].amount += d2[j].amount;
					// Marks the merged entry so the copy loop below skips it.
					d2[j].type = DamageType.None;
				}
			}
		}
		
		// Create new array
		int start = d1.Length;
		// For {A 5} plus {A 3, B 2}, length is 3 - 1 = 2, giving {A 8, B 2}.
		Damage[] d3 = new Damage[length];
		for (int i=0; i<d1.Length; i++)
		{
			d3[i] = d1[i];
		}
		for (int i=0; i<d2.Length; i++)
		{
			if (d2[i].type != DamageType.None)
			{
				d3[start++] = d2[i];
			}
		}
		
		// Send it
		return d3;
	}
}
