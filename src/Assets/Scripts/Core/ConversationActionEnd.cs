using UnityEngine;

public class ConversationActionEnd : MonoBehaviour
{
    // Member Variables
    private Quaternion originalFacing;

    public bool resumeFacing = true;

    // Lifetime Events ===============================================================================================

    // Start()
    void Start()
    {
        // Save orginal rotation
        originalFacing = transform.rotation;
    }

    // Event Handler ==================================================================================================

    // OnConversationEnd
    public void OnConversationEnd()
    {
        // restore to exact orignal facing
        transform.rotation = originalFacing;
    }
}
