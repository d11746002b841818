/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using UnityEngine;

using RalbeVex.Public;

namespace RalbeVex.Private
{
	public class AY_iOS {
		public AY_iOS() {
		}
	}
}
