// Stand-in for the injector Zenject: the attribute that marks the fields it fills.
using System;

namespace Zenject
{
	[AttributeUsage(AttributeTargets.Field)]
	public class InjectAttribute : Attribute { }
}
