/*
 * An empty Unity component with no fields, methods or behaviour.
 */
using UnityEngine;
using RalbeVex.Public;



public class AppDebug : MonoBehaviour {
    
}
