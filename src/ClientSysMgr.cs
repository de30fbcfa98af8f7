/*
 * A lazily created singleton that, on first access, finds every concrete ISystem type in the
 * running assembly, creates one of each and starts them in the order reflection returned them.
 * Init separately instantiates the UI2D prefab from Resources when no UI2D instance exists yet.
 */
using System;
using System.Collections.Generic;


public class ClientSysMgr
{
    private List<ISystem> sysList;

    private static ClientSysMgr _instance;

    public static ClientSysMgr instance => _instance ?? (_instance = new ClientSysMgr());

    private ClientSysMgr()
    {
        LoadSystem();
        StartAllSystem();
    }

    private void LoadSystem()
    {
        List<Type> types = ReflectionUtils2.GetDerivedTypes(typeof(ISystem), System.Reflection.Assembly.GetExecutingAssembly());
        sysList = new List<ISystem>(types.Count);
        foreach (var type in types)
        {
            // Activator.CreateInstance needs a public parameterless constructor on each system
            // type; a type without one throws here.
            ISystem sys = Activator.CreateInstance(type) as ISystem;
            sysList.Add(sys);
        }
    }

    /// <summary>
    /// 启动所有系统
    /// </summary>
    private void StartAllSystem()
    {
        foreach (var sys in sysList)
        {
            sys.Start();
        }
    }

    private void DestroyAllSystem()
    {
        if (sysList == null)
        {
            return;
        }

        foreach (var sys in sysList)
        {
            sys.Destroy();
        }
        sysList.Clear();
    }


    public UI2D ui2D;

    public void Init()
    {
        if (!UI2D.Instance)
        {
            var assetObj = UnityEngine.Resources.Load<UnityEngine.GameObject>("UI2D");
            this.ui2D = UnityEngine.Object.Instantiate(assetObj).GetComponent<UI2D>();
        }
    }

}
