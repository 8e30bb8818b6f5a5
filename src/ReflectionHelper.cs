/*
 * Finds, through reflection over every loaded assembly, all non-abstract classes assignable to a
 * given type, and can create one instance of each. MigrationManager uses this to collect its
 * migrators. GetEnumValueList copies an enum's defined values into a list in Enum.GetValues order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ReflectionHelper {
	public static List<Type> GetConcreteClassList( Type type )
	{
		List<System.Reflection.Assembly> assemblyList = AppDomain.CurrentDomain.GetAssemblies().ToList() ;

		List<Type> typeList = assemblyList.SelectMany( aAssembly => { return aAssembly.GetTypes() ; } ).ToList() ;

		// The given type itself is included when it is a concrete class, since a type is
		// assignable from itself.
		List<Type> migratorList = typeList.FindAll( aType => type.IsAssignableFrom( aType )
												   && aType.IsClass
												   && !aType.IsAbstract
			).ToList() ;
		return migratorList ;
	}

	public static List<T> GetConcreteClassInstanceList<T>()
	{
		List<Type> typeList = GetConcreteClassList( typeof( T ) ) ;
		List<T> result = new List<T>() ;

		typeList.ForEach( aType =>
		{
			// Each found class needs a public parameterless constructor; otherwise GetConstructor
			// returns null and the call throws NullReferenceException.
			result.Add( (T)aType.GetConstructor( Type.EmptyTypes ).Invoke( null ) ) ;
		} ) ;

		return result;
	}

    public static List<T> GetEnumValueList<T>()
    {
        List<T> result = new List<T>();

        foreach (T enumValue in Enum.GetValues(typeof(T)))
        {
            result.Add(enumValue);
        }

        return result;
    }

}
