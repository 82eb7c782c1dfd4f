// Plain stand-in for the obfuscator's attribute: nothing is obfuscated here.
using System;

namespace Beebyte.Obfuscator
{
	[AttributeUsage(AttributeTargets.All)]
	public class SkipAttribute : Attribute { }
}
