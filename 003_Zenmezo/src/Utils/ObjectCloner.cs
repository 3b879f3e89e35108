using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Zenmezo.Utils
{
  /// <summary>
  /// Copies objects field by field through a generated method, cached per static and runtime type
  /// so the emitting happens once per pair.
  /// </summary>
  public static class ObjectCloner
  {
    private static readonly Dictionary<(Type, Type), Delegate> _cachedIL =
      new Dictionary<(Type, Type), Delegate>();

    public static T CloneObjectWithIL<T> (this T myObject)
    {
      Delegate myExec=null;
      // The cache is a plain Dictionary with no locking, so concurrent first calls for the same T
      // and runtime type can race on Add.
      var cacheKey = (typeof(T), myObject.GetType());
      if (!_cachedIL.TryGetValue(cacheKey, out myExec))
      {
        // Create ILGenerator 
        string methodName = "c2f1b71cc6da1c11"+"380d3d33fb0ad51a";
        DynamicMethod dymMethod = new DynamicMethod(methodName, typeof(T), new Type[] { typeof(T) }, true);
        // Uses the runtime type of the instance, which needs a public parameterless constructor;
        // the delegate is then reused for every later call with the same T and runtime type.
        ConstructorInfo constructorInfoObj = myObject
                                                   .GetType()
                                                   .GetConstructor(
                                                       System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null,
                                                       System.Type.EmptyTypes, null);

        ILGenerator generator = dymMethod.GetILGenerator();
        
        generator.DeclareLocal(typeof(T));
        generator.Emit(OpCodes.Newobj, constructorInfoObj);
        generator.Emit(OpCodes.Stloc_0);

        // Copies each field value as is, so reference fields end up shared between original and
        // copy, a shallow clone.
        foreach (FieldInfo fi in myObject.GetType().GetFields(BindingFlags.IgnoreCase | BindingFlags.Public |
                       BindingFlags.NonPublic | BindingFlags.Instance))
        {
          generator.Emit(OpCodes.Ldloc_0);
          generator.Emit(OpCodes.Ldarg_0);
          generator.Emit(OpCodes.Ldfld, fi);
          generator.Emit(OpCodes.Stfld, fi);
        }

        // Local 0 holds the new object and is returned.
        generator.Emit(OpCodes.Ldloc_0);
        generator.Emit(OpCodes.Ret);

        myExec = dymMethod.CreateDelegate(typeof(Func<T, T>));
        _cachedIL.Add(cacheKey, myExec);
      }
      return ((Func<T, T>)myExec)(myObject);
    }
  }
}
