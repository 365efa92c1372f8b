using UnityEngine;

//-----------------------------------------------------------------------------
// Effect renders CameraEffectRage graphic overtop others...
//-----------------------------------------------------------------------------
[ExecuteInEditMode]
public class CameraEffectRage : MonoBehaviour
{
	#region Variables
	
	//-----------------------------------------------------------------------------
	// Editor Properties
	//-----------------------------------------------------------------------------
	[SerializeField]
	private Material material;
		
	[SerializeField]
	private Rotation rotation;
	
	//-----------------------------------------------------------------------------
	// Private Properties
	//-----------------------------------------------------------------------------
	private float strength;
	
	#endregion
	
	#region Unity

	//-----------------------------------------------------------------------------
	// Unity Routine
	//-----------------------------------------------------------------------------
	void Update ()
	{
		// Find a random value
		rotation.speed = Random.Range(0.0f, 1.0f);
	}
	
    void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Calculate new Angle and restrict it to avoid skiping values
		// % Mathf.PI causes a stair-step effect (not smooth).
		rotation.angle = RepeatAngle(Time.deltaTime * rotation.speed + rotation.angle);
		
		// Pass the detla angle to the shader...
		material.SetVector("_Rotation", rotation.Matrix);
		
		//------------------------------------------------------------------
		// Calculate Strength based on a noisey function...
		//------------------------------------------------------------------
		float noise = Mathf.PerlinNoise(0, Time.time);
		strength = Mathf.Lerp(0.1f, 0.3f, noise);
		
		// Pass size of image to shader...
		material.SetFloat("_Strength", strength);
		
		// Render overlay image
        Graphics.Blit(source, destination, material);
    }
	
	//--------------------------------------------------------------------------
	// Reduce Angle to a smaller, more proper number...
	// http://docs.unity3d.com/Documentation/ScriptReference/Mathf.Repeat.html
	//
	// Note, a shader will lose precision if the value is too huge, but
	// not not apparent.  However, we want to enhance effeciency by sending
	// smaller values......
	//--------------------------------------------------------------------------
	private float RepeatAngle(float angle)
	{
		if(Mathf.Abs(angle) > 6.2831855f)
			angle += angle > 0 ? -6.2831855f : 6.2831855f;

		return angle;
	}
	#endregion
	
	#region Structures

	[System.Serializable]
	private class Rotation 
	{
        public float angle;
        public float speed;
		
        private readonly float scalar = Mathf.Sqrt(.5f);

        public Vector4 Matrix
		{
            get {
                float sin = Mathf.Sin(angle) * scalar;
                float cos = Mathf.Cos(angle) * scalar;

                // Pass back the rotation to the Shader so we don't have to
				// calculate it...
                return new Vector4(cos, sin, -sin, cos);
            }
        }
    }
	
	#endregion
}
