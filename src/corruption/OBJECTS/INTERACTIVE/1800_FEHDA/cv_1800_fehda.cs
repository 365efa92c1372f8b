/*
 * Empty component that adds no behaviour to its object.
 */
using UnityEngine;

public class cv_1800_fehda : MonoBehaviour
{
}
