using UnityEngine;
/// <summary>
/// Area map region. This can be attached to any object that you want to implement its own region.
/// by sliding it under or over the map graphic.
/// </summary>
public class AreaMapRegion : SceneObject
{
	private bool visible = false;
	public override void Awake()
	{
		base.Awake();
		OnLoadData();
		Activate(false);
	}

     // Reveal this region
     // use this in the level script if you want the region visible by default.
    public void SetVisible(bool b)
    {
    	visible = b;
    }
    
    public void Activate(bool show)
	{
		if (show && !visible)
		{
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			enabled = true;
		}
		else
		{
			transform.position = new Vector3(transform.position.x, -20.0f, transform.position.z);
			enabled = false;
		}
	}
	
    public override void OnLoadData()
    {
		if (guid != string.Empty)
		{
			int dataSize;
	        byte[] data;
	        if (Level.GetObjectData(gameObject, guid, out dataSize, out data))
			{
				ByteStream temp = new ByteStream(data);
				visible = temp.ReadBool();
			}
		}
	}

	
	public override void OnSaveData()
	{
		if (guid != string.Empty)
		{

			ByteStream temp = new ByteStream();
			temp.WriteBool(visible);
	
			Level.SetObjectData(guid, temp.ToArray());
		}
	}
}
