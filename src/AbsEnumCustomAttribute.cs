/*
 * Base for attributes placed on enum members; GetAttribute looks up the member's field by its name
 * through reflection and returns its one attribute of the requested type.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public abstract class AbsEnumCustomAttribute : Attribute
{
	protected AbsEnumCustomAttribute() {}

	protected static TAttr GetAttribute<TAttr>(Enum value) where TAttr : AbsEnumCustomAttribute
	{
		Type type = value.GetType();
		string name = Enum.GetName(type, value);
		FieldInfo fieldInfo = type.GetField(name);

		TAttr[] attrs = (TAttr[])fieldInfo.GetCustomAttributes(typeof(TAttr), inherit: false);
		// If the member has no such attribute, the array is empty and this indexing throws.
		return attrs[0];
	}
}
