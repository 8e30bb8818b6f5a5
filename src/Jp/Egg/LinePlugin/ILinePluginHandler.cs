namespace Jp.Egg.LinePlugin
{
    /// <summary>
    /// A platform's bridge to the native LINE login plugin. Results come back as LoginSuccess or
    /// LoginFailed messages to the GameObject named in Init.
    /// </summary>
    public interface ILinePluginHandler
    {
        void Init(string gameObjectName);

        void Login();

        void Logout();
    }
}
