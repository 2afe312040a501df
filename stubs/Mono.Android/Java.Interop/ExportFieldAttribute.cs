// Stand-in for Java.Interop.ExportFieldAttribute: makes a static method's result a Java field (no Java VM here).
using System;

namespace Java.Interop
{
	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ExportFieldAttribute : Attribute
	{
		public ExportFieldAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
