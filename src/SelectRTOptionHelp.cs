/*
 * Builds option lists and selection window parameters from three sources: unit config data, file
 * names in the asset library, and config data types found by reflection. The unit and model lists
 * start with a translated "none" entry. The reflection path takes each concrete BaseConfigData
 * subtype in this assembly, sorted by name, drops three types, creates an instance of each and
 * gives the shooter type a demo bullet setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class SelectRTOptionHelp
{
  /// <summary>
  /// The supplier is invoked once, when the param is built; cells are 100 by 50 and only one option
  /// can be selected.
  /// </summary>
  public static object CreateSelectRTOWindowParam(Func<List<SelectRTOption>> GetAllOpteions)
  {
    return new SelectRTOptionWindowParam()
    {
      options = GetAllOpteions.Invoke(),
      gridSize = new Vector2(100, 50),
      CanMultSelect = false
    };
  }
  public static List<SelectRTOption> GetAllUnitPName()
  {

    List<SelectRTOption> list = new List<SelectRTOption>();
    var noneOption = new SelectRTOption()
    {
      value = "none",
      text = GS2Runner.GetTranslation("none"),
    };
    list.Add(noneOption);
    foreach (var dt in ConfigDataManager.Instance.cds.Values)
    {
      // Only a UnitConfigData adds an option, with its pName and name.
      if (dt is UnitConfigData)
      {
        var op = new SelectRTOption();
        list.Add(op);
        op.value = dt.pName;
        op.text = dt.uName;
      }
    }
    return list;
  }
  public static List<SelectRTOption> GetAllModelName()
  {

    var sp = GS2Runner.GetAssetLibFullPath();
    List<SelectRTOption> list = new List<SelectRTOption>();
    var noneOption = new SelectRTOption()
    {
      value = "none",
      text = GS2Runner.GetTranslation("none"),
    };
    list.Add(noneOption);
    var files = GS2Runner.GetFilesName(sp);
    for (int i = 0; i < files.Length; i++)
    {
      var a = files[i];
      var op = new SelectRTOption();
      op.value = a;
      // The value keeps the raw file name, while the shown text is its translation.
      op.text = GS2Runner.GetTranslation(a);
      list.Add(op);
    }
    return list;
  }

  /// <summary>
  /// Like CreateSelectRTOWindowParam, but the option values are freshly created config instances
  /// and the cells are larger, at 200 by 80.
  /// </summary>
  public static object GetAffectCDs()
  {
    return new SelectRTOptionWindowParam()
    {
      options = GetAllOption(),
      gridSize = new Vector2(200, 80),
      CanMultSelect = false
    };
  }
  static List<SelectRTOption> GetAllOption()
  {
    //得到所有cd
    List<SelectRTOption> tempList = new List<SelectRTOption>();
    Type baseType = typeof(BaseConfigData);
    // IsAssignableFrom also matches BaseConfigData itself when it is not abstract, which is why
    // the filter below removes it.
    Type[] cdTypes = Assembly.GetExecutingAssembly().GetTypes()
    .Where(x => baseType.IsAssignableFrom(x) && !x.IsAbstract)
    .OrderBy(x => x.Name).ToArray();
    cdTypes = GetFieldOption_filter(cdTypes);
    for (int i = 0; i < cdTypes.Length; i++)
    {
      object cd = GetCDValue(cdTypes[i]);
      if (cd != null)
      {
        tempList.Add(new SelectRTOption
        {
          value = cd,
          text = cdTypes[i].Name,
          sprite = null
        });
      }
      else
        Debug.Log(cdTypes[i].Name + "创建对象失败");
    }
    return tempList;
  }
  static Type[] GetFieldOption_filter(Type[] old)
  {
    List<Type> list = new List<Type>();
    for (int i = 0; i < old.Length; i++)
    {
      //过滤
      if (old[i] == typeof(BaseConfigData)) continue;
      if (old[i] == typeof(UnitConfigData)) continue;
      if (old[i] == typeof(AffectConfigData)) continue;
      list.Add(old[i]);
    }
    return list.ToArray();
  }
  static object GetCDValue(Type type)
  {
    var obj = Assembly.GetExecutingAssembly().CreateInstance(type.FullName);
    // Only the shooter type gets prefilled values; other types keep their constructor defaults.
    if (type == typeof(ShooterCommonAffectCD))
    {
      GetDemoShooter(obj as ShooterCommonAffectCD);
    }
    return obj;
  }
  /// <summary>
  /// Changes the given shooter in place and returns that same object: a bullet unit with lifetime
  /// and line-move effects, model "bullet_1", two bullets on branches of 30 and -30, always firing.
  /// </summary>
  public static object GetDemoShooter(ShooterCommonAffectCD cd)
  {
    cd.bulletUnit = new UnitConfigData();
    cd.bulletUnit.cds.Add(new LifeTimeAffectCD());
    cd.bulletUnit.cds.Add(new LineMoveAffectCD());
    cd.bulletUnit.modelName = "bullet_1";
    cd.bulletNum = 2;
    cd.branchs.Add(30);
    cd.branchs.Add(-30);
    cd.fireType = FireTypeGS2.Allways;
    Debug.Log("改装默认的 发射器");
    Debug.Log("model Name =" + cd.bulletUnit.modelName);
    return cd;
  }

}
