/*
 * CNX_MaljiinAppears starts a coroutine that shows the assigned teleport effect for 1.5 seconds
 * and then hides it again.
 */
using System.Collections;
using UnityEngine;

public class cv_2704_kala : MonoBehaviour
{
    public GameObject vfxMaljinnTeleport;

    public void CNX_MaljiinAppears()
    {
        StartCoroutine(ShowTeleportVfx());
    }

    private IEnumerator ShowTeleportVfx()
    {
        // With no effect assigned, the coroutine ends at once.
        if (vfxMaljinnTeleport != null)
        {
            vfxMaljinnTeleport.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            vfxMaljinnTeleport.SetActive(false);
        }
    }
}
