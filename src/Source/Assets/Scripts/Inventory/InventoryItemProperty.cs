using UnityEngine;

/// <summary>
/// A magical property of a weapon, a component beside it; a weapon coating holds one for its duration
/// </summary>
public abstract class InventoryItemProperty : MonoBehaviour
{
}
