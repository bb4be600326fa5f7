// Stand-in for the Boo and UnityScript runtimes (Boo.Lang.Runtime, UnityScript.Lang), which no
// registry serves: only the members the scripts in src/ call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// The scripts build labels and log lines with it, so both operands are joined as text.
		public static string op_Addition(object lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			return object.Equals(lhs, rhs);
		}

		public static bool ToBool(object value)
		{
			return value != null && (bool)value;
		}
	}
}

namespace UnityScript.Lang
{
	/// <summary>The growable list UnityScript offers as Array.</summary>
	public class Array : System.Collections.ArrayList
	{
	}
}
