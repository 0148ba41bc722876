/// <summary>
/// A lazily made single instance of a plain class.
/// </summary>
public class Singleton<T> where T : new()
{
    static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }
    }
}
