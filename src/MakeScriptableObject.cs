/*
 * Empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;

public class MakeScriptableObject : MonoBehaviour
{
   

    
}
