/// <summary>
/// A client system that ClientSysMgr creates by reflection and starts.
/// </summary>
public interface ISystem
{
    void Start();
    void Destroy();
}
