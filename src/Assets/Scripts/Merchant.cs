/*
 * A commoner subtype whose Start only calls the base version.
 */
using UnityEngine;

public class Merchant : Commoner
{			
	public override void Start ()
	{
		base.Start();
	}
}
