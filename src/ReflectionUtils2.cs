using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 反射相关工具类2.0
/// </summary>
public class ReflectionUtils2
{
    /// <summary>
    /// 获取指定类型，在指定程序集中，所有继承该类型的类
    /// </summary>
    /// <param name="baseType">被继承的目标类型</param>
    /// <param name="assembly">目标程序集</param>
    /// <returns></returns>
    public static List<System.Type> GetDerivedTypes(System.Type baseType, System.Reflection.Assembly assembly)
    {
        var scriptTypes = assembly.GetTypes();

        var result = new List<System.Type>();
        foreach (var type in scriptTypes)
        {
            // Interfaces also report IsAbstract, so only concrete types that derive from or
            // implement baseType are kept, and not baseType itself.
            bool inherited = baseType.IsAssignableFrom(type) && !type.IsAbstract && type != baseType;
            if (inherited)
            {
                result.Add(type);
            }
        }

        return result;
    }

}
