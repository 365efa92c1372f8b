using UnityEngine;

public class DestroyOnSmallScreenDevice : MonoBehaviour 
{
	void Awake () 
	{
		// Destroy piece on smaller font devices...
		if(!WindowStyle.IsTablet() || Screen.height < 700)
			Destroy(gameObject);
	}
}
