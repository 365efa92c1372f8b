/*
 * Overlays one labelled location marker on the area map and reports clicks back to it. The AreaMap
 * calls Activate with itself when the map opens or closes, calls HandleTouch each frame, and calls
 * Paint during GUI drawing. Paint needs mapCamera and map, which Activate sets, so it is only
 * useful after Activate. The map reads GetClicked and GetCanShowPin to decide which pin's label
 * stays open, and clears the others with SetClicked.
 */
using UnityEngine;

/// <summary>
/// Area map pin. A general purpose object used to denote locations overlayed on the area map.
/// drag this script onto place holder empty game objects, that are then child's of the "Pins_" game object.
/// </summary>
public class AreaMapPin : MonoBehaviour
{
    private const float TEXT_WIDTH_ADDITIONAL_PERCENT = .1f;

    public string guid;
    public bool canShowPin;
    public bool visible = true;
	
	private Camera mapCamera;
	private AreaMap map;
	
	public string text;
	private bool clicked;
	public Texture mapPinTexture;
	
	public void Start()
	{
		// Pins start hidden and only appear when the map activates them.
		gameObject.SetActive(false);
	}

	public void Activate(AreaMap map, bool enable)
	{
		if (null != gameObject)
		{
			gameObject.SetActive(enable);
			mapCamera = map.camera;
			clicked = false;
			this.map = map;

			if (enable)
			{
			    // A pin is drawn only when it is flagged visible and its spot is clear of map fog;
			    // this is worked out once per activation.
			    canShowPin = IsPinVisible();
			}
		}
	}

	public void HandleTouch()
	{
		if (visible && text != null && WasTouched())
        {
			Player.HUD.PlaySound( Player.GUI.guiSoundClickButton );
            clicked = true;
        }
	}
	
	public void Paint()
	{
		if (canShowPin)
		{
			float width = WindowStyle.GetIconSize(40);
			float height = width;
			
		 	Vector3 screenPosition = mapCamera.WorldToScreenPoint(gameObject.transform.position);
			// Screen positions have y pointing up while GUI rects have y pointing down, so y is
			// flipped with Screen.height to centre the icon on the pin.
			GUI.DrawTexture(new Rect(screenPosition.x - (width / 2), Screen.height - screenPosition.y - (height / 2), width, height),mapPinTexture);
	       
			if (clicked)
			{
				GUIStyle style = GUI.skin.GetStyle("Map_Pin_Label");

                float textWidth = WindowStyle.GetTextWidth(style, text);
				// Widens the label by 10%, so text measured at 100 pixels gets a 110-pixel box.
				textWidth += textWidth * TEXT_WIDTH_ADDITIONAL_PERCENT;
			    float textHeight = WindowStyle.GetTextHeight(style);

				float xPos = screenPosition.x - (textWidth/2);
			    // Places the label just under the icon; the map then shifts it sideways so it
			    // stays inside the map bounds.
			    float yPos = Screen.height - screenPosition.y + (height / 2);
			    Rect textRect = new Rect(xPos, yPos, textWidth, textHeight);
				textRect = map.GetAdjustedMapPinTextRect(textRect);
				
				GUI.Box(textRect, text, style);
			}
		}
	}
	
	public bool GetClicked()
	{
		return clicked;
	}
	public void SetClicked(bool clicked)
	{
		this.clicked = clicked;
	}
	public bool GetCanShowPin()
	{
		return canShowPin;
	}

	private bool WasTouched()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = mapCamera.ScreenPointToRay(Input.GetTouch(0).position);
			
			    // Uses RaycastAll so that other colliders on the map layer in front of this pin
			    // don't hide it from the touch.
			    RaycastHit[] hits = Physics.RaycastAll(ray, 100.0f, Constants.LAYER_MASK_MAP);
			
			    for (int i = 0; i < hits.Length; i++)
			    {			
				    if (hits[i].collider.gameObject == gameObject)
				    {
					    return true;
				    }
			    }
			}
		}
		
		return false;
	}

	private bool IsPinVisible()
    {
        if (visible)
        {
            return map.IsPointVisible(transform.position);
        }
        
        return false;
    }
	
	   #region Debug
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 1.0f);
    }
    #endregion
}
