/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using UnityEngine;

namespace RalbeVex.Private
{
    public class AY_WebGL
    {
        public AY_WebGL()
        {
        }
    }
}
