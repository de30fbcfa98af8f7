/*
 * Round-trips a B through Newtonsoft JSON with type names embedded, then logs the text and the
 * rebuilt object. The get-only k is written but cannot be set on reading, so the copy's k comes
 * from _k's initializer.
 */
using UnityEngine;
using Newtonsoft.Json;

public class jsonTest : MonoBehaviour
{
    private static JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        TypeNameHandling = TypeNameHandling.All,
    };

    void Start()
    {
        string json = JsonConvert.SerializeObject(new B(), Settings);
        var a = JsonConvert.DeserializeObject<B>(json, Settings);
        Debug.Log(json);
        Debug.Log(a.ToString());
    }
}

public abstract class A
{
    public uint amountStack;
    public abstract int k { get; }
}

public class B : A
{
    public override int k { get { return _k; } }
    public override string ToString()
    {
        return "k=" + this.k + " , c=" + c;
    }

    int _k = 1;
    public int c = 2;
}
