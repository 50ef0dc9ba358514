// A plain stand-in for the UnityScript and Boo runtimes that Unity ships: the growable Array that
// SUBMESH fills, and the Boo.Lang namespace, which the scripts name in a using and nothing more.
using System;
using System.Collections;

namespace Boo.Lang{}

namespace UnityScript.Lang{
	public class Array : ArrayList{
		public int Push (object value){ return Add(value) + 1; }
		public System.Array ToBuiltin (Type type){ return ToArray(type); }
	}
}
