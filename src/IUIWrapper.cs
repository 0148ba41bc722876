/// <summary>
/// A screen that a tutorial step can pause, resume and steer.
/// </summary>
public interface IUIWrapper
{
    void Pause();

    void Resume();

    void Control(string param);
}
