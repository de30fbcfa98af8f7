/// <summary>
/// Base of the game's plain single-instance classes, created on first use.
/// </summary>
public class SingleBase<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
