/*
 * Sets up Unity cameras, toggles their image effects, and finds a camera position with a clear
 * line of sight. SetupCamera takes the far clip from the current level and, when that is zero or
 * below, uses an outdoor or indoor constant chosen by the level's sunlight flag. Both Use methods
 * switch the camera's object and component together. Bloom stays off unless lighting detail is
 * High, both in Use and in Effect. GetClearPosition keeps the current position if nothing blocks
 * it, otherwise swings it around the target through GetRotatedPosition.
 */
using UnityEngine;

public abstract class PlayerCamera : MonoBehaviour 
{
    #region static camera methods

    public static void SetupCamera(Camera cam)
    {
        if(cam != null && Level.CurrentLevel != null)
        {
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = Color.black;
            cam.farClipPlane = Level.CurrentLevel.cameraFarClip;

            if (cam.farClipPlane <= 0.0f)
            {
                cam.farClipPlane = Level.CurrentLevel.sunlight ? Constants.CAMERA_FARCLIP_OUTSIDE : Constants.CAMERA_FARCLIP_INSIDE;
            }
        }
    }
    #endregion

    public void Effect(CameraEffectType effect, bool b)
    {
        if(effect == CameraEffectType.Rage)
        {
            CameraEffectRage rage = GetComponent(typeof(CameraEffectRage)) as CameraEffectRage;
            if(rage != null)
                rage.enabled = b;
        }
        else if(effect == CameraEffectType.Bloom)
        {
            // Bloom is forced off below High detail, so asking for it on lower settings still
            // leaves it disabled.
            if (Settings.LightingDetail != SettingsType.High)
                b = false;

            CameraEffectBloom bloom = GetComponent(typeof(CameraEffectBloom)) as CameraEffectBloom;
            if (bloom != null)
                bloom.enabled = b;
        }
    }

    //show status of camera
    public static void Use(Camera cam, bool isActive)
    {
        if (cam != null)
        {
            cam.gameObject.SetActive(isActive);
            cam.enabled = isActive;

            CameraEffectBloom bloomEffect = cam.GetComponent(typeof(CameraEffectBloom)) as CameraEffectBloom;
            if (bloomEffect != null)
            {
                bool bloomEnabled = false;
                if (Settings.LightingDetail == SettingsType.High)
                    bloomEnabled = isActive;

                bloomEffect.enabled = bloomEnabled;
            }
        }
    }

    //show status of camera
    public void Use(bool isActive)
    {
        gameObject.SetActive(isActive);
        this.camera.enabled = isActive;
        // The light is switched only when one is attached to the camera's object.
        if(camera.light)
            camera.light.enabled = isActive;

        //disable any special effects
        Effect(CameraEffectType.Bloom, isActive);
    }

    //adjust the camera position based on target height and distance from target. make sure it's clear
    protected Vector3 GetClearPosition(Camera cam, Vector3 targetPos,  Vector3 raycastPos, Vector3 cameraHeight, float horzDistance)
    {
        Vector3 returnPosition = cam.transform.position;

        //check to see if we have space for camera
        RaycastHit hit;
        // Only colliders on the camera's culling mask layers count as blocking the segment from
        // raycastPos.
        if (!Physics.Linecast(raycastPos, returnPosition, out hit, cam.cullingMask))
            return returnPosition;

        //rotate till we can clear it, alternating left and right
        for (int i = 10; i < 180; i += 10)
        {
            //try left
            Vector3 rotPos = GetRotatedPosition(cam, targetPos, cameraHeight, horzDistance, i);
            // Angles alternate +10, -10, +20, -20 and so on up to ±170, and the first clear one is
            // used.
            if (!Physics.Linecast(raycastPos, rotPos, out hit, cam.cullingMask))
            {
                returnPosition = rotPos;
                break;
            }

            //try right
            rotPos = GetRotatedPosition(cam, targetPos, cameraHeight, horzDistance, -i);
            if (!Physics.Linecast(raycastPos, rotPos, out hit, cam.cullingMask))
            {
                returnPosition = rotPos;
                break;
            }
        }

        // If every angle is blocked, the original obstructed position comes back unchanged.
        return returnPosition;
    }

    //get a new camera position, rotated by so many degrees
    protected Vector3 GetRotatedPosition(Camera cam, Vector3 targetPos, Vector3 cameraHeight, float horzDistance, int degrees)
    {
        Quaternion q = Quaternion.AngleAxis((float)degrees, Vector3.up);
        q *= cam.transform.rotation;
        // With zero degrees, an unrotated camera, target at origin, height (0,2,0) and distance 5,
        // this gives (0,2,-5).
        Vector3 v = cameraHeight + targetPos - q * Vector3.forward * horzDistance;
        return v;
    }
}
